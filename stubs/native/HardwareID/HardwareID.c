/* Stand-in for HardwareID.dll (hardware id of the PC for the licence check). The library is
   licensed and no licence key is valid here (none may be made): like the mail library's stand-in
   it accepts no key, so GetHardwareId always fails and no id is computed behind that gate. */

void SetLicenseKey(const char *aLicenseKey) { }

void SetAppName(const char *aAppName) { }

/* int GetHardwareId(BOOL hdd, BOOL nic, BOOL cpu, BOOL bios, char *hwid, int maxCount):
   nonzero when the id was written; the key set is not valid, so nothing is written */
int GetHardwareId(int aHDD, int aNIC, int aCPU, int aBIOS, char *aHWID, int aMaxCount)
{
	return 0;
}
