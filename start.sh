#!/bin/bash
# Starts one program with its stand-ins wired (see README: Start).
#   bash start.sh d4iutil [device-folder]        scans the device folder, prints DeviceInfo.txt
#   bash start.sh melrozaStarter [device-folder] the handheld launcher on the device folder
#   bash start.sh melroza [data-folder] [-lang:xx|-lang:none]   the main program
# Builds first when the program is not built yet. Xvfb is started when no DISPLAY is set.
cd "$(dirname "$0")"
ROOT=$(pwd)
PROG=$1; shift
export ArtifactsPath=${ArtifactsPath:-$ROOT/artifacts}
case "$PROG" in
	d4iutil) PROJ=d4iutil/d4iutil.csproj ;;
	melrozaStarter) PROJ=melrozaStarter/melrozaStarter.csproj ;;
	melroza) PROJ=melroza/melroza.csproj ;;
	*) echo "usage: bash start.sh d4iutil|melrozaStarter|melroza [folder]"; exit 2 ;;
esac
BIN=$ArtifactsPath/bin/$PROG/debug
[ -f "$BIN/$PROG.exe" ] || dotnet build "$PROJ" -nologo -v q -clp:ErrorsOnly || exit 1
if [ -z "$DISPLAY" ]; then
	for d in $(seq 50 69); do [ -e /tmp/.X11-unix/X$d ] || break; done
	Xvfb :$d -screen 0 1024x768x24 >/dev/null 2>&1 &
	trap "kill $! 2>/dev/null" EXIT
	export DISPLAY=:$d
	sleep 1
fi

if [ "$PROG" != melroza ]; then
	# The handheld tools run on a device folder: the working folder holds the links "\" (device
	# root) and "\Windows", and "file:" -> "/" through which the exe's own CodeBase path resolves.
	DEV=$(realpath -m "${1:-$ROOT/data/device}")
	mkdir -p "$DEV/Windows" "$DEV/Program Files/CalleRex"
	if [ "$PROG" = d4iutil ]; then INST="$DEV/d4iutil"; else INST="$DEV/Program Files/CalleRex"; fi
	mkdir -p "$INST"
	cp "$BIN/$PROG.exe" "$BIN/$PROG.exe.config" "$BIN/libcoredll.so" "$INST/"
	# beside the device folder (not in it: the scans would follow the links), kept after the
	# exit, as the program the starter starts runs on from there
	WORK="$DEV.work"; rm -rf "$WORK"; mkdir -p "$WORK"
	ln -s "$DEV" "$WORK/\\"; ln -s "$DEV/Windows" "$WORK/\\Windows"; ln -s / "$WORK/file:"
	(cd "$WORK" && env -u MONO_IOMAP mono "$INST/$PROG.exe")
	rc=$?
	if [ "$PROG" = d4iutil ]; then
		echo "== $DEV/d4iutil\\DeviceInfo.txt"
		cat "$DEV/d4iutil\\DeviceInfo.txt" 2>/dev/null || echo "(none written: neither CF 2.0 nor melrozaCF2CE.exe found)"
	fi
	exit $rc
fi

# melroza: the data folder is named in appinfo.tx1 beside the exe (UTF-16, first line); it is the
# working folder too, where serial ports (links such as COM5 to a socat pty) are looked for.
# MONO_IOMAP=all lets the program's backslash paths land in that folder.
DATA=$ROOT/data/melroza
if [ -n "$1" ] && [ "${1#-}" = "$1" ]; then DATA=$1; shift; fi
DATA=$(realpath -m "$DATA")
mkdir -p "$DATA"
printf '%s\r\n' "$DATA" | iconv -f UTF-8 -t UTF-16 > "$BIN/appinfo.tx1"
cd "$DATA"
MONO_IOMAP=all LD_PRELOAD="$BIN/libptyshim.so" mono "$BIN/melroza.exe" "$@"
