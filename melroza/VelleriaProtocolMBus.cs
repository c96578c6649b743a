/*
 * Reads M-Bus meters by a numeric meter-type code, building on MBusProtocol's telegram reading.
 * ReadMeter clears the outputs and sends a wake-up burst chosen by type. It then dispatches to a
 * per-type routine that sends setup commands through doSND_UD or doSND_NKE and collects counters
 * with the inherited reading, and afterwards optionally resets min/max values. GetMeterType works
 * the other way, deriving a type code from a data header's manufacturer, medium and version plus
 * the counters read. The routines change the communication object's Timeout, TimeoutScale and
 * ReplyDelay. Routines that read more than once restore the address from a saved copy before each
 * further read, because reading takes it by reference.
 */
using System;
using System.Collections;
using System.Resources;
using SelmeVia;
using SelmeVia.Protocols.MBus;

namespace melroza
{
    public class VelleriaProtocolMBus : MBusProtocol
    {
        static private ResourceManager rm = new SelmeVia.ResourceManagerEx("melroza.VelleriaProtocolMBus");

        private static string rsMeterInfo { get { return rm.GetString("MeterInfo"); } }
        private static string rsWakeup { get { return rm.GetString("WakeupSequence"); } }
        private static string rsBreak { get { return rm.GetString("BreakBetweenPackets"); } }
        private static string rsSelectMixedProtocol { get { return rm.GetString("SelectingMixedProtocol"); } }
        private static string rsSetMixedProtocol { get { return rm.GetString("SettingMixedProtocol"); } }
        private static string rsReadMonthly { get { return rm.GetString("ReadingMonthlyValues"); } }
        private static string rsInitMeter { get { return rm.GetString("InitializingMeter"); } }
        private static string rsAccu_VolvifSel { get { return rm.GetString("SelectVIF"); } }
        private static string rsAccu_Select { get { return rm.GetString("SelectCouters"); } }
        private static string rsAccu_ReadError { get { return rm.GetString("ReadError"); } }
        private static string rsResettingMinMax { get { return rm.GetString("ResettingMinMax"); } }

        /// <summary>
        /// Host-supplied hook that switches the serial parity. doWakeup calls it with "N" before
        /// the 0x55 bursts and with "E" afterwards; with no hook set, the parity is left as it is.
        /// </summary>
        public ChangeParityProc ChangeParityProc;

        private void changeParity(string parity)
        {
            if (ChangeParityProc != null) ChangeParityProc(parity);
        }

        /// <summary>
        /// Overrides the base hook to report the meter type name that GetMeterType derives from the
        /// header and counters, together with the bus address.
        /// </summary>
        protected override void displayHeaderInfo(byte address, DataHeader dataHeader, ArrayList counterList)
        {
            Com.ShowProgress(string.Format(rsMeterInfo, MeterType.GetName(GetMeterType(dataHeader, counterList)), address));
        }

        /// <summary>
        /// Gives the default wake-up for a meter type when the caller passes none. Types not listed
        /// get WakeupType.None, for which doWakeup sends nothing.
        /// </summary>
        private static WakeupType getWakeupByMeterType(short meterType)
        {
            switch (meterType)
            {
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 46:
                case 47:
                    return WakeupType.Firmware2;
                case 161:
                    return WakeupType.SensonicI;
                case 154:
                    return WakeupType.SensonicII;
                case 211:
                    return WakeupType.Calmex;
                default:
                    return WakeupType.None;
            }
        }

        /// <summary>
        /// Sends a fixed byte burst and waits, with TimeoutScale forced to 1. The previous
        /// TimeoutScale and ReplyDelay are restored in the outer finally even when the send throws,
        /// and parity goes back to "E" in the inner finally. Calmex waits a fixed 1000, while the
        /// others wait a default timeout computed for the burst length. WakeupType.None matches no
        /// case and only saves and restores the settings.
        /// </summary>
        private void doWakeup(WakeupType type)
        {
            int i;
            ByteBuffer cmd;
            double oldTimeoutScale = com.TimeoutScale;
            int oldReplyDelay = com.ReplyDelay;
            try
            {
                com.TimeoutScale = 1;
                switch (type)
                {
                    case WakeupType.Calmex:
                        cmd = (ByteBuffer)new byte[20];
                        for (i = 0; i < cmd.Count; i++)
                            cmd[i] = 0; // 20x 0x00
                        com.ReplyDelay = 0; com.WaitForTime(cmd, 1000);
                        break;
                    case WakeupType.SensonicI:
                    case WakeupType.SensonicII:
                        cmd = (ByteBuffer)new byte[17];
                        for (i = 0; i < cmd.Count; i++)
                            cmd[i] = 0x55; // 17x 0x55
                        changeParity("N");
                        try
                        {
                            com.ReplyDelay = 0; com.WaitForTime(cmd, com.GetDefaultTimeout(cmd.Count, 0));
                        }
                        finally
                        {
                            changeParity("E");
                        }
                        break;
                    case WakeupType.Firmware2:
                        cmd = (ByteBuffer)new byte[132];
                        for (i = 0; i < cmd.Count; i++)
                            cmd[i] = 0x55; // 132x 0x55
                        changeParity("N");
                        try
                        {
                            com.ReplyDelay = 100; com.WaitForTime(cmd, com.GetDefaultTimeout(cmd.Count, 0));
                        }
                        finally
                        {
                            changeParity("E");
                        }
                        break;
                }
            }
            finally
            {
                com.TimeoutScale = oldTimeoutScale;
                com.ReplyDelay = oldReplyDelay;
            }
        }

        /// <summary>
        /// Runs wake-up and an unlimited read twice, with a 6 s pause in between. The second read
        /// starts again from the saved address, because the first read may have changed it.
        /// </summary>
        private void readingCalmex(
            ref byte address,
            ref DataHeader dataHeader,
            ArrayList counterList,
            ByteBuffer rawData)
        {
            byte oldAddress = address;
            // wakeup ->
            Com.ShowProgress(rsWakeup); doWakeup(WakeupType.Calmex);
            checkTermination();
            // <- end wakeup

            bool lastTelegram;
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
            checkTermination();

            Com.ShowProgress(rsBreak); Com.Wait(6000); // wait 6 sec
            checkTermination();

            // wakeup
            Com.ShowProgress(rsWakeup); doWakeup(WakeupType.Calmex);
            checkTermination();
            address = oldAddress;
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
        }

        /// <summary>
        /// At 2400 baud, both 2400 and 300 are passed to the commands and reads; at any other rate
        /// only 300 is passed. Two setup commands precede the first read, and aMaxTelegramCount
        /// only shapes those setup commands and decides whether the monthly round runs. Both reads
        /// themselves are unlimited.
        /// </summary>
        private void readingCosmosHybEle(
            ref byte address,
            short baudRate,
            ref DataHeader dataHeader,
            ArrayList counterList,
            ByteBuffer rawData,
            int aMaxTelegramCount)
        {
            ByteBuffer cmd;
            bool lastTelegram;
            byte oldAddress = address;
            short[] baudRates;
            if (baudRate == 2400)
            {
                baudRates = new short[] { 2400, 300 };
            }
            else
            {
                baudRates = new short[] { 300 };
            }
            
            Com.ShowProgress(rsSelectMixedProtocol);
            // mixed transfer (1200@300) ...
            cmd = (ByteBuffer)new byte[] { 0x0F, 0x07, 0x55, 0x4D };
            Com.Timeout = Com.GetDefaultTimeout(cmd.Count + 9, 1);
            doSND_UD(oldAddress, 0x51, cmd, baudRates);
            checkTermination();

            Com.ShowProgress(rsSetMixedProtocol);
            cmd = (ByteBuffer)new byte[] { 0x0F, 0x07, 0x4D, 0x3A, 0x6A, 0x6B, 0x6C, 0x5B };
            // The second command ends with 0x3C 0x02, plus an extra 0x00 before those two bytes
            // when at most one telegram is wanted. Its timeout is therefore computed for 10 + 9 =
            // 19 bytes when more telegrams are wanted, or 20 otherwise.
            if (aMaxTelegramCount <= 1)
                    cmd.Add((byte)0x0);
            cmd.Add(new byte[] { 0x3C, 0x02 });
            Com.Timeout = Com.GetDefaultTimeout(cmd.Count + 9, 1);
            doSND_UD(oldAddress, 0x51, cmd, baudRates);
            checkTermination();

            reading(ref address, baudRates, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
            
            // The monthly command and its read follow only when more than one telegram is wanted.
            if (aMaxTelegramCount > 1)
            {
                Com.ShowProgress(rsReadMonthly);
                // Request Monthly
                cmd = (ByteBuffer)new byte[] { 0x0F, 0x07, 0x55, 0x45 };
                Com.Timeout = Com.GetDefaultTimeout(cmd.Count + 9, 1);
                doSND_UD(oldAddress, 0x51, cmd, baudRates);
                checkTermination();
                address = oldAddress;
                reading(ref address, baudRates, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
            }
        }

        /// <summary>
        /// The timeout is set for 5 bytes before doSND_NKE; the read then stops after
        /// aMaxTelegramCount telegrams.
        /// </summary>
        private void readingHeatMeter(
            ref byte address,
            ref DataHeader dataHeader,
            ArrayList counterList,
            ByteBuffer rawData,
            int aMaxTelegramCount)
        {
            bool lastTelegram;
            Com.Timeout = Com.GetDefaultTimeout(5, 1);
            doSND_NKE(address);
            checkTermination();
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, aMaxTelegramCount);
        }

        /// <summary>
        /// Public single command to the given address. It sends the fixed payload with 0x51 through
        /// doSND_UD, as every setup command here does, and reads no telegram.
        /// </summary>
        public void HeatMeter2SetAllTelegramms(byte aAddress)
        {
            doSND_UD(aAddress, 0x51, new ByteBuffer(new Byte[] { 0x0f, 0x01, 0x1f, 0x20, 0x5a, 0x02 }));
        }

        /// <summary>
        /// ReadMeter always passes withSND_NKE true. Com.Timeout is not set here, so whatever the
        /// previous step left in place applies.
        /// </summary>
        private void readingDefaultMeter(
            ref byte aAddress,
            ref DataHeader dataHeader,
            ArrayList counterList,
            ByteBuffer rawData,
            int aMaxTelegramCount,
            bool withSND_NKE)
        {
            if (withSND_NKE) doSND_NKE(aAddress);
            bool lastTelegram;
            reading(ref aAddress, ref dataHeader, out lastTelegram, counterList, rawData, aMaxTelegramCount);
        }


        /// <summary>
        /// One initialization command, then an unlimited read at the same address.
        /// </summary>
        private void readingPolluStat_2WR3(
            ref byte address,
            ref DataHeader dataHeader,
            ArrayList counterList,
            ByteBuffer rawData)
        {
            bool lastTelegram;
            ByteBuffer cmd;

            Com.ShowProgress(rsInitMeter);
            cmd = (ByteBuffer)new byte[] { 0x0F, 0xA0 };
            Com.Timeout = Com.GetDefaultTimeout(cmd.Count + 9, 1);
            doSND_UD(address, 0x51, cmd);
            checkTermination();
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
        }

        /// <summary>
        /// The first read has to return exactly two counters. Their values, parsed as bytes p and
        /// m, fill the zero placeholders of the later select commands. A value outside 0 to 255, or
        /// one that is not an integer, makes byte.Parse throw. Each command's timeout adds 1000 to
        /// the default. The four extra rounds run only when more than one telegram is wanted, while
        /// the final round always runs.
        /// </summary>
        private void readingAccupuls(
            ref byte address,
            ref DataHeader dataHeader,
            ArrayList counterList,
            ByteBuffer rawData,
            int aMaxTelegramCount)
        {
            ByteBuffer cmd;
            bool lastTelegram;
            byte oldAddress = address;
            Com.ShowProgress(rsAccu_VolvifSel);
            cmd = (ByteBuffer)new byte[] { 0x88, 0x07, 0xFD, 0x3A, 0xC8, 0x07, 0xFD, 0x3A };
            Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
            doSND_UD(oldAddress, 0x51, cmd);
            checkTermination();

            // Cleared so that the two-counter check below counts only this read.
            counterList.Clear();
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
            if (counterList.Count != 2)
                throw new MBusException(MBusExceptionKind.UnexpectedDataFormat, rsAccu_ReadError);
            byte p = byte.Parse((counterList[0] as CounterResult).Value.ToString());
            byte m = byte.Parse((counterList[1] as CounterResult).Value.ToString());
            // The two selector counters and their raw bytes are discarded, so only the later reads
            // fill the result; counterList is not cleared again between those later reads.
            counterList.Clear();
            if (rawData != null) rawData.Clear();
            checkTermination();

            Com.ShowProgress(rsAccu_Select);
            cmd = (ByteBuffer)(
                    new byte[] { 8,0,8,0,
                                    40,0,40,0x6D,
                                        24,0,24,0x6D,
                                        8,0x6D,
                                        8,0xFD,0x63 });
            // Every zero placeholder gets filled: p at index 1, and m at indices 3, 5 and 9.
            cmd[1] = p; cmd[3] = m; cmd[5] = m; cmd[9] = m;
            Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
            doSND_UD(oldAddress, 0x51, cmd);
            checkTermination();

            address = oldAddress;
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
            checkTermination();

            Com.ShowProgress(rsAccu_Select);
            cmd = (ByteBuffer)(
                    new byte[] { 8,0x78,8,0xFD,0x10,8,0xFD,0x0E });
            Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
            doSND_UD(oldAddress, 0x51, cmd);
            checkTermination();

            address = oldAddress;
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
            checkTermination();

            if (aMaxTelegramCount > 1)
            {
                Com.ShowProgress(rsAccu_Select);
                cmd = (ByteBuffer)(
                        new byte[] { 72,0,72,0x6D,
                                        0x88,0x01,0,0x88,0x01,0x6D });
                // p replaces the zeros at indices 1 and 6.
                cmd[1] = p; cmd[6] = p;
                Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
                doSND_UD(oldAddress, 0x51, cmd);
                checkTermination();

                address = oldAddress;
                reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
                checkTermination();

                Com.ShowProgress(rsAccu_Select);
                cmd = (ByteBuffer)(
                        new byte[] { 200,01,0,200,01,0x6D,
                                                0x88,02,0,0x88,02,0x6D });
                // p replaces the zeros at indices 2 and 8; the longer commands below repeat this
                // every six bytes, at 2, 8, 14 and 20.
                cmd[2] = p; cmd[8] = p;
                Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
                doSND_UD(oldAddress, 0x51, cmd);
                checkTermination();

                address = oldAddress;
                reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
                checkTermination();

                Com.ShowProgress(rsAccu_Select);
                cmd = (ByteBuffer)(
                        new byte[] { 200,02,0,200,02,0x6D,
                                                0x88,03,0,0x88,03,0x6D,
                                                200,03,0,200,03,0x6D,
                                                0x88,04,0,0x88,04,0x6D });
                cmd[2] = p; cmd[8] = p; cmd[14] = p; cmd[20] = p;
                Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
                doSND_UD(oldAddress, 0x51, cmd);
                checkTermination();

                address = oldAddress;
                reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
                checkTermination();

                Com.ShowProgress(rsAccu_Select);
                cmd = (ByteBuffer)(
                        new byte[] { 200,04,0,200,04,0x6D,
                                                0x88,05,0,0x88,05,0x6D,
                                                200,05,0,200,05,0x6D,
                                                0x88,06,0,0x88,06,0x6D });
                cmd[2] = p; cmd[8] = p; cmd[14] = p; cmd[20] = p;
                Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
                doSND_UD(oldAddress, 0x51, cmd);
                checkTermination();

                address = oldAddress;
                reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
                checkTermination();
            }

            // This round runs whatever aMaxTelegramCount is; its zeros at indices 2 and 8 take p.
            Com.ShowProgress(rsAccu_Select);
            cmd = (ByteBuffer)(
                    new byte[] { 200,06,0,200,06,0x6D,
                                            0x88,07,0,0x88,07,0x6D });
            cmd[2] = p; cmd[8] = p;
            Com.Timeout = 1000 + Com.GetDefaultTimeout(cmd.Count + 9, 1);
            doSND_UD(oldAddress, 0x51, cmd);
            checkTermination();

            address = oldAddress;
            reading(ref address, ref dataHeader, out lastTelegram, counterList, rawData, int.MaxValue);
        }


        /// <summary>
        /// Handles exactly the types IsMeterWithResetMinMax accepts. Types 18 and 19 use the shared
        /// routine with 2, and types 17, 23 and 24 use it with 3. Any other type gets only the
        /// progress message.
        /// </summary>
        private void ResetMinMax(byte aAddress, short aMeterType)
        {
            Com.ShowProgress(rsResettingMinMax);
            switch (aMeterType)
            {
                case 102:
                    ResetMinMaxCosmosHybEle(aAddress);
                    break;
                case 107:
                    ResetMinMaxAccuPuls(aAddress);
                    break;
                case 18:
                case 19:
                    ResetMinMaxHRI_MeiResidiaM(aAddress, 2);
                    break;
                case 17:
                case 23:
                case 24:
                    ResetMinMaxHRI_MeiResidiaM(aAddress, 3);
                    break;
                default:
                    break;
            }
        }

        private void ResetMinMaxCosmosHybEle(byte aAddress)
        {
            doSND_UD(aAddress, 0x51, new ByteBuffer(new byte[] { 0x0f, 0x07, 0x45 }));
        }

        /// <summary>
        /// Repeats the selection command of readingAccupuls and reads one telegram, without raw
        /// data, into local objects. aAddress is a by-value copy, so a change made by reading never
        /// reaches the caller. The second counter's value m goes into the zeros at indices 1 and 7.
        /// Any count other than two throws before the reset command is sent.
        /// </summary>
        private void ResetMinMaxAccuPuls(byte aAddress)
        {
            DataHeader lHeader = new DataHeader();
            ArrayList lResult = new ArrayList();
            doSND_UD(aAddress, 0x51, new ByteBuffer(new byte[] { 0x88, 0x07, 0xFD, 0x3A, 0xC8, 0x07, 0xFD, 0x3A }));
            bool last;
            reading(ref aAddress, ref lHeader, out last, lResult, null, 1);
            if (lResult.Count != 2) throw new Exception(rsAccu_ReadError);
            byte m = byte.Parse(((CounterResult)lResult[1]).Value.ToString());

            byte[] lCmd = new byte[] { 0x2C, 0x00, 0x99, 0x99, 0x99, 0x99, 0x1C, 0x00, 0x00, 0x00, 0x00, 0x00 };
            lCmd[1] = m;
            lCmd[7] = m;
            doSND_UD(aAddress, 0x51, new ByteBuffer(lCmd));
        }

        /// <summary>
        /// aMT, which ResetMinMax passes as 2 or 3, replaces the byte at index 1.
        /// </summary>
        private void ResetMinMaxHRI_MeiResidiaM(byte aAddress, byte aMT)
        {
            byte[] lCmd = new byte[] { 0x0F, 0x00, 0x1F, 0x20, 0x15 };
            lCmd[1] = aMT;
            doSND_UD(aAddress, 0x51, new ByteBuffer(lCmd));
        }

        /// <summary>
        /// Outputs are cleared first, so counterList and rawData hold only this read's data. A
        /// wakeupType whose value is 0 takes the type default: meter type 30 with 0 becomes
        /// Firmware2, a 132-byte burst with reply delay 100. Types without their own case fall to
        /// readingDefaultMeter with doSND_NKE. The min/max reset runs after reading and uses the
        /// address as reading left it.
        /// </summary>
        public void ReadMeter(
            ref byte address,
            short meterType,
            short baudRate,
            WakeupType wakeupType,
            ref DataHeader dataHeader,
            ArrayList counterList,
            ByteBuffer rawData,
            int aMaxTelegramCount,
            bool aResetMinMax)
        {
            showStatus(string.Format(MBusProtocol.rsReading, address));
            counterList.Clear();
            if (rawData != null) rawData.Clear();
            Com.DeviceName = MBusProtocol.rsMBusDevice;
            // Type 211 gets no wake-up here, because readingCalmex sends its own two.
            if (meterType != 211)
            {
                if (wakeupType == 0) wakeupType = getWakeupByMeterType(meterType);
                if (wakeupType != WakeupType.None) Com.ShowProgress(rsWakeup);
                doWakeup(wakeupType);
            }
            switch (meterType)
            {
                case 211: readingCalmex(ref address, ref dataHeader, counterList, rawData); break;
                case 102: readingCosmosHybEle(ref address, baudRate, ref dataHeader, counterList, rawData, aMaxTelegramCount); break;
                case 4:
                case 5:
                case 13:
                case 14:
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 46:
                case 47:
                    readingHeatMeter(ref address, ref dataHeader, counterList, rawData, aMaxTelegramCount);
                    break;
                case 8: readingPolluStat_2WR3(ref address, ref dataHeader, counterList, rawData); break;
                case 107: readingAccupuls(ref address, ref dataHeader, counterList, rawData, aMaxTelegramCount); break;
                default: readingDefaultMeter(ref address, ref dataHeader, counterList, rawData, aMaxTelegramCount, true); break;
            }
            if (aResetMinMax && IsMeterWithResetMinMax(meterType))
                ResetMinMax(address, meterType);
            showStatus(MBusProtocol.rsCommandSuccessfull);
        }

        /// <summary>
        /// Returns true for exactly the types that have their own case in ReadMeter's switch; keep
        /// the two lists in step when adding a type.
        /// </summary>
        public static bool IsMeterWithSpecialReading(short meterType)
        {
            switch (meterType)
            {
                case 102:
                case 107:
                case 211:
                case 4:
                case 5:
                case 8:
                case 13:
                case 14:
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 46:
                case 47:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Matches the cases ResetMinMax handles; ReadMeter checks it before resetting.
        /// </summary>
        public static bool IsMeterWithResetMinMax(short aMeterType)
        {
            switch (aMeterType)
            {
                case 102:
                case 107:
                case 17:
                case 18:
                case 19:
                case 23:
                case 24:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Public wake-up on its own; the progress text appears only when a burst will actually be
        /// sent.
        /// </summary>
        public void Wakeup(WakeupType wakeupType)
        {
            if (wakeupType != WakeupType.None) Com.ShowProgress(rsWakeup);
            doWakeup(wakeupType);
        }

        /// <summary>
        /// Tests the rules in order and returns the first match, or 0 when none applies, so the
        /// order decides the result. SEN with version 0x35 gives 5 for medium 0x04 but 25 for
        /// medium 0x07. SPX with medium 0x04 and version 0x02 gives 6 when the first two counters
        /// are Energy; otherwise it falls through to the version table and gives 4.
        /// </summary>
        public static short GetMeterType(DataHeader dataHeader, ArrayList counterList)
        {
            string manufacturer = dataHeader.SecondaryAddress.ManufacturerStr;
            byte medium = dataHeader.SecondaryAddress.PhysicalMedium;
            byte version = dataHeader.SecondaryAddress.Version;

            if (manufacturer == "SPX" && medium == 0x04 && version == 0x02
                && counterList.Count >= 2
                && (counterList[0] as CounterResult).Medium == CounterResultMedium.Energy
                && (counterList[1] as CounterResult).Medium == CounterResultMedium.Energy)
                return 6;
            if (manufacturer == "SPX" || manufacturer == "INV"
                || manufacturer == "SEN")
            {
                // Version table for media 0x04 and 0x0C. For example, 0x0E or 0x0F gives 32, while
                // 0x0D returns 47 before the <= 0x0F test is reached.
                if (medium == 0x04 || medium == 0x0C)
                {
                    if (version <= 0x07)
                        return 4;
                    if (version <= 0x0A || version == 0x19 || version == 0x1A)
                        return 30;
                    if (version <= 0x0C)
                        return 31;
                    if (version == 0x0D)
                        return 47;
                    if (version <= 0x0F)
                        return 32;
                    if (version == 0x10)
                        return 46;
                    if (version == 0x11)
                        return 47;
                    if (version >= 0x30 && version <= 0x37)
                        return 5;
                    if (version == 0x60)
                        return 13;
                    if (version == 0x70 || version == 0x71)
                        return 29;
                    if (version == 0xAA)
                        return 31;
                }
            }
            if (manufacturer == "SEN")
            {
                if (version == 0x2E)
                    return 34;
                if (version == 0x2F)
                    return 35;
            }
            if (manufacturer == "MEI" && version == 0x2C)
                return 107;
            if (manufacturer == "MEI" && version == 0x01 && medium == 0x07)
                return 102;
            if (manufacturer == "MEI")
            {
                if (version >= 0x17 && version <= 0x20 || version >= 0x90 && version <= 0x97)
                {
                    if (medium == 0x07)
                        return 101;
                }
            }
            if (manufacturer == "SPX")
            {
                if (medium == 0x06 || medium == 0x07 || medium == 0x17)
                {
                    if (counterList.Count == 11)
                        return 7;
                }
            }
            if (manufacturer == "SEN")
            {
                if (version == 0x35 || version == 0x90)
                {
                    if (medium == 0x06 || medium == 0x07)
                        return 25;
                }
            }
            if (manufacturer == "SEN" || manufacturer == "INV")
            {
                if (version >= 0x40 && version <= 0x47 && medium == 0x07)
                    return 15;
            }
            if (manufacturer == "SEN" && version == 0x50)
            {
                if (medium == 0x06 || medium == 0x07 || medium == 0x16)
                    return 17;
            }
            if (manufacturer == "SEN" && version == 0x51)
            {
                if (medium == 0x06 || medium == 0x07 || medium == 0x16)
                    return 23;
            }
            if (manufacturer == "SEN" && version == 0x52)
            {
                if (medium == 0x06 || medium == 0x07 || medium == 0x16)
                    return 24;
            }
            if (manufacturer == "SEN" && version == 0x48)
            {
                if (medium == 0x06 || medium == 0x07 || medium == 0x16)
                    return 18;
            }
            if (manufacturer == "SEN" && version == 0x49)
            {
                if (medium == 0x06 || medium == 0x07 || medium == 0x16)
                    return 19;
            }
            if (manufacturer == "AXI" || manufacturer == "SEN")
            {
                if (version == 0x06 && medium == 0x0d)
                    return 48;
            }
            // Last resort: a VarReduced header with 14 or 28 counters is taken as type 211.
            if (dataHeader.HeaderType == DataHeaderType.VarReduced)
                if (counterList.Count == 14 || counterList.Count == 28)
                    return 211;
            return 0;
        }
    }
}
