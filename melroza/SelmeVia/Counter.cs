/*
 * Gives each measured quantity or data kind a short numeric id and turns an id into its display
 * name from the "SelmeVia.Counter" resources. GetName maps the id through a switch to one of the
 * rs properties, and each of those asks the static resource manager for a text by key at the
 * moment it is read. Counter itself holds only one short, and implicit conversions let a Counter
 * and a short stand in for each other, so ids can be written as plain constants and still be
 * passed where a Counter is expected.
 */
using System;
using System.Resources;

namespace SelmeVia
{
	/// <summary>
	/// Each instance holds one id. Since the constructor is protected, code outside the class and
	/// its subclasses gets a Counter by assigning a short, for example Counter c = Counter.Energy;
	/// which holds 7.
	/// </summary>
	public class Counter
	{
		/// <summary>
		/// The ids run from 0 to 47 with no gaps. Each one has its own case in GetName and its own
		/// rs property, so a new id needs both, plus a resource text.
		/// </summary>
		public const short Unknown = 0;
		public const short FloatValue = 1;
		public const short String = 2;
		public const short DateAndTime = 3;
		public const short Date = 4;
		public const short Time = 5;
		public const short Duration = 6;
		public const short Energy = 7;
		public const short EnergyElectricity = 8;
		public const short Power = 9;
		public const short PowerElectricity = 10;
		public const short Volume = 11;
		public const short VolumeFlow = 12;
		public const short Temperature = 13;
		public const short TemperatureDifference = 14;
		public const short Mass = 15;
		public const short MassFlow = 16;
		public const short Pressure = 17;
		public const short IntegerValue = 18;
		public const short Voltage = 19;
		public const short Current = 20;
		public const short VolumeGas = 21;
		public const short VolumeBack = 22;
		public const short VolFlowMin = 23;
		public const short VolFlowMax = 24;
		public const short PowerMin = 25;
		public const short PowerMax = 26;
		public const short TmprFlow = 27;
		public const short TmprReturn = 28;
		public const short MeterID = 29;
		public const short FabNo = 30;
		public const short DeviceType = 31;
		public const short Unit = 32;
		public const short TmprFlowMin = 33;
		public const short TmprFlowMax = 34;
		public const short TmprRetrMin = 35;
		public const short TmprRetrMax = 36;
		public const short EnergyTar1 = 37;
		public const short EnergyTar2 = 38;
		public const short EnergyTar3 = 39;
		public const short VolumeTar1 = 40;
		public const short VolumeTar2 = 41;
		public const short VolumeTar3 = 42;
		public const short EnergyCooling = 43;
		public const short EnergyElectricityTar1 = 44;
		public const short EnergyElectricityTar2 = 45;
		public const short EnergyElectricityTar3 = 46;
		public const short Index = 47;
		/// <summary>
		/// Both aliases equal VolumeBack (22), so GetName gives them the VolumeBack name. They
		/// cannot get case labels of their own in GetName, because C# rejects a second case with
		/// the value 22.
		/// </summary>
		public const short BackwardFlowingVolume = VolumeBack;
		public const short BackflowVolume = VolumeBack;

		// counter ids by quantity symbol (unit sets)
		public enum Enum
		{
			/// <summary>
			/// The members in the first three rows reuse the counter ids, so Energy_e is 7 and
			/// Current_I is 20.
			/// </summary>
			Energy_e = Energy, Energy_E = EnergyElectricity, Power_P = Power, Power_P_1 = PowerElectricity,
			Volume_v = Volume, Flow_q = VolumeFlow, Temperature_t = Temperature, Temperature_T = TemperatureDifference,
			Weight_m = Mass, Flow_qmperH = MassFlow, Pressure_p = Pressure, Voltage_U = Voltage, Current_I = Current,
			/// <summary>
			/// From Volume_vb on, the values count up by one from 100, so Volume_vs is 101 and the
			/// last member, Energy_ewsn, is 121. None of them matches a case in GetName; cast to
			/// short, such a value falls to the default there and yields the Unknown text.
			/// </summary>
			Volume_vb = 100, Volume_vs, Flow_qs, Flow_qb, Power_Pb, Power_Ps, Temperature_tb, Temperature_ts,
			Temperature_tT, Temperature_tK, Temperature_tR, Temperature_tz, Energy_eb, Energy_es, Energy_ews,
			DigVolume_vb, DigVolume_vs, DigVolume_ws, Energy_angf, Energy_tnb, Energy_tns, Energy_ewsn
		}

		/// <summary>
		/// Each property looks up its text on every read and keeps no copy, so the result follows
		/// the culture of the current thread at the time of the call.
		/// </summary>
		public static string rsUnknown { get { return rm.GetString("Unknown"); } }
		public static string rsFloatValue { get { return rm.GetString("FloatValue"); } }
		public static string rsString { get { return rm.GetString("String"); } }
		public static string rsDateAndTime { get { return rm.GetString("DateAndTime"); } }
		public static string rsDate { get { return rm.GetString("Date"); } }
		public static string rsTime { get { return rm.GetString("Time"); } }
		public static string rsDuration { get { return rm.GetString("Duration"); } }
		public static string rsEnergy { get { return rm.GetString("Energy"); } }
		public static string rsEnergyElectricity { get { return rm.GetString("EnergyElectricity"); } }
		public static string rsPower { get { return rm.GetString("Power"); } }
		public static string rsPowerElectricity { get { return rm.GetString("PowerElectricity"); } }
		public static string rsVolume { get { return rm.GetString("Volume"); } }
		public static string rsVolumeFlow { get { return rm.GetString("VolumeFlow"); } }
		public static string rsTemperature { get { return rm.GetString("Temperature"); } }
		public static string rsTemperatureDifference { get { return rm.GetString("TemperatureDifference"); } }
		public static string rsMass { get { return rm.GetString("Mass"); } }
		public static string rsMassFlow { get { return rm.GetString("MassFlow"); } }
		public static string rsPressure { get { return rm.GetString("Pressure"); } }
		public static string rsIntegerValue { get { return rm.GetString("IntegerValue"); } }
		public static string rsVoltage { get { return rm.GetString("Voltage"); } }
		public static string rsCurrent { get { return rm.GetString("Current"); } }
		public static string rsVolumeGas { get { return rm.GetString("VolumeGas"); } }
		public static string rsVolumeBack { get { return rm.GetString("VolumeBack"); } }
		public static string rsVolFlowMin { get { return rm.GetString("VolFlowMin"); } }
		public static string rsVolFlowMax { get { return rm.GetString("VolFlowMax"); } }
		public static string rsPowerMin { get { return rm.GetString("PowerMin"); } }
		public static string rsPowerMax { get { return rm.GetString("PowerMax"); } }
		public static string rsTmprFlow { get { return rm.GetString("TmprFlow"); } }
		public static string rsTmprReturn { get { return rm.GetString("TmprReturn"); } }
		public static string rsMeterID { get { return rm.GetString("MeterID"); } }
		public static string rsFabNo { get { return rm.GetString("FabNo"); } }
		public static string rsDeviceType { get { return rm.GetString("DeviceType"); } }
		public static string rsUnit { get { return rm.GetString("Unit"); } }
		/// <summary>
		/// From here on, several resource keys differ from the property names, for example
		/// rsTmprFlowMin reads "FlowTemperatureMin". Renaming a property does not change its key.
		/// </summary>
		public static string rsTmprFlowMin { get { return rm.GetString("FlowTemperatureMin"); } }
		public static string rsTmprFlowMax { get { return rm.GetString("FlowTemperatureMax"); } }
		public static string rsTmprRetrMin { get { return rm.GetString("ReturnTemperatureMin"); } }
		public static string rsTmprRetrMax { get { return rm.GetString("ReturnTemperatureMax"); } }
		public static string rsEnergyTar1 { get { return rm.GetString("EnergyHeatTariff1"); } }
		public static string rsEnergyTar2 { get { return rm.GetString("EnergyHeatTariff2"); } }
		public static string rsEnergyTar3 { get { return rm.GetString("EnergyHeatTariff3"); } }
		public static string rsVolumeTar1 { get { return rm.GetString("VolumeWaterTariff1"); } }
		public static string rsVolumeTar2 { get { return rm.GetString("VolumeWaterTariff2"); } }
		public static string rsVolumeTar3 { get { return rm.GetString("VolumeWaterTariff3"); } }
		public static string rsEnergyCooling { get { return rm.GetString("EnergyCooling"); } }
		public static string rsEnergyElectricityTar1 { get { return rm.GetString("EnergyElectricityTar1"); } }
		public static string rsEnergyElectricityTar2 { get { return rm.GetString("EnergyElectricityTar2"); } }
		/// <summary>
		/// rsIndex sits between the tariff 2 and tariff 3 properties. Their order has no effect,
		/// since each is reached only by name.
		/// </summary>
		public static string rsIndex { get { return rm.GetString("Index"); } }
		public static string rsEnergyElectricityTar3 { get { return rm.GetString("EnergyElectricityTar3"); } }

		/// <summary>
		/// Returns the localized name for a counter id. A Counter can be passed too, because it
		/// converts to short implicitly.
		/// </summary>
		public static string GetName(short id)
		{
			// Each case returns at once, so control never falls through. Several aliases share one
			// value, so each value has exactly one case.
			switch (id)
			{
				case Unknown: return Counter.rsUnknown;
				case FloatValue: return Counter.rsFloatValue;
				case String: return Counter.rsString;
				case DateAndTime: return Counter.rsDateAndTime;
				case Date: return Counter.rsDate;
				case Time: return Counter.rsTime;
				case Duration: return Counter.rsDuration;
				case Energy: return Counter.rsEnergy;
				case EnergyElectricity: return Counter.rsEnergyElectricity;
				case Power: return Counter.rsPower;
				case PowerElectricity: return Counter.rsPowerElectricity;
				case Volume: return Counter.rsVolume;
				case VolumeFlow: return Counter.rsVolumeFlow;
				case Temperature: return Counter.rsTemperature;
				case TemperatureDifference: return Counter.rsTemperatureDifference;
				case Mass: return Counter.rsMass;
				case MassFlow: return Counter.rsMassFlow;
				case Pressure: return Counter.rsPressure;
				case IntegerValue: return Counter.rsIntegerValue;
				case Voltage: return Counter.rsVoltage;
				case Current: return Counter.rsCurrent;
				case VolumeGas: return Counter.rsVolumeGas;
				case VolumeBack: return Counter.rsVolumeBack;
				case VolFlowMin: return Counter.rsVolFlowMin;
				case VolFlowMax: return Counter.rsVolFlowMax;
				case PowerMin: return Counter.rsPowerMin;
				case PowerMax: return Counter.rsPowerMax;
				case TmprFlow: return Counter.rsTmprFlow;
				case TmprReturn: return Counter.rsTmprReturn;
				case MeterID: return Counter.rsMeterID;
				case FabNo: return Counter.rsFabNo;
				case DeviceType: return Counter.rsDeviceType;
				case Unit: return Counter.rsUnit;
				case TmprFlowMin: return Counter.rsTmprFlowMin;
				case TmprFlowMax: return Counter.rsTmprFlowMax;
				case TmprRetrMin: return Counter.rsTmprRetrMin;
				case TmprRetrMax: return Counter.rsTmprRetrMax;
				case EnergyTar1: return Counter.rsEnergyTar1;
				case EnergyTar2: return Counter.rsEnergyTar2;
				case EnergyTar3: return Counter.rsEnergyTar3;
				case VolumeTar1: return Counter.rsVolumeTar1;
				case VolumeTar2: return Counter.rsVolumeTar2;
				case VolumeTar3: return Counter.rsVolumeTar3;
				case EnergyCooling: return Counter.rsEnergyCooling;
				case EnergyElectricityTar1: return Counter.rsEnergyElectricityTar1;
				case EnergyElectricityTar2: return Counter.rsEnergyElectricityTar2;
				case EnergyElectricityTar3: return Counter.rsEnergyElectricityTar3;
				case Index: return Counter.rsIndex;
				// Negative ids, ids above 47, and the enum values from 100 up all end here. They
				// get the same text as id 0, so a caller cannot tell an unknown id from Unknown by
				// its name.
				default: return Counter.rsUnknown;
			}
		}

		/// <summary>
		/// Stores the id as given, with no range check. A value such as 500 is kept and only shows
		/// up later as the Unknown name.
		/// </summary>
		protected Counter(short aValue)
		{
			_Value = aValue;
		}

		/// <summary>
		/// Reads the stored id, so (short)(Counter)13 gives 13 back. A null Counter throws
		/// NullReferenceException here, because the field is read from a null reference.
		/// </summary>
		public static implicit operator Int16(Counter aValue)
		{
			return aValue._Value;
		}

		/// <summary>
		/// Builds a new instance on every conversion, so two Counters made from the same short are
		/// separate objects. Compare them after converting both to short.
		/// </summary>
		public static implicit operator Counter(Int16 aValue)
		{
			return new Counter(aValue);
		}

		/// <summary>
		/// Protected so that subclasses can read or set the id. Nothing in this class changes it
		/// after construction.
		/// </summary>
		protected short _Value;
		/// <summary>
		/// Created once, when the type is first used, and shared by every rs property. The base
		/// name must match the embedded resource, or each lookup fails.
		/// </summary>
		private static ResourceManager rm = new ResourceManagerEx("SelmeVia.Counter");
	}
}
