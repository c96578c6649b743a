namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Класс, представляющий абстракцию запроса 
	/// удаленной команды модулю ETRX357
	/// </summary>
	public class ScoutRequestRemote : ScoutRequestWithAddress
	{	
		protected const int OFFSET_REMCMD = 10;
		
		/// <summary>
		/// Удаленная команда.
		/// </summary>
		public ScoutCommand RemoteCommand
		{
			get { return ScoutCommand.CreateFromBytes(_ByteBuffer, OFFSET_REMCMD, Length - 3); }
			set
			{
				_ByteBuffer.RemoveRange(OFFSET_REMCMD, FrameLength - OFFSET_REMCMD);
				_ByteBuffer.Add(value.AsByteBuffer);
				_ByteBuffer.Add(new byte());
				_ByteBuffer.Add(new byte());
				_ByteBuffer.Add(new byte());
				Invalidate();
			}
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public ScoutRequestRemote(CMD aCommand) : base(aCommand, 14){}
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		public ScoutRequestRemote(CMD aCommand, ScoutAddress aAddress, ScoutCommand aRemoteCommand) : base(aCommand, aAddress, 13 + aRemoteCommand.Length)
		{
			RemoteCommand = aRemoteCommand;
		}
	}
}
