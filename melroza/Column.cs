namespace melroza
{
	/// <summary>
	/// Columns of a reading record (DataManager.Create_rdt_values) that ReadingResult fills.
	/// </summary>
	public enum Column
	{
		Manufacturer = DataManager.i_rdtMAN,
		CounterType = DataManager.i_rdtCOUNTER,
		MeterID = DataManager.i_rdtMTRID,
		FabricNo = DataManager.i_rdtFABNO,
		ConfigStr = DataManager.i_rdtMTRCNF,
		StartDate = DataManager.i_rdtDT,
		Value = DataManager.i_rdtVALUE,
		ValueUnit = DataManager.i_rdtUNIT
	}
}
