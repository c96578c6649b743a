/* Stand-in for HardwareID.dll (hardware id of the PC for the licence check): an id computed from
   this machine (/etc/machine-id, else /var/lib/dbus/machine-id), the parts asked for and the
   application name, in the form XXXX-XXXX-XXXX-XXXX (hex). */
#include <stdio.h>
#include <string.h>

static char app_name[256];

void SetLicenseKey(const char *aLicenseKey) { }

void SetAppName(const char *aAppName)
{
	snprintf(app_name, sizeof(app_name), "%s", aAppName ? aAppName : "");
}

static unsigned long long fnv(unsigned long long h, const char *s)
{
	for (; *s; s++) { h ^= (unsigned char)*s; h *= 1099511628211ULL; }
	return h;
}

/* int GetHardwareId(BOOL hdd, BOOL nic, BOOL cpu, BOOL bios, char *hwid, int maxCount):
   nonzero when the id was written */
int GetHardwareId(int aHDD, int aNIC, int aCPU, int aBIOS, char *aHWID, int aMaxCount)
{
	char id[128] = "", parts[8];
	unsigned long long h = 14695981039346656037ULL;
	FILE *f = fopen("/etc/machine-id", "r");
	if (f == NULL) f = fopen("/var/lib/dbus/machine-id", "r");
	if (f == NULL) return 0;
	if (fgets(id, sizeof(id), f) == NULL) id[0] = 0;
	fclose(f);
	if (id[0] == 0 || aHWID == NULL || aMaxCount < 20) return 0;
	snprintf(parts, sizeof(parts), "%d%d%d%d", aHDD != 0, aNIC != 0, aCPU != 0, aBIOS != 0);
	h = fnv(fnv(fnv(h, id), parts), app_name);
	snprintf(aHWID, aMaxCount, "%04X-%04X-%04X-%04X", (unsigned)(h >> 48) & 0xFFFF,
		(unsigned)(h >> 32) & 0xFFFF, (unsigned)(h >> 16) & 0xFFFF, (unsigned)h & 0xFFFF);
	return 1;
}
