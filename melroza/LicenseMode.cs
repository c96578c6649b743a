namespace melroza
{
	/// <summary>
	///  @enum LicenseMode State of the licence read by LicenseInfo.Load
	/// </summary>
	public enum LicenseMode
	{
		NotLoaded,
		Registered,
		Trial,
		TrialExpired,
		TrialInFuture,
		LicenseDamaged
	}

	/// <summary>
	///  @enum LicensedItem Program functions checked by LicenseInfo.IsLicensed
	/// </summary>
	public enum LicensedItem
	{
		EmulatorScout,
		EmulatorSerial
	}
}
