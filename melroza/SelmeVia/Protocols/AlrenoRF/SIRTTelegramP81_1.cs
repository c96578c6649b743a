/*
 * Wraps two single-byte values as structs that convert implicitly to and from Byte and render them
 * as readable text. SIRTP81_1 reads the bits of its byte in a fixed priority and joins localized
 * strings, fetched by key from a shared resource base name, with ", ". SIRTP81_2 renders every
 * value as one reserved text.
 */
using System;
using System.Text;

namespace SelmeVia.Protocols.AlrenoRF
{
    public struct SIRTP81_1
    {
        /// <summary>
        /// Each rs property below fetches its text from rm by key on every read rather than caching
        /// it.
        /// </summary>
        static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

        public const Byte None = 0x00;

        /// <summary>
        /// DeletePamTimeout shares zero with None: it is the delete mode ToString reports when none
        /// of the bits 0x08, 0x10 or 0x20 is set.
        /// </summary>
        public const Byte DeletePamTimeout = 0x00;

        /// <summary>
        /// ToString tests the wake-up bits with mask 5. 0x04 alone means module 1, 0x04 plus 0x01
        /// means module 2, and 0x01 alone yields no wake-up text.
        /// </summary>
        public const Byte WakeUpByModule1 = 0x04;

        /// <summary>
        /// This value overlaps WakeUpByModule1, so a plain AND with it cannot separate the two
        /// modules; the masked compare in ToString does.
        /// </summary>
        public const Byte WakeUpByModule2 = 0x05;

        public const Byte DeletePamNever = 0x08;

        public const Byte DeletePamSemi = 0x10;

        public const Byte DeletePamTx = 0x20;

        public const Byte ClearPamAddress = 0x40;

        public const Byte ClearPamAll = 0x80;

        // request handling names of the callers, on the bits above
        public const Byte P81_1_TransparentRaw = ClearPamAll;
        public const Byte P81_1_TransparentRawBUP = ClearPamAddress;
        /// <summary>
        /// Aliases share bit values: P81_1_SemiActive, AnswerdataEncrypted_FormatB and BUPorSEMI
        /// are all 0x10, so a byte cannot tell them apart and ToString reports them identically.
        /// </summary>
        public const Byte P81_1_SemiActive = DeletePamSemi;
        public const Byte P81_1_SemiPassive = DeletePamTx;
        public const Byte P81_1_SemiListen = DeletePamNever;
        public const Byte P81_1_SemiListenRawBUP = WakeUpByModule1;
        public const Byte AnswerdataEncrypted_FormatB = DeletePamSemi;
        public const Byte AnswerMaximumRetransmissionTime = WakeUpByModule1;
        public const Byte BUPorSEMI = DeletePamSemi;
        /// <summary>
        /// Combines 0x10 and 0x04 into 0x14.
        /// </summary>
        public const Byte BURorBUPorSEMI = DeletePamSemi | WakeUpByModule1;
        public const Byte BUPorBURorSEMIorPAMandSkipping = DeletePamTx;

        public static String rsWritePamEntry { get { return rm.GetString("WritePamEntry"); } }
        public static String rsWakeUpModule1 { get { return rm.GetString("WakeUpByModule1"); } }
        public static String rsWakeUpModule2 { get { return rm.GetString("WakeUpByModule2"); } }
        public static String rsNoDeletePam { get { return rm.GetString("DeletePamNever"); } }
        // default
        public static String rsDeletePamTimeout { get { return rm.GetString("DeletePamTimeout"); } }
        public static String rsDeletePamSemi { get { return rm.GetString("DeletePamSemi"); } }
        public static String rsDeletePamTx { get { return rm.GetString("DeletePamTx"); } }
        public static String rsClearPamAddress { get { return rm.GetString("ClearPamAddress"); } }
        public static String rsClearPamAll { get { return rm.GetString("ClearPamAll"); } }

        Byte _Value;

        SIRTP81_1(Byte aValue)
        {
            _Value = aValue;
        }

        public static implicit operator Byte(SIRTP81_1 aValue)
        {
            return aValue._Value;
        }

        public static implicit operator SIRTP81_1(Byte aValue)
        {
            return new SIRTP81_1(aValue);
        }

        public override String ToString()
        {
            String aValue = "";

            // The clear bits take precedence: 0x80 or 0x40 returns a single text and the other
            // bits are ignored. 0x80 wins when both are set.
            if ((_Value & ClearPamAll) != 0)
            {
                aValue = rsClearPamAll;
            }
            else if ((_Value & ClearPamAddress) != 0)
            {
                aValue = rsClearPamAddress;
            }
            else
            {
                if ((_Value & 5/*WakeUpByModule2*/) == WakeUpByModule2)
                {
                    aValue = rsWakeUpModule2 + ", ";
                }
                else if ((_Value & 5/*WakeUpByModule2*/) == WakeUpByModule1)
                {
                    aValue = rsWakeUpModule1 + ", ";
                }

                aValue += rsWritePamEntry + ", ";

                // Only one delete text appears, chosen by priority: Tx over Semi over Never,
                // falling back to timeout.
                if ((_Value & DeletePamTx) != 0)
                {
                    aValue += rsDeletePamTx + ", ";
                }
                else if ((_Value & DeletePamSemi) != 0)
                {
                    aValue += rsDeletePamSemi + ", ";
                }
                else if ((_Value & DeletePamNever) != 0)
                {
                    aValue += rsNoDeletePam + ", ";
                }
                else
                {
                    aValue += rsDeletePamTimeout + ", ";
                }
                // Every appended part ends with ", " and at least two parts were added, so cutting
                // two characters drops only the final separator. For example, 0x14 masks to 4 for
                // module 1 and has 0x10 set, giving module 1 wake-up, write entry and semi delete.
                aValue = aValue.Substring(0, aValue.Length - 2);
            }
            return aValue;
        }

        /// <summary>
        /// Builds a temporary struct so a raw byte can be formatted without an explicit conversion.
        /// </summary>
        public static String ToString(Byte aValue)
        {
            return new SIRTP81_1(aValue).ToString();
        }
    }

    public struct SIRTP81_2
    {
        static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

        public const Byte None = 0x00;

        public const Byte P81_2_nPA = None;

        Byte _Value;

        public static String rsReserved { get { return rm.GetString("Reserved"); } }

        SIRTP81_2(Byte aValue)
        {
            _Value = aValue;
        }

        public static implicit operator Byte(SIRTP81_2 aValue)
        {
            return aValue._Value;
        }

        public static implicit operator SIRTP81_2(Byte aValue)
        {
            return new SIRTP81_2(aValue);
        }

        public override String ToString()
        {
            // Every value, None included, yields the same reserved text.
            return rsReserved;
        }

        public static String ToString(Byte aValue)
        {
            return rsReserved;
        }
    }
}
