/*
 * Turns one RAMAR radio readout into a meter reading. FillResult looks up the configuration line
 * stored for the readout's transponder ID, applies its offsets, multiplier and units, and asks the
 * Ramar reading manager for the final value. doReadout and FillResult(string) pick the matching
 * readout from the values held by the shared Ramar protocol object. encodeReadout and
 * decodeReadout store only the raw data string, and decoding runs FillResult again so the derived
 * fields are rebuilt from it. GetConfigStr writes the configured settings back and leaves out
 * default values.
 */
using System;
using System.Windows.Forms;
using System.Globalization;


namespace melroza
{
	/// <summary>
	/// This class represents the reading result of reading a value in old version
	/// of MK-RAMAR protocol
	/// </summary>
	public class ReadingResultRamar : ReadingResult
	{
		#region resourcestrings

		private static string rsTransponderID {get {return Resources.ReadingManagerRamar_TransponderID;}}
		private static string rsFlags {get {return Resources.ReadingResultRamar_Flags;}}
		private static string rsPulseCount {get {return Resources.ReadingResultRamar_PulseCount;}}
		private static string rsNoRemoteAnswer {get {return Resources.ReadingResultRamar_NoRemoteAnswer;}}

		#endregion

		string _TransponderID;

		string _RawData;
		byte _Flags;

		/// <summary>
		/// Counter ID derived from the meter type in FillResult; FillReadout puts it in slot 3 of
		/// the readout row.
		/// </summary>
		short _Counter;
		int _PulseOff;
		double _Multiplier;
		string _MultiplierUnit;
		int _MeterOff;
		string _MeterUnit;

		short _MeterType;


		/// <summary>
		/// Transponder ID of reading device.
		/// </summary>
		public string TransponderID { get{return _TransponderID;} set{_TransponderID=value;} }

		/// <summary>
		/// Flags of reading device as encoded in radio communication.
		/// </summary>
		public byte Flags { get{return _Flags;} }
		
		public ReadingResultRamar()
		{
			// GetConfigStr treats 1 as the default and does not write it.
			_Multiplier = 1;
		}
		
		public override void FillResult(string aMeterAddress)
		{
			// FindReadoutValue parses the address as an integer; if no readout matches, the
			// current result is left as it is.
			SelmeVia.Protocols.Ramar.RamarReadoutValue v = FindReadoutValue(aMeterAddress);
			if (v==null)
				return;
       		FillResult(v);
		}
		
		#region rdt_valueorder, fillreadout

		public override void FillReadout(object[] rdt_values)
		{
			base.FillReadout(rdt_values);
			rdt_values[3] = _Counter;
		}
		#endregion


		protected override void decodeReadout(BinFile bin)
		{
			foreach (BinFileElement b in bin.Values)
			{
				// Only the RamarRawData element is read and any other element is skipped; a null
				// string leaves the fields as they are.
				switch ((SelmeVia.Counter)b.ElementID)
				{
					case BinFileElementID.RamarRawData:
					{
						_RawData = b.AsString;
						if (_RawData!=null)
	                		FillResult(new SelmeVia.Protocols.Ramar.RamarReadoutValue(_RawData));
						break;
					}
				}
			}
		}

		protected override bool encodeReadout(BinFile bin)
		{
			// Returns false when no raw data is held, so no element is added.
			if (_RawData==null)
				return false;
			bin.Add((BinFileElementID)BinFileElementID.RamarRawData, _RawData);
			return true;
		}
		
		/// <summary>
		/// Create events corresponding to this reading result
		/// </summary>
		/// <param name="aEvents">Collection the events are added to</param>
		protected override void encodeEvents(EventCollection aEvents)
		{
			base.encodeEvents(aEvents);

			// A type 899 readout whose flags equal 0x80 adds an info event, stamped with the time
			// of encoding.
			if (Type==899 && _Flags==0x80)
				aEvents.Add(new Event(EventKind.ekInfo, EventType.InvalidData, DateTime.Now, null, null));
		}
		
		public override string GetFullReadoutInfo()
		{
			string s="";
			// Returns an empty string when no raw data is held; otherwise the raw data is parsed
			// again instead of using the stored fields.
			if (_RawData!=null && _RawData!="")
			{
				SelmeVia.Protocols.Ramar.RamarReadoutValue v = new SelmeVia.Protocols.Ramar.RamarReadoutValue(_RawData);
				s=rsTransponderID+": "+v.TransponderID+"\r\n"+
				  rsFlags+": "+v.Flags.ToString("##0")+"\r\n"+
				  rsPulseCount+": "+v.Value.ToString()+"\r\n";
			}
			return s;
		}

		public override string GetOneLineReadoutInfo()
		{
			SelmeVia.Protocols.Ramar.RamarReadoutValue v = new SelmeVia.Protocols.Ramar.RamarReadoutValue(_RawData);
			return v.TransponderID;
		}

		protected override bool doReadout()
		{
			// Example with AttemptCount 3: if the protocol already holds data, attempt 0 searches
			// it without a new read; attempts 1 and 2 call ReadAllMeters. A read that succeeds but
			// lacks this transponder counts as a failed attempt.
			for (int attempt=0; attempt<dataManager.ProtocolRamar.AttemptCount; attempt++)
			{
				if ((attempt<=0 && dataManager.ProtocolRamar.RawData!=null)
				  || dataManager.ProtocolRamar.ReadAllMeters())
				{
					SelmeVia.Protocols.Ramar.RamarReadoutValue v = FindReadoutValue(_TransponderID);
					if (v!=null)
					{
		               	FillResult(v);
						return true;
					}
				}
			}
			// The protocol's own error message is preferred; the generic no-answer text is used
			// only when it is null.
			ErrorMsg = dataManager.ProtocolRamar.ErrorMessage;
			if (ErrorMsg==null) ErrorMsg = rsNoRemoteAnswer;
			return false;
		}

		SelmeVia.Protocols.Ramar.RamarReadoutValue FindReadoutValue(string aTransponderID)
		{
			// Throws on a non-numeric ID. The first matching readout whose flags are not 128 is
			// returned at once. If every match has flags 128, the last one is returned; with no
			// match, null is returned.
			int id = int.Parse(aTransponderID);
			SelmeVia.Protocols.Ramar.RamarReadoutValue rrv = null;
			foreach (SelmeVia.Protocols.Ramar.RamarReadoutValue v in dataManager.ProtocolRamar.Values)
			{
				if (v.TransponderIDAsInt==id)
				{
					rrv = v;
					if (v.Flags!=128)
						return rrv;
				}
			}
			return rrv;
		}
		
		public override string GetConfigStr()
        {
        	// Each key is written only when its value differs from what FillResult assumes when
        	// the key is absent, so units in cubic meters are left out in both spellings.
        	ConfigStr cs = new ConfigStr();
        	
        	cs["Type"] = Type.ToString();
			if (_TransponderID!=null && _TransponderID!="")
	        	cs["RMAdd"] = _TransponderID;
			if (_MeterID!=null && _MeterID!="")
	        	cs["ID"] = _MeterID;
			if (_FabNo!=null && _FabNo!="")
	        	cs["FN"] = _FabNo;
			if (_PulseOff!=0)
	        	cs["POff"] = _PulseOff.ToString();
			if (_Multiplier!=1)
	        	cs["Mltp"] = _Multiplier.ToString(CultureInfo.InvariantCulture);
			if (_MultiplierUnit!=null && _MultiplierUnit!="" && _MultiplierUnit!="m3" && _MultiplierUnit!="m³")
	        	cs["MltpU"] = _MultiplierUnit;
			if (_MeterOff!=0)
	        	cs["MOff"] = _MeterOff.ToString();
			if (_MeterUnit!=null && _MeterUnit!="" && _MeterUnit!="m3" && _MeterUnit!="m³")
	        	cs["MUnit"] = _MeterUnit;
			if (_MeterType!=0)
	        	cs["MType"] = _MeterType.ToString();
			
        	return cs.ToString();
		}

		public override string DefaultMeterID { get {return "."+TransponderID;} }


		/// <summary>
		/// Fill in all result members using raw result value
		/// </summary>
		/// <param name="aValue">Raw readout value - received from remote reading device</param>
		public void FillResult(SelmeVia.Protocols.Ramar.RamarReadoutValue aValue)
		{
			//Clear each value - can be called after FillResult too!
            _MeterID = null;
            _FabNo = null;
            _MeterType = 0;
            _PulseOff = 0;
            _Multiplier = 1;
            _MultiplierUnit = null;
            _MeterOff = 0;
            _MeterUnit = null;
            
			//find config line
            string meterId = null;

			// The configuration line is found by the readout's transponder ID, not by the
			// _TransponderID field, which is assigned only after this lookup.
			ConfigStr cs = ReadingManager.GetConfigByAddress(dataManager.ReadingManagers.Ramar, aValue.TransponderID.ToString(), null);
            if (cs!=null)
            {
				// A Type that is missing or cannot be parsed becomes 898.
				if (!SelmeVia.Utils.TryParse(cs["Type"], out Type))
					Type = 898;
				meterId = cs["ID"];
            	_FabNo = cs["FN"];
				_MeterType = SelmeVia.MeterType.Parse(cs["MType"]);
            	string s;
				s = cs["POff"];
				if (s!=null) _PulseOff = int.Parse(s);
				s = cs["Mltp"];
				if (s!=null) _Multiplier = double.Parse(s, CultureInfo.InvariantCulture);
				_MultiplierUnit = cs["MltpU"];
				s = cs["MOff"];
				if (s!=null) _MeterOff = int.Parse(s);
				_MeterUnit = cs["MUnit"];
				_MeterType = SelmeVia.MeterType.Parse(cs["MType"]);
            }

            this._TransponderID = aValue.TransponderID;

			// Type stays 0 when no configuration line was found and none was set before; 898 is
			// then used.
			if (Type==0)
				Type = 898;
			// For type 899 the meter ID is the transponder ID; the configured ID is used only when
			// the transponder ID is empty.
			if (Type==899)
				_MeterID = _TransponderID;
			if (_MeterID==null || _MeterID=="")
				_MeterID = meterId;
			
			//is it Magno or Minibus?
			if (_MeterType==0)
			{
				// Runs only when no MType is configured. Type 899 takes its type, units and
				// multiplier from the flags; anything still unknown falls back to 0x0100.
				double mltp;
				string unit;
            	short mt;
				if (Type==899 && GetMinibusParams(aValue.Flags, out mltp, out unit, out mt))
				{
					_Multiplier = mltp;
					_MultiplierUnit = unit;
					_MeterUnit = unit;
					_MeterType = mt;
				}
				if (_MeterType==0)
					_MeterType = 0x0100;
			}
			string manufacturer;
			// The counter ID and value unit come from the meter type; empty multiplier and meter
			// units then default to the value unit before the manager computes the value.
			SelmeVia.MeterType.GetManufacturerAndCounter(_MeterType, out manufacturer,  out _Counter); //get counter ID from MType
			_ValueUnit = DataManager.UnitSet.GetUnitByCounterID(_Counter);
			if (_MultiplierUnit==null || _MultiplierUnit=="")
				_MultiplierUnit = _ValueUnit;
			if (_MeterUnit==null || _MeterUnit=="")
				_MeterUnit = _ValueUnit;

			//compute result value
			_Value = dataManager.ReadingManagers.Ramar.GetValue(aValue.Value, _PulseOff, _Multiplier, _MultiplierUnit, _MeterOff, _MeterUnit, _ValueUnit);

			// Raw data and flags are kept for encodeReadout, GetFullReadoutInfo and encodeEvents.
			_RawData = aValue.Data;
			_Flags = aValue.Flags;
		}

		public static bool GetMinibusParams(byte aFlags, out double aMultiplier, out string aUnit, out short aMeterType)
		{
			// The first switch chooses meter type and unit, and the second chooses the multiplier;
			// both list the same flag values. Example: flags 6 gives 0x0102, kWh and multiplier
			// 10, and returns true. Any other value returns false with m3, multiplier 1 and type
			// 0.
			bool isMinibus = false;
			aMultiplier = 1;
			aUnit = "m3";
			aMeterType = 0; //unknown

			//we don't have information about counter, so just test for combinations that are suspicious and change type to INDIRECT (899) - minibus
			//and compute the multiplier
			switch (aFlags)
			{
				//electricity
				case 4:
				case 69:
					aMeterType = 0x0102;
					aUnit = "Wh";
					isMinibus = true;
					break;
				case 5:
				case 6:
				case 7:
				case 70:
				case 71:
					aMeterType = 0x0102;
					aUnit = "kWh";
					isMinibus = true;
					break;
				case 8:
					aMeterType = 0x0102;
					aUnit = "MWh";
					isMinibus = true;
					break;


				//heat
				case 76:
				case 77:
					aMeterType = 0x0103;
					aUnit = "kJ";
					isMinibus = true;
					break;

				case 14:
				case 15:
				case 16:
				case 78:
				case 79:
					aMeterType = 0x0103;
					aUnit = "MJ";
					isMinibus = true;
					break;
				case 17:
					aMeterType = 0x0103;
					aUnit = "GJ";
					isMinibus = true;
					break;

				//water
				case 83:
				case 84:
				case 85:
					aMeterType = 0x0100;
					aUnit = "l";
					isMinibus = true;
					break;
				case 86:
				case 87:
					aMeterType = 0x0100;
					aUnit = "m3";
					isMinibus = true;
					break;
			}
			
			//set multiplier properly
			switch (aFlags)
			{
				case 5:
				case 8:
				case 14:
				case 17:
				case 70:
				case 78:
				case 83:
				case 86:
					aMultiplier = 1;
					break;
				case 6:
				case 15:
				case 71:
				case 76:
				case 79:
				case 84:
				case 87:
					aMultiplier = 10;
					break;
				case 4:
				case 7:
				case 16:
				case 69:
				case 77:
				case 85:
					aMultiplier = 100;
					break;
			}
			
			return isMinibus;
		}

	}
}
