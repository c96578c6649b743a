namespace melroza
{
	using System;
	using System.Text;
	using System.Resources;

	/// <summary>
	///  Codebook type for meter type groups.
	/// </summary>
	public struct MeterTypeGroup
	{
		/// <summary>
		///  @enum MeterTypeGroup.Others
		/// </summary>
		public const int Others					= 0;
		/// <summary>
		///  @enum MeterTypeGroup.FirmWare1
		/// </summary>
		public const int FirmWare1				= 1;
		/// <summary>
		///  @enum MeterTypeGroup.FirmWare2
		/// </summary>
		public const int FirmWare2				= 2;
		/// <summary>
		///  @enum MeterTypeGroup.HRIMei_ResidiaM_2008
		/// </summary>
		public const int HRIMei_ResidiaM_2008	= 3;
		/// <summary>
		///  @enum MeterTypeGroup.HRIMei_ResidiaM_2010
		/// </summary>
		public const int HRIMei_ResidiaM_2010	= 4;
		/// <summary>
		///  @enum MeterTypeGroup.COUNT
		/// </summary>
		public const int Count					= 5;

		// names ReadingManagerMBus uses: the first and the last group of the table, and no meter
		public const int NotAMeter				= Others;
		public const int EnergySaphirLight		= FirmWare1;
		public const int WaterBasedOnOMS		= HRIMei_ResidiaM_2010;

		/// <summary>
		///  @enumstr MeterTypeGroup.coOthers
		/// </summary>
		public const string coOthers						= "Others";
		/// <summary>
		///  @enumstr MeterTypeGroup.coFirmWare1
		/// </summary>
		public const string coFirmWare1						= "FirmWare1";
		/// <summary>
		///  @enumstr MeterTypeGroup.coFirmWare2
		/// </summary>
		public const string coFirmWare2						= "FirmWare2";
		/// <summary>
		///  @enumstr MeterTypeGroup.coHRIMei_ResidiaM_2008
		/// </summary>
		public const string coHRIMei_ResidiaM_2008			= "HRIMei_ResidiaM_2008";
		/// <summary>
		///  @enumstr MeterTypeGroup.coHRIMei_ResidiaM_2010
		/// </summary>
		public const string coHRIMei_ResidiaM_2010			= "HRIMei_ResidiaM_2010";

		private int _Value;

		static ResourceManager rm	= new SelmeVia.ResourceManagerEx("melroza.Codebooks.MeterTypeGroup");

		/// <summary>
		///  @rm MeterTypeGroup.MeterTypeGroupOthers
		/// </summary> 
		public static string rsOthers
		{
			get { return rm.GetString("MeterTypeGroupOthers"); }
		}
		/// <summary>
		///  @rm MeterTypeGroup.MeterTypeGroupFirmWare1
		/// </summary> 
		public static string rsFirmWare1
		{
			get { return rm.GetString("MeterTypeGroupFirmWare1"); }
		}
		/// <summary>
		///  @rm MeterTypeGroup.MeterTypeGroupFirmWare2
		/// </summary> 
		public static string rsFirmWare2
		{
			get { return rm.GetString("MeterTypeGroupFirmWare2"); }
		}
		/// <summary>
		///  @rm MeterTypeGroup.MeterTypeGroupHRIMei_ResidiaM_2008
		/// </summary> 
		public static string rsHRIMei_ResidiaM_2008
		{
			get { return rm.GetString("MeterTypeGroupHRIMei_ResidiaM_2008"); }
		}
		/// <summary>
		///  @rm MeterTypeGroup.MeterTypeGroupHRIMei_ResidiaM_2010
		/// </summary> 
		public static string rsHRIMei_ResidiaM_2010
		{
			get { return rm.GetString("MeterTypeGroupHRIMei_ResidiaM_2010"); }
		}

		/// <summary>
		///  @property MeterTypeGroup.Description
		///  @prop Description of this MeterTypeGroup
		/// </summary> 
		public string Description
		{
			get
			{
				switch(_Value)
				{
					case FirmWare1			: return rsFirmWare1;
					case FirmWare2			: return rsFirmWare2;
					case HRIMei_ResidiaM_2008	: return rsHRIMei_ResidiaM_2008;
					case HRIMei_ResidiaM_2010	: return rsHRIMei_ResidiaM_2010;
					default: return rsOthers;
				}
			}
		}
		/// <summary>
		///  @method MeterTypeGroup.ToString
		///  @return Returns the string representation of this MeterTypeGroup.
		/// </summary> 
		public override string ToString()
		{
			switch(_Value)
			{
				case FirmWare1			: return coFirmWare1;
				case FirmWare2			: return coFirmWare2;
				case HRIMei_ResidiaM_2008	: return coHRIMei_ResidiaM_2008;
				case HRIMei_ResidiaM_2010	: return coHRIMei_ResidiaM_2010;
				default: return coOthers;
			}
		}
		/// <summary>
		///  @method MeterTypeGroup.Parse
		///  @arg {string} aValue String representation of MeterTypeGroup.
		///  @return Returns value of given represenation.
		/// </summary> 
		public static MeterTypeGroup Parse(string aValue)
		{
			switch(aValue)
			{
				case coFirmWare1			: return FirmWare1;
				case coFirmWare2			: return FirmWare2;
				case coHRIMei_ResidiaM_2008	: return HRIMei_ResidiaM_2008;
				case coHRIMei_ResidiaM_2010	: return HRIMei_ResidiaM_2010;
				default: return Others;
			}
		}

		/// <summary>
		///  @method MeterTypeGroup.FromMeterType
		///  @arg {short} aMeterType meter type as it is constants used for CommandMessage "MeterType"
		///  @return Returns value of meter type group based on given meter type value.
		/// </summary> 
		public static MeterTypeGroup FromMeterType(short aMeterType)
		{
			switch(aMeterType)
			{
				case 4	:
				case 5	:
				case 13	:
				case 14	:
				{ return FirmWare1; }
				case 29	:
				case 30	:
				case 31	: 
				case 32	:
				case 33	:
				case 46	:
				case 47	:
				{ return FirmWare2; }
				case 18	:
				case 23	: 
				{ return HRIMei_ResidiaM_2008; }
				case 19	:
				case 24	: 
				{ return HRIMei_ResidiaM_2010; }
				default:
					return Others;
			}
		}

		/// <summary>
		///  @method MeterTypeGroup.GetList
		///  @rет Возвращает массив с перечислением возможных MeterTypeGroup
		/// </summary>
		public static MeterTypeGroup[] GetList()
		{
			return new MeterTypeGroup[] {Others
												, FirmWare1
												, FirmWare2
												, HRIMei_ResidiaM_2008
												, HRIMei_ResidiaM_2010};
		}

		/// <summary>
		///  @class MeterTypeGroup
		///  @operator 	MeterTypeGroup = {int} - Implicit cast from integer
		///  @arg {int} aValue integer value of MeterTypeGroup.
		/// </summary> 
		public static implicit operator MeterTypeGroup(int aValue)
		{
			return new MeterTypeGroup(aValue);
		}

		/// <summary>
		///  @class MeterTypeGroup
		///  @operator 	{int} = MeterTypeGroup - Implicit cast to integer
		///  @arg {MeterTypeGroup} aValue MeterTypeGroup.
		/// </summary> 
		public static implicit operator int(MeterTypeGroup aValue)
		{
			return aValue._Value;
		}

		private MeterTypeGroup(int aValue)
		{
			_Value = aValue;
		}
	}
}
