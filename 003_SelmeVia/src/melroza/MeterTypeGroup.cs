/*
 * Wraps an int code in a struct that acts like an enum of five meter type groups. Implicit
 * conversions to and from int let the constants serve directly as values, so any int can be
 * stored, even one outside 0 to 4. ToString and Parse convert a value to and from the co name
 * strings. Description returns a text fetched through the shared resource manager. FromMeterType
 * sorts raw meter type codes into a group, and every switch falls back to Others for an unmatched
 * value.
 */
using SelmeVia;

namespace melroza
{
    public struct MeterTypeGroup
    {
        /// <summary>
        /// Raw group code; a default-initialized struct holds 0, which is Others.
        /// </summary>
        private int _Value;

        public const int Others = 0;
        public const int FirmWare1 = 1;
        public const int FirmWare2 = 2;
        public const int HRIMei_ResidiaM_2008 = 3;
        public const int HRIMei_ResidiaM_2010 = 4;

        /// <summary>
        /// Length of the array built by GetList; it must grow with each new constant, or that array
        /// will be too short.
        /// </summary>
        public const int Count = 5;

        /// <summary>
        /// Fixed names used by ToString and Parse, unlike the rs texts, which come from resources.
        /// </summary>
        public const string coOthers = "Others";
        public const string coFirmWare1 = "FirmWare1";
        public const string coFirmWare2 = "FirmWare2";
        public const string coHRIMei_ResidiaM_2008 = "HRIMei_ResidiaM_2008";
        public const string coHRIMei_ResidiaM_2010 = "HRIMei_ResidiaM_2010";

        /// <summary>
        /// Each resource key is "MeterTypeGroup" followed by the group name.
        /// </summary>
        public static string rsOthers { get { return rm.GetString("MeterTypeGroupOthers"); } }
        public static string rsFirmWare1 { get { return rm.GetString("MeterTypeGroupFirmWare1"); } }
        public static string rsFirmWare2 { get { return rm.GetString("MeterTypeGroupFirmWare2"); } }
        public static string rsHRIMei_ResidiaM_2008 { get { return rm.GetString("MeterTypeGroupHRIMei_ResidiaM_2008"); } }
        public static string rsHRIMei_ResidiaM_2010 { get { return rm.GetString("MeterTypeGroupHRIMei_ResidiaM_2010"); } }

        public string Description
        {
            get
            {
                // A code with no matching case, such as 7, is described as Others.
                switch (_Value)
                {
                    case MeterTypeGroup.FirmWare1:
                        return rsFirmWare1;
                    case MeterTypeGroup.FirmWare2:
                        return rsFirmWare2;
                    case MeterTypeGroup.HRIMei_ResidiaM_2008:
                        return rsHRIMei_ResidiaM_2008;
                    case MeterTypeGroup.HRIMei_ResidiaM_2010:
                        return rsHRIMei_ResidiaM_2010;
                    default:
                        return rsOthers;
                }
            }
        }

        private static System.Resources.ResourceManager rm
            = new ResourceManagerEx("melroza.Codebooks.MeterTypeGroup");

        public override string ToString()
        {
            // Unknown codes print as "Others", so ToString followed by Parse turns them into 0
            // instead of keeping the original value.
            switch (_Value)
            {
                case FirmWare1:
                    return MeterTypeGroup.coFirmWare1;
                case FirmWare2:
                    return MeterTypeGroup.coFirmWare2;
                case HRIMei_ResidiaM_2008:
                    return MeterTypeGroup.coHRIMei_ResidiaM_2008;
                case HRIMei_ResidiaM_2010:
                    return MeterTypeGroup.coHRIMei_ResidiaM_2010;
                default:
                    return MeterTypeGroup.coOthers;
            }
        }

        public static MeterTypeGroup Parse(string aValue)
        {
            // Matching is exact and case-sensitive; "firmware1", an empty string and null all
            // yield Others.
            switch (aValue)
            {
                case MeterTypeGroup.coFirmWare1:
                    return MeterTypeGroup.FirmWare1;
                case MeterTypeGroup.coFirmWare2:
                    return MeterTypeGroup.FirmWare2;
                case MeterTypeGroup.coHRIMei_ResidiaM_2008:
                    return MeterTypeGroup.HRIMei_ResidiaM_2008;
                case MeterTypeGroup.coHRIMei_ResidiaM_2010:
                    return MeterTypeGroup.HRIMei_ResidiaM_2010;
                default:
                    return MeterTypeGroup.Others;
            }
        }

        public static MeterTypeGroup FromMeterType(short aMeterType)
        {
            // For example, FromMeterType(30) gives FirmWare2 and FromMeterType(23) gives
            // HRIMei_ResidiaM_2008; any code not listed, including negatives, gives Others.
            switch (aMeterType)
            {
                case 4:
                case 5:
                case 13:
                case 14:
                    return MeterTypeGroup.FirmWare1;
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 46:
                case 47:
                    return MeterTypeGroup.FirmWare2;
                case 18:
                case 23:
                    return MeterTypeGroup.HRIMei_ResidiaM_2008;
                case 19:
                case 24:
                    return MeterTypeGroup.HRIMei_ResidiaM_2010;
                default:
                    return MeterTypeGroup.Others;
            }
        }

        public static MeterTypeGroup[] GetList()
        {
            // Index and code coincide, so result[i] is the group whose value is i; a new array is
            // built on each call.
            MeterTypeGroup[] result = new MeterTypeGroup[MeterTypeGroup.Count];
            result[0] = Others;
            result[1] = FirmWare1;
            result[2] = FirmWare2;
            result[3] = HRIMei_ResidiaM_2008;
            result[4] = HRIMei_ResidiaM_2010;
            return result;
        }

        /// <summary>
        /// There is no range check, which is how unnamed codes end up held in the struct.
        /// </summary>
        public static implicit operator MeterTypeGroup(int aValue)
        {
            return new MeterTypeGroup(aValue);
        }

        public static implicit operator int(MeterTypeGroup aValue)
        {
            return aValue._Value;
        }

        /// <summary>
        /// Private, so values are created only through the int conversion or the static members.
        /// </summary>
        private MeterTypeGroup(int aValue)
        {
            _Value = aValue;
        }
    }

}
