using System;
using System.Collections;

namespace SelmeVia.Protocols.Scout
{
	public class ScoutInternalParameterList
	{
		#region Variables

		private int OFFSET_PARAM_COUNT;
		ArrayList _List = new ArrayList();
		private ByteBuffer _ByteBuffer = null;

		#endregion

		#region Properties

		public int Count
		{
			get { return _List.Count; }
			set 
			{
				if (value == 255) // if 255 was given (absurd value) set count to 0
					value = 0;

				int tmpDiff = value - Count; // calculate difference between given count and stored items count
				if (tmpDiff < 0) // if given count is less than stored items count, remove at end
					_List.RemoveRange(value /* = new count */, (tmpDiff * -1) /* = count to remove */);
				else if (tmpDiff > 0)
					for(int i = 0; i < tmpDiff; i++) // else add at end
						_List.Add(null);
			}
		}

		public ScoutInternalParameter this[int aIndex]
		{
			get
			{
				if (_List[aIndex] == null && _ByteBuffer != null) // if item was not yet initialized and raw data is available
				{
					int Index = OFFSET_PARAM_COUNT + 1; // move to first param item
					for(int i = 0; i < aIndex; i++) // move Index to required item
						Index += _ByteBuffer[Index + 1] + 2;
					_List[aIndex] = new ScoutInternalParameter(_ByteBuffer, Index);
				}
				return (ScoutInternalParameter)_List[aIndex];
			}
			set
			{
				if (aIndex >= _List.Count)
					Count = aIndex + 1;
				_List[aIndex] = value;
			}
		}

		#endregion

		#region Methods

		public void Add(ScoutInternalParameter aParameter)
		{
			_List.Add(aParameter);
		}

		public void AddRange(ScoutInternalParameter[] aParameters)
		{
			_List.AddRange(aParameters);
		}

		#endregion
		
		#region Constructors

		public ScoutInternalParameterList()
		{}

		public ScoutInternalParameterList(ByteBuffer aByteBuffer, int aOffsetParamCount)
		{
			OFFSET_PARAM_COUNT = aOffsetParamCount;
			this._ByteBuffer = aByteBuffer;
			Count = _ByteBuffer[OFFSET_PARAM_COUNT];
		}

		#endregion
	}
}
