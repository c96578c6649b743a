/*
 * Declares flag enums for SIRT device status fields and keys for logger values, with no logic of
 * their own.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    /// <summary>
    /// None and RadioOff share 0, and members up to 15 overlap in the low four bits, so HasFlag
    /// misleads there: wMBusT1Mode (3) also contains BarracudaRxTx (1), and UnknownMode (15)
    /// contains all of them. Only 16 to 128 are single bits.
    /// </summary>
    [Flags]
    public enum SIRTStatus29RFModuleStatus
    {
        None = 0,
        RadioOff = 0,
        BarracudaRxTx = 1,
        wMBusT1Mode = 3,
        wMBusS1Mode = 4,
        TestParameters = 8,
        UnknownMode = 15,
        TestCmdPending = 16,
        WakeUpPending = 32,
        WakeUpBeforePAM = 64,
        RFModuleOn = 128,
    }

    [Flags]
    public enum SIRTStatus31ADConverterStatus
    {
        None = 0,
        USBVoltageValid = 1,
        MSPTemperatureValid = 2,
        VCCDVoltageValid = 4,
        LM75TemperatureValid = 8,
    }

    [Flags]
    public enum SIRTStatus32CommandFIFOStatus
    {
        None = 0,
        WritePointerOdd = 1,
        ReadPointerOdd = 2,
        MoreInformation = 4,
    }

    /// <summary>
    /// This is not a Flags enum, and Value16 is written in decimal as 30, which is 0x1E.
    /// </summary>
    internal enum AlrenoRFLoggerValueKey
    {
        Zero = 0,
        Value2 = 0x2,
        Value4 = 0x6,
        ValueAbsolut = 0x8,
        Value8 = 0xe,
        Value16 = 30,
        ValueNegative4 = 0x30,
        ValueNegative8 = 0x31,
        ValueAbsolutTimestamp = 0x3e,
    }

    public enum AlrenoRFDebugType
    {
        General,
        MemoryDump
    }
}
