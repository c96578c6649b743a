namespace SelmeVia.Protocols.MBus
{
	/// <summary>
	/// Listening window management data of an M-Bus record (data type L).
	/// </summary>
	public struct ListeningWindowInfo
	{
		public ulong ProgrammedCustomerNumber;
		public byte EventBits;
		public uint GateName;

		public ListeningWindowInfo(ulong aProgrammedCustomerNumber, byte aEventBits, uint aGateName)
		{
			ProgrammedCustomerNumber = aProgrammedCustomerNumber;
			EventBits = aEventBits;
			GateName = aGateName;
		}
	}
}
