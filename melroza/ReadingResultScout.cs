/*
 * Holds one reading from a Scout radio module: its address, input, repeater path, raw pulse
 * indexes, logger indexes and, for ScoutMB modules, an attached M-Bus reading. Readable values are
 * derived lazily from the raw indexes by GetValue and cached in private fields. decodeReadout and
 * encodeReadout move these fields to and from a BinFile. GetConfigStr, FillReadout and the two
 * readout-info methods render the same state as a config string, a row of column values and
 * display text. The EventScout classes turn module alarms into Event objects, using CheckDate to
 * turn DateTime.MinValue or MaxValue into a null date.
 */
using System;
using System.Globalization;
using System.Collections;
using SelmeVia;
using SelmeVia.Protocols.Scout;
using SelmeVia.Protocols.MBus;


namespace melroza
{
	public class ReadingResultScout : ReadingResult
	{
		/// <summary>
		/// Default for MBusAddress, meaning no M-Bus address is set; GetConfigStr and FillReadout
		/// skip the address when it holds this value.
		/// </summary>
		public const byte NoMBusAddress = 254;
		private const int defaultColWidth = 20;
		public new ScoutAddress Address;
		public ScoutModuleInputID Input = ScoutModuleInputID.NoInput;
		public string Repeater1, Repeater2, Repeater3;
		/// <summary>
		/// Marker for an unset 32-bit index; Index and BackwardIndex start with it, and GetValue
		/// returns NaN for it.
		/// </summary>
		public const uint NoIndex = 0xFFFFFFFF;
		/// <summary>
		/// 40-bit markers that GetValue treats as having no value for ScoutMB modules.
		/// </summary>
		public const UInt64 NoIndex5 = 0xFFFFFFFFFF;
		public const UInt64 UnknownIndex5 = 0xFFFFFF0000;
		public uint Index = NoIndex;
		public uint BackwardIndex = NoIndex;
		public const byte NoWakeupPeriod = 255;
		public byte WakeupPeriod = NoWakeupPeriod;
		public new short RSSILevel;
		/// <summary>
		/// Cache for BackwardVolume; NaN means not yet known, so the getter computes it from
		/// BackwardIndex.
		/// </summary>
		private double _BackwardVolume = double.NaN;
		public short ConMeterType;
		public short MainCounter;
		public double PulseWeight;
		public string PulseUnit;
		/// <summary>
		/// Raw logger readings, newest first; the list ends at the first 0xFFFFFFFF or 0xFFFFFFFFFF
		/// entry.
		/// </summary>
		public UInt64[] LoggerIndexes;
		/// <summary>
		/// Timestamp of LoggerIndexes[0]; the text readout counts back from it by LoggerPeriod for
		/// each later entry.
		/// </summary>
		public DateTime LoggerLastTimestamp;
		public TimeSpan LoggerPeriod;
		public static TimeSpan LoggingOnceAWeek = new TimeSpan(7, 0, 0, 0);
		public static TimeSpan LoggingOnceAMonth = new TimeSpan(30, 0, 0, 0);
		public byte MBusAddress = NoMBusAddress;
		public ReadingResultMBus ReadingResultMBus;
		/// <summary>
		/// Cache filled from LoggerIndexes by LoggerValues, or set directly by decodeReadout.
		/// </summary>
		private double[] _LoggerValues;
		private ArrayList _Events;

		#region Resources

		private static string rsError => Resources.ReadingResultScout_Error;
		public static string rsAddress => Resources.ReadingResultScout_Address;
		public static string rsInput => Resources.ReadingResultScout_Input;
		private static string rsRSSILevel => Resources.ReadingResultScout_RSSILevel;
		public static string rsModuleType => Resources.ReadingResultScout_ModuleType;
		public static string rsMeterID => Resources.ReadingResultScout_MeterID;
		public static string rsFabricationNumber => Resources.ReadingResultScout_FabNO;
		private static string rsIndex => Resources.ReadingResultScout_Index;
		public static string rsPulseWeight => Resources.ReadingResultScout_PulseWeight;
		public static string rsScoutUnit => Resources.ReadingResultScout_ScoutUnit;
		public static string rsMBusAddress => Resources.ReadingResultScout_MBusAddress;
		public static string rsMeterType => Resources.ReadingResultScout_MeterType;
		private static string rsValue => Resources.ReadingResultScout_Value;
		private static string rsUnknown => Resources.ReadingResultScout_Unknown;
		private static string rsLastLogTimestamp => Resources.ReadingResultScout_LastLogTimestamp;
		private static string rsLogPeriod => Resources.ReadingResultScout_LogPeriod;
		private static string rsLogOnceAWeek => Resources.ReadingResultScout_LogOnceAWeek;
		private static string rsLogOnceAMonth => Resources.ReadingResultScout_LogOnceAMonth;
		private static string rsLogValues => Resources.ReadingResultScout_LogValues;
		private static string rsConnectedMeter => Resources.ReadingResultScout_ConnectedMeter;
		public static string rsRepeater => Resources.ReadingResultScout_Repeater;
		private static string rsBackwardIndex => Resources.EventScout_BackwardIndex;

		#endregion

		#region Public methods

		public override double Value
		{
			get
			{
				// With an attached M-Bus reading, its main counter gives the value; otherwise the
				// pulse Index is converted by GetValue.
				if (ReadingResultMBus == null)
					return GetValue(Index);
				return ReadingResultMBus.GetMainCounterValue();
			}
		}

		public override string ValueUnit
		{
			get
			{
				// The unit is looked up from MainCounter only when no unit was decoded and
				// MainCounter is nonzero; the result is cached in _ValueUnit.
				if (_ValueUnit == null && MainCounter != 0)
					_ValueUnit = DataManager.UnitSet.GetUnitByCounterID(MainCounter);
				return _ValueUnit;
			}
		}

		public double BackwardVolume
		{
			get
			{
				// Computed once from BackwardIndex; a value decoded from the BackwardVolume
				// register is kept as is.
				if (Double.IsNaN(_BackwardVolume) && BackwardIndex != NoIndex)
					_BackwardVolume = GetValue(BackwardIndex);
				return _BackwardVolume;
			}
		}

		public double[] LoggerValues
		{
			get
			{
				// Counts the leading valid indexes and converts only those. For example, indexes
				// {10, 20, 0xFFFFFFFF, 30} give i = 2, so two values are made. If the first entry
				// is a marker, i stays 0 and the result remains null, so each call scans again.
				if (_LoggerValues == null && LoggerIndexes != null)
				{
					int i;
					for (i = 0; i < LoggerIndexes.Length
						&& LoggerIndexes[i] != 0xFFFFFFFF
						&& LoggerIndexes[i] != 0xFFFFFFFFFF; i++)
					{ }
					if (i > 0)
					{
						_LoggerValues = new double[i];
						for (int j = 0; j < i; j++)
							_LoggerValues[j] = GetValue(LoggerIndexes[j]);
					}
				}
				return _LoggerValues;
			}
		}

		public ArrayList Events
		{
			get
			{
				if (_Events == null)
					_Events = new ArrayList();
				return _Events;
			}
		}

		public double GetValue(UInt64 aIndex)
		{
			if (Type == MeterType.ScoutMB)
			{
				// For ScoutMB modules the index is scaled by the M-Bus reading's CorrectionFactor
				// instead of the pulse weight.
				if ((aIndex == 0xFFFFFFFF) || (aIndex == NoIndex5) || (aIndex == UnknownIndex5))
					return Double.NaN;
				// BCD8 data drops its last four digits by integer division before scaling. For
				// example, 123456789 becomes 12345, and the remainder is lost.
				if (ReadingResultMBus.MBusDataType == MBusFrame.MBusDataType.BCD8)
					aIndex /= 10000;
				return aIndex * ReadingResultMBus.CorrectionFactor;
			}
			else
			{
				// Without an index, a nonzero pulse weight or a pulse unit, no value can be
				// derived, so NaN is returned.
				if (aIndex == NoIndex || PulseWeight == 0 || PulseUnit == null || PulseUnit == "")
					return Double.NaN;
				// Example: index 1234 with PulseWeight 0.5 gives 617 in PulseUnit. That number is
				// then converted to ValueUnit if the two units differ.
				double val = aIndex * PulseWeight;
				if (PulseUnit != ValueUnit)
					SelmeVia.Unit.Transform(val, PulseUnit, ValueUnit, out val);
				return val;
			}
		}

		/// <summary>
		/// Inverse of the pulse branch of GetValue: divides by the pulse weight, converts from
		/// ValueUnit to the pulse unit, then rounds. For example, 617 with weight 0.5 and the same
		/// unit gives index 1234.
		/// </summary>
		public UInt32 GetIndex(
			double aValue,
			double aPulseWeight,
			string aPulseUnit)
		{
			double val = aValue / aPulseWeight;
			if (aPulseUnit != ValueUnit)
				SelmeVia.Unit.Transform(val, ValueUnit, aPulseUnit, out val);
			return (UInt32)Math.Round(val);
		}
		#endregion

		protected VelleriaProtocolScout protocol => DataManager.Instance.ProtocolScout;

		/// <summary>
		/// Builds the key/value configuration string stored with the reading. Optional keys are
		/// written only when they hold a value, so they can be left out on parse.
		/// </summary>
		public override string GetConfigStr()
		{
			ConfigStr str = new ConfigStr();
			str["Type"] = Type.ToString();
			str["ScAdd"] = Address.ToString();
			if (Input != ScoutModuleInputID.NoInput)
				str["Input"] = Input.ToString();
			// Repeaters are nested: R2 is written only after R1, and R3 only after R2. A gap
			// therefore cuts off the later hops.
			if (Repeater1 != null && Repeater1 != "")
			{
				str["R1"] = Repeater1;
				if (Repeater2 != null && Repeater2 != "")
				{
					str["R2"] = Repeater2;
					if (Repeater3 != null && Repeater3 != "")
						str["R3"] = Repeater3;
				}
			}
			// Weight and unit are written together or not at all. The weight uses invariant
			// culture so the decimal separator does not depend on the locale.
			if (PulseWeight != 0 && PulseUnit != null && PulseUnit != "")
			{
				str["Weight"] = PulseWeight.ToString(CultureInfo.InvariantCulture);
				str["Unit"] = PulseUnit;
			}
			if (WakeupPeriod != NoWakeupPeriod)
				str["WP"] = WakeupPeriod.ToString();
			if (MeterID != null && MeterID != "")
				str["ID"] = MeterID;
			if (FabNo != null && FabNo != "")
				str["FN"] = FabNo;
			// An attached M-Bus reading takes priority and supplies both the address and the meter
			// type. The stored MBusAddress is used only for ScoutMB modules without one.
			// ConMeterType is used only when neither applies.
			if (ReadingResultMBus != null)
			{
				str["MBAdd"] = ReadingResultMBus.Address.ToString();
				str["MeterType"] = ((short)ReadingResultMBus.Type).ToString();
			}
			else if (Type == MeterType.ScoutMB && MBusAddress != NoMBusAddress)
				str["MBAdd"] = MBusAddress.ToString();
			else if (ConMeterType != 0)
				str["MeterType"] = ConMeterType.ToString();
			return str.ToString();
		}

		/// <summary>
		/// Copies readout results into aNother. The event list is shared by reference; reading
		/// Events creates it first if needed. The logger and unit caches are cleared so they are
		/// rebuilt from the copied indexes and MainCounter.
		/// </summary>
		public void CopyDynamicValues(ReadingResultScout aNother)
		{
			aNother.Index = this.Index;
			aNother.BackwardIndex = this.BackwardIndex;
			aNother._Events = this.Events;
			aNother.LoggerLastTimestamp = this.LoggerLastTimestamp;
			aNother.LoggerPeriod = this.LoggerPeriod;
			aNother.LoggerIndexes = this.LoggerIndexes;
			aNother._LoggerValues = null;
			aNother.ReadingResultMBus = this.ReadingResultMBus;
			aNother.WakeupPeriod = this.WakeupPeriod;
			aNother.MeterID = this.MeterID;
			aNother.FabNo = this.FabNo;
			aNother.Type = this.Type;
			aNother.RSSILevel = this.RSSILevel;
			aNother.PulseWeight = this.PulseWeight;
			aNother.PulseUnit = this.PulseUnit;
			aNother.MainCounter = this.MainCounter;
			aNother.ConMeterType = this.ConMeterType;
			aNother._ValueUnit = null;
		}

		/// <summary>
		/// Copies only the identity and pulse settings, leaving readout values and events
		/// untouched.
		/// </summary>
		public void CopyStaticValues(ReadingResultScout aNother)
		{
			aNother.Address = this.Address;
			aNother.Input = this.Input;
			aNother.Type = this.Type;
			aNother.RSSILevel = this.RSSILevel;
			aNother.PulseWeight = this.PulseWeight;
			aNother.PulseUnit = this.PulseUnit;
		}

		protected override void setup()
		{
		}

		protected override void decodeReadout(BinFile bin)
		{
			// Elements are applied in file order, so a later element of the same ID overwrites an
			// earlier one.
			foreach (BinFileElement el in bin.Values)
			{
				switch (el.ElementID)
				{
					case RegisterName.ScoutAddress:
						Address = new ScoutAddress(el.AsString);
						break;
					case RegisterName.InputID:
						Input = ScoutModuleInputID.Parse(el.AsString);
						break;
					case RegisterName.DeviceType:
						Type = el.AsShort;
						break;
					case RegisterName.MeterID:
						MeterID = el.AsString;
						break;
					case RegisterName.MeterNumber:
						FabNo = el.AsString;
						break;
					case RegisterName.RadioLevel:
						RSSILevel = el.AsShort;
						break;
					case RegisterName.Index:
						if (el.IsNull)
							Index = NoIndex;
						else
							Index = el.AsUInt;
						break;
					case RegisterName.BackwardIndex:
						if (el.IsNull)
							BackwardIndex = NoIndex;
						else
							BackwardIndex = el.AsUInt;
						break;
					case RegisterName.BackwardVolume:
						if (el.IsNull)
							_BackwardVolume = double.NaN;
						else
							_BackwardVolume = el.AsDouble;
						break;
					case RegisterName.PulseWeight:
						PulseWeight = el.AsDouble;
						break;
					case RegisterName.ScoutUnit:
						PulseUnit = el.AsString;
						break;
					case RegisterName.CounterUnit:
						_ValueUnit = el.AsString;
						break;
					case RegisterName.LoggerLastTimestamp:
						LoggerLastTimestamp = el.AsDateTime;
						break;
					case RegisterName.LoggerPeriod:
						// The period is stored as whole minutes; for example, 1440 becomes one day
						// and 10080 equals LoggingOnceAWeek.
						LoggerPeriod = new TimeSpan(0, el.AsInt, 0);
						break;
					case RegisterName.LoggerIndexes:
						LoggerIndexes = el.AsULongs;
						break;
					case RegisterName.LoggerValues5:
						// Values stored directly skip the lazy conversion from LoggerIndexes.
						_LoggerValues = el.AsDoubles;
						break;
					case RegisterName.MBusFrame:
						// The M-Bus frame is decoded from the whole BinFile into a new
						// ReadingResultMBus, replacing any earlier one.
						ReadingResultMBus = new ReadingResultMBus();
						ReadingResultMBus.DecodeReadout(bin, true);
						break;
				}
			}
		}

		protected override bool encodeReadout(BinFile bin)
		{
			bin.Add(RegisterName.ScoutAddress, Address.ToString());
			bin.Add(RegisterName.InputID, Input.ToString());
			bin.Add(RegisterName.DeviceType, Type);
			bin.Add(RegisterName.MeterID, MeterID);
			bin.Add(RegisterName.MeterNumber, FabNo);
			bin.Add(RegisterName.RadioLevel, RSSILevel);
			bin.Add(RegisterName.Index, Index);
			// The converted value is stored under the element ID equal to MainCounter. A NaN value
			// is written as null.
			bin.Add((BinFileElementID)MainCounter, (double.IsNaN(Value) ? null : (object)Value));
			bin.Add(RegisterName.BackwardIndex, (BackwardIndex == NoIndex ? null : (object)BackwardIndex));
			bin.Add(RegisterName.BackwardVolume, (double.IsNaN(BackwardVolume) ? null : (object)BackwardVolume));
			bin.Add(RegisterName.PulseWeight, PulseWeight);
			bin.Add(RegisterName.ScoutUnit, PulseUnit);

			bin.Add(RegisterName.CounterUnit, ValueUnit);
			// Only as many indexes as there are logger values are written, so the markers that end
			// the list are not stored.
			if (LoggerValues != null)
			{
				int len = LoggerValues.Length;
				if (len > 0)
				{
					UInt64[] indexes = new UInt64[len];
					Array.Copy(LoggerIndexes, 0, indexes, 0, len);
					bin.Add(RegisterName.LoggerLastTimestamp, LoggerLastTimestamp);
					// Written as whole minutes, matching how decodeReadout rebuilds LoggerPeriod.
					bin.Add(RegisterName.LoggerPeriod, (int)LoggerPeriod.TotalMinutes);
					bin.Add(RegisterName.LoggerIndexes, indexes);
					bin.Add(RegisterName.LoggerValues5, LoggerValues);
				}
			}
			if (ReadingResultMBus != null)
				ReadingResultMBus.EncodeReadout(bin);
			return true;
		}

		protected override void encodeEvents(EventCollection aEvents)
		{
			// Base events come first, then the Scout events collected in _Events.
			base.encodeEvents(aEvents);
			if (_Events != null)
				foreach (Event ev in _Events)
					aEvents.Add(ev);
		}

		/// <summary>
		/// Builds a multi-line text report with each caption padded to a shared width. ScoutMB
		/// modules show the M-Bus report and logger values. Other module types, apart from
		/// ScoutRepeater, show their IDs, index and pulse settings.
		/// </summary>
		public override string GetFullReadoutInfo()
		{
			string res = "";
			string s;
			int w = GetReadoutInfoColWidth();
			s = rsAddress + ":";
			s = s.PadRight(w);
			res += s + Address.ToString() + "\r\n";
			if (Input != ScoutModuleInputID.NoInput)
			{
				s = rsInput + ":";
				s = s.PadRight(w);
				res += s + Input.ToString() + "\r\n";
			}

			s = rsModuleType + ":";
			s = s.PadRight(w);
			res += s + MeterType.GetName(Type) + "\r\n";

			s = rsRSSILevel + ":";
			s = s.PadRight(w);
			// A level of 0 is shown as unknown rather than 0%.
			res += s + (RSSILevel != 0 ? RSSILevel.ToString() + "%" : rsUnknown) + "\r\n";

			if (Type == MeterType.ScoutMB)
			{
				if (ReadingResultMBus != null)
				{
					res += rsConnectedMeter + ":\r\n";
					res += ReadingResultMBus.GetFullReadoutInfo();
					if (LoggerValues != null && LoggerValues.Length != 0)
					{
						res += rsLogValues + ":\r\n";
						// Logger entries are listed newest first. Monthly and weekly logs step
						// back by a calendar month or seven days and show only the date. Any other
						// period is subtracted as is and shows date and time.
						DateTime dt = LoggerLastTimestamp;
						for (int i = 0; i < LoggerValues.Length; i++)
						{
							if (LoggerPeriod == LoggingOnceAMonth || LoggerPeriod == LoggingOnceAWeek)
								s = dt.ToShortDateString();
							else
								s = dt.ToString();
							s = s.PadRight(w);
							res += s + _LoggerValues[i].ToString() + " " + ValueUnit + "\r\n";
							if (LoggerPeriod == LoggingOnceAMonth)
								dt = dt.AddMonths(-1);
							else
							if (LoggerPeriod == LoggingOnceAWeek)
								dt = dt.AddDays(-7.0);
							else
								dt = dt.Subtract(LoggerPeriod);
						}
					}
				}
			}
			else
			if (Type != MeterType.ScoutMB && Type != MeterType.ScoutRepeater)
			{
				s = rsMeterID + ":";
				s = s.PadRight(w);
				res += s + ((MeterID != null) ? MeterID : rsUnknown) + "\r\n";

				s = rsFabricationNumber + ":";
				s = s.PadRight(w);
				res += s + ((FabNo != null) ? FabNo : rsUnknown) + "\r\n";

				s = rsIndex + ":";
				s = s.PadRight(w);
				res += s + ((Index != NoIndex) ? Index.ToString() : rsUnknown) + "\r\n";
				if (Index != NoIndex)
				{
					s = rsPulseWeight + ":";
					s = s.PadRight(w);
					res += s + ((PulseWeight != 0) ? PulseWeight.ToString() : rsUnknown) + "\r\n";

					s = rsScoutUnit + ":";
					s = s.PadRight(w);
					res += s + ((PulseUnit != null) ? PulseUnit : rsUnknown) + "\r\n";

					s = Counter.GetName(Counter.Index) + ":";
					s = s.PadRight(w);
					res += s + Value.ToString("0.000") + " " + ValueUnit + "\r\n";
				}
				// Only these five device types show a backward volume, and only when a backward
				// index was read.
				if (Type == 917 || Type == 921 || Type == 913
					|| Type == 915 || Type == 911)
				{
					if (BackwardIndex != NoIndex)
					{
						s = Counter.GetName(Counter.BackwardFlowingVolume) + ":";
						s = s.PadRight(w);
						res += s + BackwardVolume.ToString("0.000") + " " + ValueUnit + "\r\n";
					}
				}
				if (LoggerValues != null && LoggerValues.Length != 0)
				{
					// Full date-time captions need a wider column than short dates, so the width
					// is raised to 25 here.
					if (LoggerPeriod != LoggingOnceAMonth && LoggerPeriod != LoggingOnceAWeek)
						w = 25;
					res += rsLogValues + ":\r\n";
					DateTime dt = LoggerLastTimestamp;
					for (int i = 0; i < LoggerValues.Length; i++)
					{
						if (LoggerPeriod == LoggingOnceAMonth || LoggerPeriod == LoggingOnceAWeek)
							s = dt.ToShortDateString();
						else
							s = dt.ToString();
						s = s.PadRight(w);
						res += s + _LoggerValues[i].ToString() + " " + ValueUnit + "\r\n";
						if (LoggerPeriod == LoggingOnceAMonth)
							dt = dt.AddMonths(-1);
						else
						if (LoggerPeriod == LoggingOnceAWeek)
							dt = dt.AddDays(-7.0);
						else
							dt = dt.Subtract(LoggerPeriod);
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Returns the longest caption that GetFullReadoutInfo will print, plus 2 for spacing. For
		/// ScoutMB with an M-Bus reading, the larger of this width plus 2 and the M-Bus report's
		/// own width is returned, with no further padding.
		/// </summary>
		private int GetReadoutInfoColWidth()
		{
			int w = 0;
			UpdateColWidth(rsAddress, ref w);
			UpdateColWidth(rsModuleType, ref w);
			UpdateColWidth(rsRSSILevel, ref w);
			if (Input != ScoutModuleInputID.NoInput)
				UpdateColWidth(rsInput, ref w);
			if (Type == MeterType.ScoutMB)
			{
				if (ReadingResultMBus != null)
				{
					w += 2;
					int w1 = ReadingResultMBus.GetReadoutInfoColWidth();
					if (w1 > w)
						return w1;
					return w;
				}
			}
			else
			if (Type != MeterType.ScoutMB && Type != MeterType.ScoutRepeater)
			{
				UpdateColWidth(rsMeterID, ref w);
				UpdateColWidth(rsFabricationNumber, ref w);
				UpdateColWidth(rsIndex, ref w);
				if (Index != NoIndex)
				{
					UpdateColWidth(rsPulseWeight, ref w);
					UpdateColWidth(rsScoutUnit, ref w);
					UpdateColWidth(Counter.GetName(Counter.Index), ref w);
				}
				if (Type == 917 || Type == 921 || Type == 913
					|| Type == 915 || Type == 911)
				{
					if (BackwardIndex != NoIndex)
						UpdateColWidth(Counter.GetName(Counter.BackwardFlowingVolume), ref w);
				}
			}
			return w + 2;
		}

		private void UpdateColWidth(string aCaption, ref int aWidth)
		{
			int w = aCaption.Length;
			if (w > aWidth)
				aWidth = w;
		}

		/// <summary>
		/// Produces one summary line, for example the short address, "-" and the input, then ": "
		/// and the type name, then either the error text or the value.
		/// </summary>
		public override string GetOneLineReadoutInfo()
		{
			string add = Address.GetShortFormat(8);
			if (Input != ScoutModuleInputID.NoInput)
				add += '-' + Input.ToString();
			string res = add;
			if (Type != 0)
				res += ": " + MeterType.GetName(Type);
			if (!IsValid)
				res += ", " + rsError;
			else
			if (Type != MeterType.ScoutMB && Type != MeterType.ScoutRepeater)
				res += ", " + Value.ToString();
			return res;
		}

		protected override bool doReadout()
		{
			// Only ScoutException is turned into ErrorMsg and a false result; other exceptions
			// pass to the caller.
			try
			{
				return DataManager.Instance.ReadingManagers.Scout.GetRoute(this);
			}
			catch (ScoutException ex)
			{
				ErrorMsg = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Fills fixed slots of a readout row: 2 manufacturer, 3 counter, 4 meter ID, 5 fabrication
		/// number, 7 config string, 8 time, 9 value, 10 unit. Slots that are not set keep what the
		/// caller put there.
		/// </summary>
		public override void FillReadout(object[] rdt_values)
		{
			if (Type != MeterType.ScoutMB)
			{
				rdt_values[2] = DataManager.ManufacturerUnknown; //Manufacturer Unknown
				rdt_values[3] = MainCounter;
				rdt_values[8] = DateTime.Now;
				if (Index != NoIndex && !ValueIsNull)
					rdt_values[9] = Value;
				if (MainCounter != 0)
					rdt_values[10] = ValueUnit;
				if (MeterID != null && MeterID != "")
					rdt_values[4] = MeterID;
				if (FabNo != null && FabNo != "")
					rdt_values[5] = FabNo;
			}
			else
				if (ReadingResultMBus != null)
			{
				ReadingResultMBus.FillReadout(rdt_values);
				// When the first event reports that no meter was found, the module address
				// replaces the M-Bus meter ID.
				if (_Events != null && _Events.Count > 0 && _Events[0] is EventScoutNoMeterDetected)
					rdt_values[4] = Address.GetShortFormat(8);
			}
			else
			{
				rdt_values[2] = DataManager.ManufacturerUnknown; //Manufacturer Unknown
				rdt_values[3] = (short)0;
				if (MeterID != null && MeterID != "")
					rdt_values[4] = MeterID;
				else
				{
					// Without a meter ID, an ID is built from the short address and, if set, "-"
					// and the M-Bus address.
					string id = Address.GetShortFormat(8);
					if (MBusAddress != NoMBusAddress)
						id += '-' + MBusAddress.ToString();
					rdt_values[4] = id;
				}
				if (FabNo != null && FabNo != "")
					rdt_values[5] = FabNo;
			}
			rdt_values[7] = GetConfigStr();
		}

		public override string DefaultMeterID
		{
			get
			{
				// The input is appended with no separator, unlike GetOneLineReadoutInfo, which
				// inserts '-'.
				string s = Address.GetShortFormat(8);
				if (Input != ScoutModuleInputID.NoInput)
					s += Input.ToString();
				return s;
			}
		}
	}

	/// <summary>
	/// Base for module events. It converts the byte kind and short type into the Event enums and
	/// records which module input raised the event; the shorter constructors use NoInput.
	/// </summary>
	public class EventScout : Event
	{
		public ScoutModuleInputID Input;
		#region Resources

		protected static string rsInvalidTamperingDetDate => Resources.EventScout_InvalidTamperingDetDate;
		protected static string rsExtremLeakOccur => Resources.EventScout_ExtremeLeakOccur;
		protected static string rsExtremLeakDisap => Resources.EventScout_ExtremeLeakDisap;
		protected static string rsResidualLeakOccur => Resources.EventScout_ResidualLeakOccur;
		protected static string rsResidualLeakDisap => Resources.EventScout_ResidualLeakDisap;
		protected static string rsBackFlow => Resources.EventScout_BackFlow;
		protected static string rsBackFlowByVolume => Resources.EventScout_BackFlowVolume;
		protected static string rsBackFlowByRate => Resources.EventScout_BackFlowRate;
		protected static string rsBackFlowDuration => Resources.EventScout_BackFlowDuration;
		protected static string rsReadFault => Resources.EventScout_ReadFault;
		protected static string rsNoMeterDetected => Resources.EventScout_NoMeterDetected;
		protected static string rsNoMeterAtAddress => Resources.EventScout_NoMeterAtAddress;
		protected static string rsInvalidPulseWeight => EventTypeResources.rsInvalidPulseWeight;
		#endregion

		public EventScout(byte aKind, short aType)
			: base((EventKind)aKind, (EventType)aType, DateTime.Now, null, null)
		{
			Input = ScoutModuleInputID.NoInput;
		}

		public EventScout(byte aKind, short aType, object aDetectionDate)
			: base((EventKind)aKind, (EventType)aType, aDetectionDate, null, null)
		{
			Input = ScoutModuleInputID.NoInput;
		}

		public EventScout(ScoutModuleInputID aInput, byte aKind, short aType, object aDetectionDate)
			: base((EventKind)aKind, (EventType)aType, aDetectionDate, null, null)
		{
			Input = aInput;
		}

		public EventScout(byte aKind, short aType, object aOccurence, object aDisappearance,
			string aDescription, object aParameters)
			: base((EventKind)aKind, (EventType)aType, aOccurence, aDisappearance, aDescription, aParameters)
		{
			Input = ScoutModuleInputID.NoInput;
		}
		public EventScout(ScoutModuleInputID aInput, byte aKind, short aType, object aOccurence,
			object aDisappearance, string aDescription, object aParameters)
			: base((EventKind)aKind, (EventType)aType, aOccurence, aDisappearance, aDescription, aParameters)
		{
			Input = aInput;
		}
		/// <summary>
		/// Turns the MinValue and MaxValue markers into null so the event stores no date.
		/// </summary>
		protected static object CheckDate(DateTime aValue)
		{
			if (aValue == DateTime.MaxValue || aValue == DateTime.MinValue)
				return null;
			return aValue;
		}
	}

	public class EventScoutLowBattery : EventScout
	{
		/// <summary>
		/// Reads the first parameter value and casts it to int, matching the aDurationCounter
		/// passed to the constructor.
		/// </summary>
		public int DurationCounter { get { return (int)GetParameterValue(0); } }

		/// <summary>
		/// Parameters are given as pairs of a parameter type code and its value.
		/// </summary>
		public EventScoutLowBattery(DateTime aDetectionDate, int aDurationCounter)
			: base((byte)EventKind.Warning, EventType.LowBattery, CheckDate(aDetectionDate), null, null,
				new object[] { (short)EventParamType.BatteryLifeDuration, aDurationCounter })
		{
		}
	}

	public class EventScoutTampering : EventScout
	{
		public EventScoutTampering(ScoutModuleInputID aInput, DateTime aDetectionDate)
			: base(aInput, (byte)EventKind.Alarm, EventType.Tampering, CheckDate(aDetectionDate))
		{
			// A MaxValue detection date turns the event into an invalid-date event stamped with
			// the current time. A MinValue date keeps the Tampering type with a null date.
			if (aDetectionDate == DateTime.MaxValue)
			{
				Type = EventType.InvalidTamperingDetectionDate;
				Occurence = DateTime.Now;
				Description = rsInvalidTamperingDetDate;
			}
		}
	}
	public class EventScoutReadFault : EventScout
	{
		public EventScoutReadFault(ScoutModuleInputID aInput, DateTime aDetectionDate)
			: base(aInput, (byte)EventKind.Alarm, EventType.ModuleToMeterCommError, CheckDate(aDetectionDate), null, rsReadFault, null)
		{
		}
	}

	public class EventScoutLeak : EventScout
	{
		public double? FlowRate { get { return (double?)GetParameterValue(0); } }

		/// <summary>
		/// The date goes into the occurrence slot when aOccurence is true, and into the
		/// disappearance slot otherwise.
		/// </summary>
		public EventScoutLeak(ScoutModuleInputID aInput, short aType, DateTime aDate, bool aOccurence, double aFlowRate)
			: base(aInput, (byte)EventKind.Alarm, aType, (aOccurence ? CheckDate(aDate) : null), (aOccurence ? null : CheckDate(aDate)), null, null)
		{
			// kind is 3 for an extreme leak occurring, 1 for another leak occurring, 2 for another
			// leak disappearing, and 0 otherwise, including any MinValue date.
			short kind = 0;
			if (aDate != DateTime.MinValue)
			{
				if (aType == EventType.ExtremeLeak)
				{
					if (aOccurence)
					{
						Description = aFlowRate.ToString() + ' ' + "m3/h";
						kind = 3;
					}
				}
				else
				{
					if (aOccurence)
					{
						Description = aFlowRate.ToString() + ' ' + "m3/h";
						kind = 1;
					}
					else
					{
						Description = aFlowRate.ToString() + ' ' + "m3/h";
						kind = 2;
					}
				}
			}
			// Parameter slot 5 is replaced by the pair {kind, aFlowRate}, which FlowRate reads
			// back as parameter 0.
			_Value[5] = new object[2] { kind, aFlowRate };
		}
	}

	public class EventScoutBackFlowByVolume : EventScout
	{
		public ushort? Volume { get { return (ushort?)GetParameterValue(0); } }

		public EventScoutBackFlowByVolume(ScoutModuleInputID aInput, DateTime aDetectionDate, DateTime aEndDetectionDate, double aVolume)
			: base(aInput, (byte)EventKind.Alarm, EventType.Backflow, CheckDate(aDetectionDate), CheckDate(aEndDetectionDate),
				rsBackFlowByVolume, new object[] { (short)EventParamType.MaxBackVolume, aVolume })
		{
		}
	}

	public class EventScoutBackFlowByRate : EventScout
	{
		/// <summary>
		/// Parameter indexes follow the order of the pairs passed to the constructor: detection
		/// duration, back-flow duration, flow rate.
		/// </summary>
		public ushort? DetectionDuration { get { return (ushort?)GetParameterValue(0); } }
		public ushort? BackFlowDuration { get { return (ushort?)GetParameterValue(1); } }
		public ushort? FlowRate { get { return (ushort?)GetParameterValue(2); } }

		public EventScoutBackFlowByRate(ScoutModuleInputID aInput, DateTime aEndDetectionDate, ushort aDetectionDuration,
			ushort aBackFlowDuration, double aFlowRate)
			: base(aInput, (byte)EventKind.Alarm, EventType.Backflow, CheckDate(aEndDetectionDate), null, rsBackFlowByRate,
				new object[] { (short)EventParamType.BackFlowDetection, aDetectionDuration,
					(short)EventParamType.BackFlowDuration, aBackFlowDuration,
					(short)EventParamType.MaxBackFlow, aFlowRate })
		{
		}
	}

	public class EventScoutNoMeterDetected : EventScout
	{
		public byte? MBusAddress { get { return (byte?)GetParameterValue(0); } }

		public EventScoutNoMeterDetected()
			: base((byte)EventKind.Error, EventType.NoMeterDetected, DateTime.Now, null, rsNoMeterDetected, null)
		{
		}

		/// <summary>
		/// The M-Bus address is given both in the description text and as the first parameter,
		/// which MBusAddress reads back.
		/// </summary>
		public EventScoutNoMeterDetected(byte aMBusAddress)
			: base((byte)EventKind.Error, EventType.NoMeterDetected, DateTime.Now, null,
				rsNoMeterAtAddress + ' ' + aMBusAddress.ToString(),
				new object[] { (short)EventParamType.UnoccupiedMBusAddr, aMBusAddress })
		{
		}
	}

	public class EventScoutInvalidPulseWeight : EventScout
	{
		public EventScoutInvalidPulseWeight() :
			base((byte)EventKind.Error, EventType.InvalidPulseWeight, DateTime.Now, null, rsInvalidPulseWeight, null)
		{ }
	}
}
