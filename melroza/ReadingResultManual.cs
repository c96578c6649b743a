/*
 * Keeps a manually entered reading: meter ID, fabrication number, meter type and one value with
 * its unit. doReadout does no I/O and always succeeds, so the data comes from the caller or from
 * decodeReadout. encodeReadout and decodeReadout convert these fields to and from binary file
 * elements, and the two text methods format them for display. The config string carries only the
 * meter type.
 */
using System;


namespace melroza
{
    internal class ReadingResultManual : ReadingResult
    {
        private const int colWidth = 20;

        /// <summary>
        /// (Meter Type) to display
        /// </summary>
        /// <remarks>10-character limit</remarks>
        public static string rsMeterType
        {
            get { return Resources.ReadingResultManual_MeterType; }
        }

        private static string rsMeterID
        {
            get { return Resources.ReadingResultManual_MeterID; }
        }

        private static string rsFabNo
        {
            get { return Resources.ReadingResultManual_FabNo; }
        }

        private static string rsValue
        {
            get { return Resources.ReadingResultManual_Value; }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultManual/GetConfigStr(short)()'/>
        public static string GetConfigStr(short type)
        {
            // The config string holds only the Type key, since a manual reading has no address or
            // baud rate.
            ConfigStr cs = new ConfigStr();

            cs["Type"] = type.ToString();

            return cs.ToString();
        }

        /// <see cref="ReadingResult.GetConfigStr()"/>
        public override string GetConfigStr()
        {
            return GetConfigStr(this.Type);
        }

        /// <see cref="ReadingResult.encodeReadout(BinFile)"/>
        /// <remarks>True is returned always.</remarks>
        protected override bool encodeReadout(BinFile bin)
        {
            string unit;
            short cou;

            // Only the second output is used: the counter number for this meter type, which
            // becomes the element ID of the value below.
            SelmeVia.MeterType.GetManufacturerAndCounter(Type, out unit, out cou);

            bin.Add(BinFileElementID.MeterID, MeterID);
            bin.Add(BinFileElementID.FabNo, FabNo);
            bin.Add(BinFileElementID.MeterType, Type);
            // When the value is null, a null element is written under the counter ID so that the
            // missing reading is kept.
            bin.Add((BinFileElementID)cou, ValueIsNull ? null : (object)Value);
            bin.Add(BinFileElementID.ValueUnit, ValueUnit);

            return true;
        }

        /// <see cref="ReadingResult.decodeReadout(BinFile)"/>
        protected override void decodeReadout(BinFile bin)
        {
            foreach (BinFileElement elm in bin.Values)
            {
                switch ((BinFileElementID)elm.ElementID)
                {
                    // These two elements are recognised and deliberately skipped.
                    case BinFileElementID.TempWarning:
                        break;
                    case BinFileElementID.ContinuousFlowAlarm:
                        break;

                    case BinFileElementID.MeterID:
                        MeterID = elm.AsString;
                        break;
                    case BinFileElementID.FabNo:
                        FabNo = elm.AsString;
                        break;
                    case BinFileElementID.MeterType:
                        Type = elm.AsShort;
                        break;

                    // The value is read only from these four element IDs. A null element sets NaN,
                    // mirroring the null written by encodeReadout.
                    case BinFileElementID.HeatEnergy:
                    case BinFileElementID.ColdEnergy:
                    case BinFileElementID.Volume:
                    case BinFileElementID.Volume_Raw:
                        if (elm.IsNull)
                        {
                            _Value = double.NaN;
                        }
                        else
                        {
                            _Value = elm.AsDouble;
                        }
                        break;
                    case BinFileElementID.ValueUnit:
                        ValueUnit = elm.AsString;
                        break;
                }
            }
        }

        /// <see cref="ReadingResult.doReadout()"/>
        protected override bool doReadout()
        {
            // A manual reading needs no device access, so it always succeeds.
            return true;
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultManual/GetFullReadoutInfo()'/>
        public override string GetFullReadoutInfo()
        {
            // Captions end in ":" without a space and are padded to the shared width. The value
            // line appears only when a value exists, followed by its unit.
            string s = "";
            string str = rsMeterID + ":";
            int nameColWidth = GetReadoutInfoColWidth();
            str = str.PadRight(nameColWidth);
            str += MeterID;
            s += str + "\r\n";

            str = rsFabNo + ":";
            str = str.PadRight(nameColWidth);
            str += FabNo;
            s += str + "\r\n";

            str = rsMeterType + ":";
            str = str.PadRight(nameColWidth);
            str += SelmeVia.MeterType.GetName(this.Type);
            s += str + "\r\n";

            if (ValueIsNull == false)
            {
                str = rsValue + ":";
                str = str.PadRight(nameColWidth);
                str = str + Value.ToString() + " " + ValueUnit;
                s += str + "\r\n";
            }

            return s;
        }

        /// <summary>
        /// All four captions are always measured, so the width is the longest caption plus 2. For
        /// example, if the longest caption is 10 characters, every value starts in column 13.
        /// </summary>
        internal int GetReadoutInfoColWidth()
        {
            int width = 0;
            UpdateColWidth(rsMeterID, ref width);
            UpdateColWidth(rsFabNo, ref width);
            UpdateColWidth(rsMeterType, ref width);
            UpdateColWidth(rsValue, ref width);
            return width + 2;
        }

        private void UpdateColWidth(string aCaption, ref int aWidth)
        {
            int w = aCaption.Length;
            if (w > aWidth)
                aWidth = w;
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultManual/GetOneLineReadoutInfo()'/>
        public override string GetOneLineReadoutInfo()
        {
            // The one-line form shows only the meter type name.
            return SelmeVia.MeterType.GetName(this.Type);
        }
    }
}
