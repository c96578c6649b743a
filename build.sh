#!/bin/bash
# Builds everything and runs all tests (see README). Installs what is missing on a fresh Debian machine.
# Usage: bash build.sh [--no-install] [xunit.console options, e.g. -class Tests.Chart.ChartTests]
set -o pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
if [ "$1" = "--no-install" ]; then shift; else
	need=""
	for p in mono-devel libgdiplus xvfb socat gcc xauth xdotool; do
		dpkg -s $p >/dev/null 2>&1 || need="$need $p"
	done
	if [ -n "$need" ]; then
		apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null || exit 1
	fi
fi
export ArtifactsPath=${ArtifactsPath:-$ROOT/artifacts}
export MONO_IOMAP=all
dotnet build tests/Tests.csproj -nologo -v q -clp:ErrorsOnly || exit 1
OUT=$ArtifactsPath/bin/Tests/debug
RUNNER=$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
# forms run under Xvfb when no display is set
if [ -z "$DISPLAY" ]; then
	for d in $(seq 70 89); do [ -e /tmp/.X11-unix/X$d ] || break; done
	Xvfb :$d -screen 0 1280x1024x24 >/dev/null 2>&1 &
	XPID=$!
	export DISPLAY=:$d
	sleep 1
fi
[ -f "$OUT/libptyshim.so" ] && export LD_PRELOAD=$OUT/libptyshim.so
cd "$OUT"
# a test that hangs on a dialog must not hold the run for ever
timeout 2400 mono "$RUNNER" Tests.dll -noshadow -parallel none "$@" > "$OUT/xunit.log" 2>&1
rc=$?
unset LD_PRELOAD
[ -n "$XPID" ] && kill $XPID 2>/dev/null
cat "$OUT/xunit.log"
line=$(grep -E "Total: [0-9]+" "$OUT/xunit.log" | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -z "$total" ] && { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$rc" = 0 ] && [ "$failed" = 0 ]
