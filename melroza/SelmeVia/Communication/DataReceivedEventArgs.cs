namespace SelmeVia.Communication
{
	/// <summary>
	/// 表示在 Device 接收数据时引发的事件的事件数据。
	/// </summary>
	public class DataReceivedEventArgs : System.EventArgs
	{
		/// <summary>
		/// 初始化 DataReceivedEventArgs 的新实例。
		/// </summary>
		public DataReceivedEventArgs(object aData)
		{
			_Data = aData;
		}

		private object _Data;
		/// <summary>
		/// 获得 接收的数据。
		/// </summary>
		public object Data
		{
			get { return _Data; }
		}
	}
}
