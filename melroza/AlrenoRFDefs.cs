/*
 * Defines the callback signatures and enumerations shared by route reading, meter-site lookup,
 * progress reporting, backup and network file transfer. The file holds no logic or state. Callers
 * pass delegates of these types to report progress, add or update rows, and look up a meter site
 * or configuration by address. The enums carry modes, error codes and readout state between
 * components. Many enums fix explicit numeric values, so the numbers matter wherever values are
 * stored or compared, not just the names.
 */
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;
using System;

namespace melroza
{
    /// <summary>
    /// Every method bound to this delegate must assign all three out parameters before it returns,
    /// as the language requires for out arguments.
    /// </summary>
    public delegate void PrepareRouteSite(int id, out string configStr, out string meterID, out PlausibilityCheck aPlausCheck);

    public delegate void AddRouteSite(object[] site, object[] reading);

    public delegate void FlagProgressHandler(int aProgVal, int aProgMax);

    public delegate void AlrenoRFActionStateHandler(string aKey, string aMessage);
    public delegate void CancelHandler(System.Windows.Forms.Form aSender);

    public delegate void AlrenoRFProgresHandler(int aDone, int aTotal);
    public delegate void AlrenoRFNewRSSILevel(AlrenoRFRSSI aRSSI);

    /// <summary>
    /// Has the same parameter list as GetConfigByAddress, and the two differ only in return type.
    /// </summary>
    public delegate SelmeVia.SimpleRow GetMeterSiteByAddress(ReadingManager aReadingManager, string aMeterAddress, object aDetail);

    public delegate SelmeVia.SimpleRow GetMeterSite(int aRow);

    public delegate ConfigStr GetConfigByAddress(ReadingManager aReadingManager, string aMeterAddress, object aDetail);

    public delegate void UpdateReadingState(ReadingManager aReadingManager, SelmeVia.SimpleRow aMeterSite);

    public delegate void AlrenoRFReadingCompleted(ReadingResultAlrenoRF aReadingResult);

    public enum BCSTargetColumn
    {
        SiteID,
        SiteNO,
        MeterID,
        FabNO,
        MeterAddress,
        CustomerNO
    }

    public enum PlausibilityCheckResult
    {
        OK,
        MeterID,
        FabNo,
        Value
    }

    public enum MeterEventType
    {
        evnOnlyInfo,
        evnOnlyInfoAndComment,
        evnAlarm
    }

    /// <summary>
    /// None is -1, so a zero-initialised field or default(WakeupType) reads as Unknown, not None.
    /// </summary>
    public enum WakeupType
    {
        None = -1,
        Unknown = 0,
        Calmex = 1,
        SensonicI = 2,
        SensonicII = 3,
        Firmware2 = 4
    }

    /// <summary>
    /// Reader through Expert take 0 to 3 in order, so levels can be compared with &lt; and &gt;=.
    /// The aliases add no new values. Extended and Supervisor are both Installer (2), so ToString
    /// on that value cannot tell which name was meant.
    /// </summary>
    public enum AccessLevel
    {
        Reader,
        Technician,
        Installer,
        Expert,
        // names the application screens use for the same levels
        User = Reader,
        Elementary = Technician,
        Extended = Installer,
        Supervisor = Installer,
        Administrator = Expert
    }

    public enum RouteReadingOrder
    {
        ByRowOrderOnDisplay,
        ByMeterSequence,
        ByReadPointSequence
    }

    public enum ScoutReadoutMode
    {
        AllMeters,
        OneMeter,
        SelectedMeters
    }

    public enum AlrenoReadoutMode
    {
        OneMeter,
        AllMeters
    }

    public enum RamarReadoutMode
    {
        OneMeter,
        AllMeters
    }

    /// <summary>
    /// Unknown is 0, so an unset field starts as Unknown, while Mute is 1 and Answers is 2.
    /// </summary>
    public enum MeterTalk
    {
        Unknown = 0,
        Mute,
        Answers
    }

    public enum BackupMode
    {
        NoAutoBackup,
        AfterRouteClosing,
        AfterEveryReading
    }

    public enum BackupScope
    {
        WholeDatabase,
        CurrentRouteOnly
    }

    public enum RoutesUpdateMode
    {
        UpdateExistingRoutes,
        ReplaceExistingRoutes,
        ReplaceAllRoutes
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no member and Enum.IsDefined returns
    /// false for it.
    /// </summary>
    public enum NetworkFileType
    {
        PCToHandheld = 1,
        HandheldToPC = 2,
        Backup = 3
    }

    public delegate void NetworkFileProgressProc(string aFileName, int aPosition, int aMax);
    public delegate void UpdateRouteSite(object[] reading);
    public delegate void UpdateRouteProgress(RouteReadingError error, string msg, int aReadCount, int aProcCount);

    public enum RouteReadingError
    {
        None = 0,
        Com = 1,
        Protocol = 2,
        WithoutReadout = 3
    }

    /// <summary>
    /// Members after InvalidCOMName count on from 0x100, so COMException is 0x101 and
    /// WrongCommandParameters is 0x105, and only NoError is zero.
    /// </summary>
    public enum ScoutActionsError
    {
        NoError = 0,
        InvalidCOMName = 0x100,
        COMException,
        MBusException,
        Exception,
        MBusMeterDoesntAnswer,
        WrongCommandParameters
    }

    public delegate void ChangeParityProc(string parity);

    public delegate void AddRoute(object[] route);

    public delegate void AddEvent(Event aEvent);

    public delegate void AddOffRoutesMeter(object[] reading, object[] plan);

    internal enum ExtAntennaState
    {
        None = 0,
        Unchanged = 1,
        Changed = 2
    }

    /// <summary>
    /// Values are positions, not byte counts: Simple4 is 3 and Simple8 is 4, so only Simple0 to
    /// Simple2 equal the digit in their name.
    /// </summary>
    internal enum LenID
    {
        Simple0 = 0,
        Simple1 = 1,
        Simple2 = 2,
        Simple4 = 3,
        Simple8 = 4,
        ArrayShort = 5,
        ArrayMedium = 6,
        ArrayLong = 7
    }

    public enum AlrenoRFEncryption
    {
        OK = 0,
        NotEncrypted = 1,
        Encrypted = 2,
        EncryptedWithOtherKey = 3
    }

    /// <summary>
    /// Each member after Idle is its own bit, so states combine, e.g. PAMSent | Alive is 9. Idle is
    /// 0, so HasFlag(Idle) is true for any value and Idle must be tested with ==.
    /// </summary>
    [Flags]
    public enum AlrenoRFReadoutStatus
    {
        Idle = 0,
        PAMSent = 1,
        PAMIsInPool = 2,
        PAMWasInPool = 4,
        Alive = 8,
        LoggerReceived = 0x10,
        SEMIReceived = 0x20,
        Abandoned = 0x40,
        Done = 0x80,
        Finished = 0x100,
        OutOffPortion = 0x200,
    }
}
