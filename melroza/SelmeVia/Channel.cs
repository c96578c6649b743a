/*
 * Maps the numeric channel ids 0 to 7 to localized long and short display names, and parses a name
 * back to its id. Every name comes from one ResourceManager built for the SelmeVia.Channel
 * resources. Each property access runs a fresh lookup, so the text follows the UI culture current
 * at that moment. GetName and GetShortName switch on the id. Parse scans the ids through both of
 * them, and List holds the same ids in numeric order for callers that enumerate channels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;

namespace SelmeVia
{
    // hardware information
    public class Channel
    {
        #region constants

        /// <summary>
        /// Ids run from 0 to 7 without gaps, and Count is one past the last. Count bounds the loops
        /// in Parse, so a new channel needs an id below a raised Count, a case in both name
        /// switches and an entry in List.
        /// </summary>
        public const short Manual = 0;
        public const short MBus = 1;
        public const short Scout = 2;
        public const short Flag = 3;
        public const short Alreno = 4;
        public const short Ramar = 5;
        public const short ItronRF = 6;
        public const short AlrenoRF = 7;
        public const short Count = 8;
        /// <summary>
        /// unKnown is not a separate id, because it shares the value 0 with Manual.
        /// GetName(unKnown) therefore returns the Manual name.
        /// </summary>
        public const short unKnown = 0; // the channel of hand-entered readings: Manual

        public static string rsManual
        {
            get
            {
                return rm.GetString("Manual");
            }
        }
        public static string rsMBus
        {
            get
            {
                return rm.GetString("MBus");
            }
        }
        public static string rsScout
        {
            get
            {
                return rm.GetString("Scout");
            }
        }
        public static string rsFlag
        {
            get
            {
                return rm.GetString("Flag");
            }
        }
        public static string rsAlreno
        {
            get
            {
                return rm.GetString("Alreno");
            }
        }
        public static string rsRamar
        {
            get
            {
                return rm.GetString("RAMAR");
            }
        }
        public static string rsItronRF
        {
            get
            {
                return rm.GetString("ItronRF");
            }
        }
        public static string rsAlrenoRF
        {
            get
            {
                return rm.GetString("AlrenoRF");
            }
        }
        public static string rsShortManual
        {
            get
            {
                return rm.GetString("ShortManual");
            }
        }
        public static string rsShortMBus
        {
            get
            {
                return rm.GetString("ShortMBus");
            }
        }
        public static string rsShortScout
        {
            get
            {
                return rm.GetString("ShortScout");
            }
        }
        public static string rsShortFlag
        {
            get
            {
                return rm.GetString("ShortFlag");
            }
        }
        public static string rsShortAlreno
        {
            get
            {
                return rm.GetString("ShortAlreno");
            }
        }
        public static string rsShortRamar
        {
            get
            {
                return rm.GetString("ShortRAMAR");
            }
        }
        public static string rsShortItronRF
        {
            get
            {
                return rm.GetString("ShortItronRF");
            }
        }
        public static string rsShortAlrenoRF
        {
            get
            {
                return rm.GetString("ShortAlrenoRF");
            }
        }
        /// <summary>
        /// Both lookup methods return this text for any id outside 0 to 7, such as -1 or 8.
        /// </summary>
        public static string rsUnknown
        {
            get
            {
                return rm.GetString("Unknown");
            }
        }

        #endregion
        #region References

        /// <summary>
        /// A static field, set when the class is first used and shared by every rs property. The
        /// properties read it on each call instead of caching strings.
        /// </summary>
        static ResourceManager rm = new ResourceManagerEx("SelmeVia.Channel");

        #endregion
        #region Interface

        /// <summary>
        /// Returns the long localized name of a channel id, or the Unknown text when no case
        /// matches.
        /// </summary>
        public static string GetName(short id)
        {
            switch (id)
            {
                case Manual:
                    return rsManual;
                case MBus:
                    return rsMBus;
                case Scout:
                    return rsScout;
                case Flag:
                    return rsFlag;
                case Alreno:
                    return rsAlreno;
                case Ramar:
                    return rsRamar;
                case ItronRF:
                    return rsItronRF;
                case AlrenoRF:
                    return rsAlrenoRF;
                default:
                    return rsUnknown;
            }
        }

        /// <summary>
        /// Same mapping as GetName but to the short names. An unmatched id gets the same Unknown
        /// text as GetName, since there is no short form for it.
        /// </summary>
        public static string GetShortName(short id)
        {
            switch (id)
            {
                case Manual:
                    return rsShortManual;
                case MBus:
                    return rsShortMBus;
                case Scout:
                    return rsShortScout;
                case Flag:
                    return rsShortFlag;
                case Alreno:
                    return rsShortAlreno;
                case Ramar:
                    return rsShortRamar;
                case ItronRF:
                    return rsShortItronRF;
                case AlrenoRF:
                    return rsShortAlrenoRF;
                default:
                    return rsUnknown;
            }
        }

        /// <summary>
        /// Compares case-insensitively, first against every short name and then against every long
        /// name, and returns the first id that matches. Short names take priority: if one channel's
        /// long name equals another's short name, the short-name owner wins. The Unknown text never
        /// matches, because ids 0 to 7 all have their own case. One call can make up to sixteen
        /// resource lookups.
        /// </summary>
        public static short Parse(string aName)
        {
            for (short Id = 0; Id < Count; Id++)
                if (String.Compare(aName, GetShortName(Id), true) == 0)
                    return Id;
            for (short Id = 0; Id < Count; Id++)
                if (String.Compare(aName, GetName(Id), true) == 0)
                    return Id;
            // -1 is not a channel id, so callers must test for it. Passing it on to GetName would
            // give the Unknown text.
            return -1;
        }

        #endregion
        #region Containers

        /// <summary>
        /// Holds the same eight ids as the constants, in numeric order, with unKnown not repeated.
        /// </summary>
        public static short[] List = new short[] { Manual, MBus, Scout, Flag, Alreno, Ramar, ItronRF, AlrenoRF };

        #endregion

    }
}
