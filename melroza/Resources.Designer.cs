//------------------------------------------------------------------------------
// Strongly typed access to Resources.resx (the texts melroza reads as Resources.X).
// Generated from the keys the code reads; regenerate when keys are added.
//------------------------------------------------------------------------------
namespace melroza
{
  using System.Globalization;
  using System.Resources;

  internal class Resources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
          resourceMan = new ResourceManager("melroza.Resources", typeof(Resources).Assembly);
        return resourceMan;
      }
    }

    internal static CultureInfo Culture
    {
      get { return resourceCulture; }
      set { resourceCulture = value; }
    }

    internal static string BackupManager_CreatingBackup
    {
      get { return ResourceManager.GetString("BackupManager_CreatingBackup", resourceCulture); }
    }

    internal static string BackupManager_DatabaseTooLarge
    {
      get { return ResourceManager.GetString("BackupManager_DatabaseTooLarge", resourceCulture); }
    }

    internal static string DataManager_ReadingWillBeDeleted
    {
      get { return ResourceManager.GetString("DataManager_ReadingWillBeDeleted", resourceCulture); }
    }

    internal static string DataManager_Route
    {
      get { return ResourceManager.GetString("DataManager_Route", resourceCulture); }
    }

    internal static string DataManager_Site
    {
      get { return ResourceManager.GetString("DataManager_Site", resourceCulture); }
    }

    internal static string DataManager_SiteAlreadyExists
    {
      get { return ResourceManager.GetString("DataManager_SiteAlreadyExists", resourceCulture); }
    }

    internal static string DiBackupOptions_BackupScope
    {
      get { return ResourceManager.GetString("DiBackupOptions_BackupScope", resourceCulture); }
    }

    internal static string DiBackupOptions_BackupType
    {
      get { return ResourceManager.GetString("DiBackupOptions_BackupType", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_AreYouSureWriteChanges
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_AreYouSureWriteChanges", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_BrokenPipeLimitInvalid
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_BrokenPipeLimitInvalid", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_CommandMixed
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_CommandMixed", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_CommandNotSupported
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_CommandNotSupported", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_DateTimeTooDifferent
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_DateTimeTooDifferent", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_Days
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_Days", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_FixedDateInvalid
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_FixedDateInvalid", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_Hours
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_Hours", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_InvalidAccessLevel
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_InvalidAccessLevel", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_LeakageLimitInvalid
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_LeakageLimitInvalid", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_MeterIDInvalid
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_MeterIDInvalid", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_Minutes
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_Minutes", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_NoChangeDetected
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_NoChangeDetected", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_OMSIntervalOutOfRange
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_OMSIntervalOutOfRange", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_OneYear
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_OneYear", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_PINAccessLocked
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_PINAccessLocked", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_ReadConfigurationFailed
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_ReadConfigurationFailed", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_ReadingConfig
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_ReadingConfig", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_ReadingConfiguration
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_ReadingConfiguration", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_ReadingConfigurationSuccessful
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_ReadingConfigurationSuccessful", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_RemainingBatteryCapacity
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_RemainingBatteryCapacity", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_TxIntervalOrLatFrequencyInvalid
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_TxIntervalOrLatFrequencyInvalid", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_ValueOutOfRange
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_ValueOutOfRange", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_WriteChangesFailed
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_WriteChangesFailed", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_WriteSuccessfull
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_WriteSuccessfull", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_WritingConfig1
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_WritingConfig1", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_WritingConfig2
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_WritingConfig2", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_WritingConfiguration
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_WritingConfiguration", resourceCulture); }
    }

    internal static string DiConfigAlrenoRF_WritingConfigurationSuccessful
    {
      get { return ResourceManager.GetString("DiConfigAlrenoRF_WritingConfigurationSuccessful", resourceCulture); }
    }

    internal static string DiConfigRamar_InvalidMultiplierValue
    {
      get { return ResourceManager.GetString("DiConfigRamar_InvalidMultiplierValue", resourceCulture); }
    }

    internal static string DiConfigRamar_InvalidOffsetValue
    {
      get { return ResourceManager.GetString("DiConfigRamar_InvalidOffsetValue", resourceCulture); }
    }

    internal static string DiConfigScoutMB_Address
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_Address", resourceCulture); }
    }

    internal static string DiConfigScoutMB_BaudRate
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_BaudRate", resourceCulture); }
    }

    internal static string DiConfigScoutMB_ClearingLogger
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_ClearingLogger", resourceCulture); }
    }

    internal static string DiConfigScoutMB_DetectingMeters
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_DetectingMeters", resourceCulture); }
    }

    internal static string DiConfigScoutMB_LoggerClearFailed
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_LoggerClearFailed", resourceCulture); }
    }

    internal static string DiConfigScoutMB_MBusAddr
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_MBusAddr", resourceCulture); }
    }

    internal static string DiConfigScoutMB_Manufacturer
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_Manufacturer", resourceCulture); }
    }

    internal static string DiConfigScoutMB_Medium
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_Medium", resourceCulture); }
    }

    internal static string DiConfigScoutMB_MeterCount
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_MeterCount", resourceCulture); }
    }

    internal static string DiConfigScoutMB_NoMeterConnected
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_NoMeterConnected", resourceCulture); }
    }

    internal static string DiConfigScoutMB_ReadingDetail
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_ReadingDetail", resourceCulture); }
    }

    internal static string DiConfigScoutMB_ReadingList
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_ReadingList", resourceCulture); }
    }

    internal static string DiConfigScoutMB_Version
    {
      get { return ResourceManager.GetString("DiConfigScoutMB_Version", resourceCulture); }
    }

    internal static string DiConfigScout_BackFlowDuration
    {
      get { return ResourceManager.GetString("DiConfigScout_BackFlowDuration", resourceCulture); }
    }

    internal static string DiConfigScout_BatteryLow
    {
      get { return ResourceManager.GetString("DiConfigScout_BatteryLow", resourceCulture); }
    }

    internal static string DiConfigScout_BatteryOK
    {
      get { return ResourceManager.GetString("DiConfigScout_BatteryOK", resourceCulture); }
    }

    internal static string DiConfigScout_ConfirmScoutSPulseWeight
    {
      get { return ResourceManager.GetString("DiConfigScout_ConfirmScoutSPulseWeight", resourceCulture); }
    }

    internal static string DiConfigScout_DayOfMonth
    {
      get { return ResourceManager.GetString("DiConfigScout_DayOfMonth", resourceCulture); }
    }

    internal static string DiConfigScout_DayOfWeek
    {
      get { return ResourceManager.GetString("DiConfigScout_DayOfWeek", resourceCulture); }
    }

    internal static string DiConfigScout_Detected
    {
      get { return ResourceManager.GetString("DiConfigScout_Detected", resourceCulture); }
    }

    internal static string DiConfigScout_DetectionDate
    {
      get { return ResourceManager.GetString("DiConfigScout_DetectionDate", resourceCulture); }
    }

    internal static string DiConfigScout_DetectionDuration
    {
      get { return ResourceManager.GetString("DiConfigScout_DetectionDuration", resourceCulture); }
    }

    internal static string DiConfigScout_EmptyFabNo
    {
      get { return ResourceManager.GetString("DiConfigScout_EmptyFabNo", resourceCulture); }
    }

    internal static string DiConfigScout_EmptyMeterID
    {
      get { return ResourceManager.GetString("DiConfigScout_EmptyMeterID", resourceCulture); }
    }

    internal static string DiConfigScout_EndDate
    {
      get { return ResourceManager.GetString("DiConfigScout_EndDate", resourceCulture); }
    }

    internal static string DiConfigScout_FlowRate
    {
      get { return ResourceManager.GetString("DiConfigScout_FlowRate", resourceCulture); }
    }

    internal static string DiConfigScout_Friday
    {
      get { return ResourceManager.GetString("DiConfigScout_Friday", resourceCulture); }
    }

    internal static string DiConfigScout_InvalidDate
    {
      get { return ResourceManager.GetString("DiConfigScout_InvalidDate", resourceCulture); }
    }

    internal static string DiConfigScout_InvalidDateValue
    {
      get { return ResourceManager.GetString("DiConfigScout_InvalidDateValue", resourceCulture); }
    }

    internal static string DiConfigScout_InvalidLimit
    {
      get { return ResourceManager.GetString("DiConfigScout_InvalidLimit", resourceCulture); }
    }

    internal static string DiConfigScout_InvalidPeriod
    {
      get { return ResourceManager.GetString("DiConfigScout_InvalidPeriod", resourceCulture); }
    }

    internal static string DiConfigScout_InvalidValue
    {
      get { return ResourceManager.GetString("DiConfigScout_InvalidValue", resourceCulture); }
    }

    internal static string DiConfigScout_MeterIDChanged
    {
      get { return ResourceManager.GetString("DiConfigScout_MeterIDChanged", resourceCulture); }
    }

    internal static string DiConfigScout_Monday
    {
      get { return ResourceManager.GetString("DiConfigScout_Monday", resourceCulture); }
    }

    internal static string DiConfigScout_MonthOfDetection
    {
      get { return ResourceManager.GetString("DiConfigScout_MonthOfDetection", resourceCulture); }
    }

    internal static string DiConfigScout_NoLeakageDetails
    {
      get { return ResourceManager.GetString("DiConfigScout_NoLeakageDetails", resourceCulture); }
    }

    internal static string DiConfigScout_NotDetected
    {
      get { return ResourceManager.GetString("DiConfigScout_NotDetected", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingBrokenPipe
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingBrokenPipe", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingDateTime
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingDateTime", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingEventSts
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingEventSts", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingFabNo
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingFabNo", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingIndex
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingIndex", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingLeakage
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingLeakage", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingLogger
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingLogger", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingLoggerMode
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingLoggerMode", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingLoggerSts
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingLoggerSts", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingMeterID
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingMeterID", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingReadingBackFlow
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingReadingBackFlow", resourceCulture); }
    }

    internal static string DiConfigScout_ReadingUnit
    {
      get { return ResourceManager.GetString("DiConfigScout_ReadingUnit", resourceCulture); }
    }

    internal static string DiConfigScout_Saturday
    {
      get { return ResourceManager.GetString("DiConfigScout_Saturday", resourceCulture); }
    }

    internal static string DiConfigScout_Sunday
    {
      get { return ResourceManager.GetString("DiConfigScout_Sunday", resourceCulture); }
    }

    internal static string DiConfigScout_Thursday
    {
      get { return ResourceManager.GetString("DiConfigScout_Thursday", resourceCulture); }
    }

    internal static string DiConfigScout_TimeStep
    {
      get { return ResourceManager.GetString("DiConfigScout_TimeStep", resourceCulture); }
    }

    internal static string DiConfigScout_Tuesday
    {
      get { return ResourceManager.GetString("DiConfigScout_Tuesday", resourceCulture); }
    }

    internal static string DiConfigScout_UnitChanged
    {
      get { return ResourceManager.GetString("DiConfigScout_UnitChanged", resourceCulture); }
    }

    internal static string DiConfigScout_UnsupPulseWeight
    {
      get { return ResourceManager.GetString("DiConfigScout_UnsupPulseWeight", resourceCulture); }
    }

    internal static string DiConfigScout_Volume
    {
      get { return ResourceManager.GetString("DiConfigScout_Volume", resourceCulture); }
    }

    internal static string DiConfigScout_Warning
    {
      get { return ResourceManager.GetString("DiConfigScout_Warning", resourceCulture); }
    }

    internal static string DiConfigScout_Wednesday
    {
      get { return ResourceManager.GetString("DiConfigScout_Wednesday", resourceCulture); }
    }

    internal static string DiConfigScout_WriteFailed
    {
      get { return ResourceManager.GetString("DiConfigScout_WriteFailed", resourceCulture); }
    }

    internal static string DiConfigScout_WritingBrokenPipe
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingBrokenPipe", resourceCulture); }
    }

    internal static string DiConfigScout_WritingDateTime
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingDateTime", resourceCulture); }
    }

    internal static string DiConfigScout_WritingEventSts
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingEventSts", resourceCulture); }
    }

    internal static string DiConfigScout_WritingFabNo
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingFabNo", resourceCulture); }
    }

    internal static string DiConfigScout_WritingIndex
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingIndex", resourceCulture); }
    }

    internal static string DiConfigScout_WritingLeakage
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingLeakage", resourceCulture); }
    }

    internal static string DiConfigScout_WritingLoggerSts
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingLoggerSts", resourceCulture); }
    }

    internal static string DiConfigScout_WritingMeterID
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingMeterID", resourceCulture); }
    }

    internal static string DiConfigScout_WritingUnit
    {
      get { return ResourceManager.GetString("DiConfigScout_WritingUnit", resourceCulture); }
    }

    internal static string DiConnectionOptionsAlrenoRF_SIRTID
    {
      get { return ResourceManager.GetString("DiConnectionOptionsAlrenoRF_SIRTID", resourceCulture); }
    }

    internal static string DiConnectionOptionsAlreno_DeviceDetected
    {
      get { return ResourceManager.GetString("DiConnectionOptionsAlreno_DeviceDetected", resourceCulture); }
    }

    internal static string DiConnectionOptionsMBus_MeterDetected
    {
      get { return ResourceManager.GetString("DiConnectionOptionsMBus_MeterDetected", resourceCulture); }
    }

    internal static string DiConnectionOptionsRamar_HandTrackDetected
    {
      get { return ResourceManager.GetString("DiConnectionOptionsRamar_HandTrackDetected", resourceCulture); }
    }

    internal static string DiConnectionOptionsRamar_HandTrackNotConnected
    {
      get { return ResourceManager.GetString("DiConnectionOptionsRamar_HandTrackNotConnected", resourceCulture); }
    }

    internal static string DiLocateOptions_BarCodeScanner
    {
      get { return ResourceManager.GetString("DiLocateOptions_BarCodeScanner", resourceCulture); }
    }

    internal static string DiLocateOptions_Keyboard
    {
      get { return ResourceManager.GetString("DiLocateOptions_Keyboard", resourceCulture); }
    }

    internal static string DiLocateOptions_MeterAddress
    {
      get { return ResourceManager.GetString("DiLocateOptions_MeterAddress", resourceCulture); }
    }

    internal static string DiLoggerReadOptionsAlrenoRF_DayOfTheMonth
    {
      get { return ResourceManager.GetString("DiLoggerReadOptionsAlrenoRF_DayOfTheMonth", resourceCulture); }
    }

    internal static string DiLoggerReadOptionsAlrenoRF_LoggerPeriod
    {
      get { return ResourceManager.GetString("DiLoggerReadOptionsAlrenoRF_LoggerPeriod", resourceCulture); }
    }

    internal static string DiLoggerReadOptionsAlrenoRF_NoLogContentSelected
    {
      get { return ResourceManager.GetString("DiLoggerReadOptionsAlrenoRF_NoLogContentSelected", resourceCulture); }
    }

    internal static string DiLoggerReadOptionsAlrenoRF_ReadDataLogger
    {
      get { return ResourceManager.GetString("DiLoggerReadOptionsAlrenoRF_ReadDataLogger", resourceCulture); }
    }

    internal static string DiLoggerReadOptionsAlrenoRF_ReadMonthlyValues
    {
      get { return ResourceManager.GetString("DiLoggerReadOptionsAlrenoRF_ReadMonthlyValues", resourceCulture); }
    }

    internal static string DiLoggerReadOptionsAlrenoRF_TimeToGreaterThenFrom
    {
      get { return ResourceManager.GetString("DiLoggerReadOptionsAlrenoRF_TimeToGreaterThenFrom", resourceCulture); }
    }

    internal static string DiLogonOptions_Expert
    {
      get { return ResourceManager.GetString("DiLogonOptions_Expert", resourceCulture); }
    }

    internal static string DiLogonOptions_ExpertPasswordDiffers
    {
      get { return ResourceManager.GetString("DiLogonOptions_ExpertPasswordDiffers", resourceCulture); }
    }

    internal static string DiLogonOptions_Installer
    {
      get { return ResourceManager.GetString("DiLogonOptions_Installer", resourceCulture); }
    }

    internal static string DiLogonOptions_InstallerPasswordDiffers
    {
      get { return ResourceManager.GetString("DiLogonOptions_InstallerPasswordDiffers", resourceCulture); }
    }

    internal static string DiLogonOptions_Technician
    {
      get { return ResourceManager.GetString("DiLogonOptions_Technician", resourceCulture); }
    }

    internal static string DiLogonOptions_TechnicianPasswordDiffers
    {
      get { return ResourceManager.GetString("DiLogonOptions_TechnicianPasswordDiffers", resourceCulture); }
    }

    internal static string DiLogon_EmptyReaderID
    {
      get { return ResourceManager.GetString("DiLogon_EmptyReaderID", resourceCulture); }
    }

    internal static string DiLogon_IvalidPassword
    {
      get { return ResourceManager.GetString("DiLogon_IvalidPassword", resourceCulture); }
    }

    internal static string DiLogon_IvalidReaderID
    {
      get { return ResourceManager.GetString("DiLogon_IvalidReaderID", resourceCulture); }
    }

    internal static string DiNetworkFileCreate_AreYouSureDelete
    {
      get { return ResourceManager.GetString("DiNetworkFileCreate_AreYouSureDelete", resourceCulture); }
    }

    internal static string DiNetworkFileCreate_DefaultSettings
    {
      get { return ResourceManager.GetString("DiNetworkFileCreate_DefaultSettings", resourceCulture); }
    }

    internal static string DiNetworkFileCreate_NoFileName
    {
      get { return ResourceManager.GetString("DiNetworkFileCreate_NoFileName", resourceCulture); }
    }

    internal static string DiNetworkFileCreate_SetMailParameters
    {
      get { return ResourceManager.GetString("DiNetworkFileCreate_SetMailParameters", resourceCulture); }
    }

    internal static string DiNetworkFileOpen_AreYouSureReplaceAll
    {
      get { return ResourceManager.GetString("DiNetworkFileOpen_AreYouSureReplaceAll", resourceCulture); }
    }

    internal static string DiNetworkFileOpen_AreYouSureReplaceExisting
    {
      get { return ResourceManager.GetString("DiNetworkFileOpen_AreYouSureReplaceExisting", resourceCulture); }
    }

    internal static string DiNetworkFileOpen_Filter
    {
      get { return ResourceManager.GetString("DiNetworkFileOpen_Filter", resourceCulture); }
    }

    internal static string DiNetworkFileOpen_InvalidFileName
    {
      get { return ResourceManager.GetString("DiNetworkFileOpen_InvalidFileName", resourceCulture); }
    }

    internal static string DiNetworkFileOpen_NotANetworkFile
    {
      get { return ResourceManager.GetString("DiNetworkFileOpen_NotANetworkFile", resourceCulture); }
    }

    internal static string DiNetworkFile_InvalidEMailAddress
    {
      get { return ResourceManager.GetString("DiNetworkFile_InvalidEMailAddress", resourceCulture); }
    }

    internal static string DiNewConfigMBus_BaudrateIsNotSelected
    {
      get { return ResourceManager.GetString("DiNewConfigMBus_BaudrateIsNotSelected", resourceCulture); }
    }

    internal static string DiNewConfigMBus_InvalidAddress
    {
      get { return ResourceManager.GetString("DiNewConfigMBus_InvalidAddress", resourceCulture); }
    }

    internal static string DiNewConfigMBus_MeterTypeIsNotSelected
    {
      get { return ResourceManager.GetString("DiNewConfigMBus_MeterTypeIsNotSelected", resourceCulture); }
    }

    internal static string DiNewConfigMBus_NoMeterID
    {
      get { return ResourceManager.GetString("DiNewConfigMBus_NoMeterID", resourceCulture); }
    }

    internal static string DiNewConfigRamar_EmptyTranspID
    {
      get { return ResourceManager.GetString("DiNewConfigRamar_EmptyTranspID", resourceCulture); }
    }

    internal static string DiNewConfigScout_InvalidModAddrFmt
    {
      get { return ResourceManager.GetString("DiNewConfigScout_InvalidModAddrFmt", resourceCulture); }
    }

    internal static string DiNewConfigScout_InvalidRepAddrFmt
    {
      get { return ResourceManager.GetString("DiNewConfigScout_InvalidRepAddrFmt", resourceCulture); }
    }

    internal static string DiNewConfigScout_Repeater1
    {
      get { return ResourceManager.GetString("DiNewConfigScout_Repeater1", resourceCulture); }
    }

    internal static string DiNewConfigScout_Repeater2
    {
      get { return ResourceManager.GetString("DiNewConfigScout_Repeater2", resourceCulture); }
    }

    internal static string DiNewConfigScout_Repeater3
    {
      get { return ResourceManager.GetString("DiNewConfigScout_Repeater3", resourceCulture); }
    }

    internal static string DiOffrouteReadOptionsScout_EmptyValue
    {
      get { return ResourceManager.GetString("DiOffrouteReadOptionsScout_EmptyValue", resourceCulture); }
    }

    internal static string DiPlanningReadManual_InvalidValue
    {
      get { return ResourceManager.GetString("DiPlanningReadManual_InvalidValue", resourceCulture); }
    }

    internal static string DiPlanningReadManual_NoValue
    {
      get { return ResourceManager.GetString("DiPlanningReadManual_NoValue", resourceCulture); }
    }

    internal static string DiPlanningReadManual_Value
    {
      get { return ResourceManager.GetString("DiPlanningReadManual_Value", resourceCulture); }
    }

    internal static string DiReceiveNetworkFiles_EMailAddress
    {
      get { return ResourceManager.GetString("DiReceiveNetworkFiles_EMailAddress", resourceCulture); }
    }

    internal static string DiReceiveNetworkFiles_FileName
    {
      get { return ResourceManager.GetString("DiReceiveNetworkFiles_FileName", resourceCulture); }
    }

    internal static string DiRouteReadManual_FabNoDifferent
    {
      get { return ResourceManager.GetString("DiRouteReadManual_FabNoDifferent", resourceCulture); }
    }

    internal static string DiRouteReadManual_InvalidMeterID
    {
      get { return ResourceManager.GetString("DiRouteReadManual_InvalidMeterID", resourceCulture); }
    }

    internal static string DiRouteReadManual_InvalidValue
    {
      get { return ResourceManager.GetString("DiRouteReadManual_InvalidValue", resourceCulture); }
    }

    internal static string DiRouteReadManual_MeterIdDifferent
    {
      get { return ResourceManager.GetString("DiRouteReadManual_MeterIdDifferent", resourceCulture); }
    }

    internal static string DiRouteReadManual_NotAvailable
    {
      get { return ResourceManager.GetString("DiRouteReadManual_NotAvailable", resourceCulture); }
    }

    internal static string DiRouteReadManual_ReadMeter
    {
      get { return ResourceManager.GetString("DiRouteReadManual_ReadMeter", resourceCulture); }
    }

    internal static string DiRouteReadManual_UpdateMeter
    {
      get { return ResourceManager.GetString("DiRouteReadManual_UpdateMeter", resourceCulture); }
    }

    internal static string DiRouteReadManual_ValueCheckFailed
    {
      get { return ResourceManager.GetString("DiRouteReadManual_ValueCheckFailed", resourceCulture); }
    }

    internal static string DiSetDateTime_DateTimeInvalid
    {
      get { return ResourceManager.GetString("DiSetDateTime_DateTimeInvalid", resourceCulture); }
    }

    internal static string DiSetDateTime_MinimumDate
    {
      get { return ResourceManager.GetString("DiSetDateTime_MinimumDate", resourceCulture); }
    }

    internal static string DiSetDateTime_UpdateDateTime
    {
      get { return ResourceManager.GetString("DiSetDateTime_UpdateDateTime", resourceCulture); }
    }

    internal static string EventScout_BackFlow
    {
      get { return ResourceManager.GetString("EventScout_BackFlow", resourceCulture); }
    }

    internal static string EventScout_BackFlowDuration
    {
      get { return ResourceManager.GetString("EventScout_BackFlowDuration", resourceCulture); }
    }

    internal static string EventScout_BackFlowRate
    {
      get { return ResourceManager.GetString("EventScout_BackFlowRate", resourceCulture); }
    }

    internal static string EventScout_BackFlowVolume
    {
      get { return ResourceManager.GetString("EventScout_BackFlowVolume", resourceCulture); }
    }

    internal static string EventScout_BackwardIndex
    {
      get { return ResourceManager.GetString("EventScout_BackwardIndex", resourceCulture); }
    }

    internal static string EventScout_ExtremeLeakDisap
    {
      get { return ResourceManager.GetString("EventScout_ExtremeLeakDisap", resourceCulture); }
    }

    internal static string EventScout_ExtremeLeakOccur
    {
      get { return ResourceManager.GetString("EventScout_ExtremeLeakOccur", resourceCulture); }
    }

    internal static string EventScout_InvalidTamperingDetDate
    {
      get { return ResourceManager.GetString("EventScout_InvalidTamperingDetDate", resourceCulture); }
    }

    internal static string EventScout_NoMeterAtAddress
    {
      get { return ResourceManager.GetString("EventScout_NoMeterAtAddress", resourceCulture); }
    }

    internal static string EventScout_NoMeterDetected
    {
      get { return ResourceManager.GetString("EventScout_NoMeterDetected", resourceCulture); }
    }

    internal static string EventScout_ReadFault
    {
      get { return ResourceManager.GetString("EventScout_ReadFault", resourceCulture); }
    }

    internal static string EventScout_ResidualLeakDisap
    {
      get { return ResourceManager.GetString("EventScout_ResidualLeakDisap", resourceCulture); }
    }

    internal static string EventScout_ResidualLeakOccur
    {
      get { return ResourceManager.GetString("EventScout_ResidualLeakOccur", resourceCulture); }
    }

    internal static string FoMain_AddLicences
    {
      get { return ResourceManager.GetString("FoMain_AddLicences", resourceCulture); }
    }

    internal static string FoMain_CopiedMeters
    {
      get { return ResourceManager.GetString("FoMain_CopiedMeters", resourceCulture); }
    }

    internal static string FoMain_LicenseInfoMissing
    {
      get { return ResourceManager.GetString("FoMain_LicenseInfoMissing", resourceCulture); }
    }

    internal static string FoMain_LicenseRequired
    {
      get { return ResourceManager.GetString("FoMain_LicenseRequired", resourceCulture); }
    }

    internal static string FoMain_NotRouteReady
    {
      get { return ResourceManager.GetString("FoMain_NotRouteReady", resourceCulture); }
    }

    internal static string FoMain_OffRouteMeters
    {
      get { return ResourceManager.GetString("FoMain_OffRouteMeters", resourceCulture); }
    }

    internal static string FoMain_ReinstallHH
    {
      get { return ResourceManager.GetString("FoMain_ReinstallHH", resourceCulture); }
    }

    internal static string FoMain_RemainingDays
    {
      get { return ResourceManager.GetString("FoMain_RemainingDays", resourceCulture); }
    }

    internal static string FoMain_RouteReady
    {
      get { return ResourceManager.GetString("FoMain_RouteReady", resourceCulture); }
    }

    internal static string FoMain_RoutesCreated
    {
      get { return ResourceManager.GetString("FoMain_RoutesCreated", resourceCulture); }
    }

    internal static string FoMain_TrialExpired
    {
      get { return ResourceManager.GetString("FoMain_TrialExpired", resourceCulture); }
    }

    internal static string FoMain_TrialVersion
    {
      get { return ResourceManager.GetString("FoMain_TrialVersion", resourceCulture); }
    }

    internal static string FoMain_Updated
    {
      get { return ResourceManager.GetString("FoMain_Updated", resourceCulture); }
    }

    internal static string FoPlanningTable_ADDRESS
    {
      get { return ResourceManager.GetString("FoPlanningTable_ADDRESS", resourceCulture); }
    }

    internal static string FoPlanningTable_EventsDESCR
    {
      get { return ResourceManager.GetString("FoPlanningTable_EventsDESCR", resourceCulture); }
    }

    internal static string FoPlanningTable_EventsDT1
    {
      get { return ResourceManager.GetString("FoPlanningTable_EventsDT1", resourceCulture); }
    }

    internal static string FoPlanningTable_EventsDT2
    {
      get { return ResourceManager.GetString("FoPlanningTable_EventsDT2", resourceCulture); }
    }

    internal static string FoPlanningTable_EventsID_EVK
    {
      get { return ResourceManager.GetString("FoPlanningTable_EventsID_EVK", resourceCulture); }
    }

    internal static string FoPlanningTable_EventsID_EVN
    {
      get { return ResourceManager.GetString("FoPlanningTable_EventsID_EVN", resourceCulture); }
    }

    internal static string FoPlanningTable_FABNO
    {
      get { return ResourceManager.GetString("FoPlanningTable_FABNO", resourceCulture); }
    }

    internal static string FoPlanningTable_GPS
    {
      get { return ResourceManager.GetString("FoPlanningTable_GPS", resourceCulture); }
    }

    internal static string FoPlanningTable_LogIsOff
    {
      get { return ResourceManager.GetString("FoPlanningTable_LogIsOff", resourceCulture); }
    }

    internal static string FoPlanningTable_MBusBAUD
    {
      get { return ResourceManager.GetString("FoPlanningTable_MBusBAUD", resourceCulture); }
    }

    internal static string FoPlanningTable_MTRID
    {
      get { return ResourceManager.GetString("FoPlanningTable_MTRID", resourceCulture); }
    }

    internal static string FoPlanningTable_POINTGPS
    {
      get { return ResourceManager.GetString("FoPlanningTable_POINTGPS", resourceCulture); }
    }

    internal static string FoPlanningTable_RamarADDRESS
    {
      get { return ResourceManager.GetString("FoPlanningTable_RamarADDRESS", resourceCulture); }
    }

    internal static string FoPlanningTable_SITEID
    {
      get { return ResourceManager.GetString("FoPlanningTable_SITEID", resourceCulture); }
    }

    internal static string FoPlanningTable_ScoutBackwardVolume
    {
      get { return ResourceManager.GetString("FoPlanningTable_ScoutBackwardVolume", resourceCulture); }
    }

    internal static string FoPlanningTable_ScoutINPUT
    {
      get { return ResourceManager.GetString("FoPlanningTable_ScoutINPUT", resourceCulture); }
    }

    internal static string FoPlanningTable_ScoutMBADDRESS
    {
      get { return ResourceManager.GetString("FoPlanningTable_ScoutMBADDRESS", resourceCulture); }
    }

    internal static string FoPlanningTable_ScoutMeterTYPE
    {
      get { return ResourceManager.GetString("FoPlanningTable_ScoutMeterTYPE", resourceCulture); }
    }

    internal static string FoPlanningTable_ScoutREPEATER1
    {
      get { return ResourceManager.GetString("FoPlanningTable_ScoutREPEATER1", resourceCulture); }
    }

    internal static string FoPlanningTable_ScoutREPEATER2
    {
      get { return ResourceManager.GetString("FoPlanningTable_ScoutREPEATER2", resourceCulture); }
    }

    internal static string FoPlanningTable_ScoutREPEATER3
    {
      get { return ResourceManager.GetString("FoPlanningTable_ScoutREPEATER3", resourceCulture); }
    }

    internal static string FoPlanningTable_TYPE
    {
      get { return ResourceManager.GetString("FoPlanningTable_TYPE", resourceCulture); }
    }

    internal static string FoRSSILevelAlrenoRF_CheckingRSSILevel
    {
      get { return ResourceManager.GetString("FoRSSILevelAlrenoRF_CheckingRSSILevel", resourceCulture); }
    }

    internal static string FoRSSILevelAlrenoRF_CheckingRSSILevelDone
    {
      get { return ResourceManager.GetString("FoRSSILevelAlrenoRF_CheckingRSSILevelDone", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_CardModule
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_CardModule", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_CardRepeater1
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_CardRepeater1", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_InvalidResponse
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_InvalidResponse", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_Module
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_Module", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_Repeater1Module
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_Repeater1Module", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_Repeater1Repeater2
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_Repeater1Repeater2", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_Repeater2Module
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_Repeater2Module", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_Repeater2Repeater3
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_Repeater2Repeater3", resourceCulture); }
    }

    internal static string FoRSSILevelCheck_Repeater3Module
    {
      get { return ResourceManager.GetString("FoRSSILevelCheck_Repeater3Module", resourceCulture); }
    }

    internal static string FoRouteTable_ADC
    {
      get { return ResourceManager.GetString("FoRouteTable_ADC", resourceCulture); }
    }

    internal static string FoRouteTable_ADC_DEV
    {
      get { return ResourceManager.GetString("FoRouteTable_ADC_DEV", resourceCulture); }
    }

    internal static string FoRouteTable_CHANNEL
    {
      get { return ResourceManager.GetString("FoRouteTable_CHANNEL", resourceCulture); }
    }

    internal static string FoRouteTable_COMMENT
    {
      get { return ResourceManager.GetString("FoRouteTable_COMMENT", resourceCulture); }
    }

    internal static string FoRouteTable_COUNTER
    {
      get { return ResourceManager.GetString("FoRouteTable_COUNTER", resourceCulture); }
    }

    internal static string FoRouteTable_CSTNAME
    {
      get { return ResourceManager.GetString("FoRouteTable_CSTNAME", resourceCulture); }
    }

    internal static string FoRouteTable_CSTNO
    {
      get { return ResourceManager.GetString("FoRouteTable_CSTNO", resourceCulture); }
    }

    internal static string FoRouteTable_ChannelFilter
    {
      get { return ResourceManager.GetString("FoRouteTable_ChannelFilter", resourceCulture); }
    }

    internal static string FoRouteTable_CommunicationError
    {
      get { return ResourceManager.GetString("FoRouteTable_CommunicationError", resourceCulture); }
    }

    internal static string FoRouteTable_CommunicationErrors
    {
      get { return ResourceManager.GetString("FoRouteTable_CommunicationErrors", resourceCulture); }
    }

    internal static string FoRouteTable_ContinueWithNext
    {
      get { return ResourceManager.GetString("FoRouteTable_ContinueWithNext", resourceCulture); }
    }

    internal static string FoRouteTable_DT
    {
      get { return ResourceManager.GetString("FoRouteTable_DT", resourceCulture); }
    }

    internal static string FoRouteTable_DelAllConfirm
    {
      get { return ResourceManager.GetString("FoRouteTable_DelAllConfirm", resourceCulture); }
    }

    internal static string FoRouteTable_DelConfirm
    {
      get { return ResourceManager.GetString("FoRouteTable_DelConfirm", resourceCulture); }
    }

    internal static string FoRouteTable_DetConfig
    {
      get { return ResourceManager.GetString("FoRouteTable_DetConfig", resourceCulture); }
    }

    internal static string FoRouteTable_DetExConfig
    {
      get { return ResourceManager.GetString("FoRouteTable_DetExConfig", resourceCulture); }
    }

    internal static string FoRouteTable_DetailsName
    {
      get { return ResourceManager.GetString("FoRouteTable_DetailsName", resourceCulture); }
    }

    internal static string FoRouteTable_DetailsValue
    {
      get { return ResourceManager.GetString("FoRouteTable_DetailsValue", resourceCulture); }
    }

    internal static string FoRouteTable_EditingMeter
    {
      get { return ResourceManager.GetString("FoRouteTable_EditingMeter", resourceCulture); }
    }

    internal static string FoRouteTable_Errors
    {
      get { return ResourceManager.GetString("FoRouteTable_Errors", resourceCulture); }
    }

    internal static string FoRouteTable_ExReading
    {
      get { return ResourceManager.GetString("FoRouteTable_ExReading", resourceCulture); }
    }

    internal static string FoRouteTable_FABNO
    {
      get { return ResourceManager.GetString("FoRouteTable_FABNO", resourceCulture); }
    }

    internal static string FoRouteTable_FilterAll
    {
      get { return ResourceManager.GetString("FoRouteTable_FilterAll", resourceCulture); }
    }

    internal static string FoRouteTable_IfYouNeedTheLog
    {
      get { return ResourceManager.GetString("FoRouteTable_IfYouNeedTheLog", resourceCulture); }
    }

    internal static string FoRouteTable_LOCATION
    {
      get { return ResourceManager.GetString("FoRouteTable_LOCATION", resourceCulture); }
    }

    internal static string FoRouteTable_MAN
    {
      get { return ResourceManager.GetString("FoRouteTable_MAN", resourceCulture); }
    }

    internal static string FoRouteTable_MANUAL
    {
      get { return ResourceManager.GetString("FoRouteTable_MANUAL", resourceCulture); }
    }

    internal static string FoRouteTable_MTRCNF
    {
      get { return ResourceManager.GetString("FoRouteTable_MTRCNF", resourceCulture); }
    }

    internal static string FoRouteTable_MTRID
    {
      get { return ResourceManager.GetString("FoRouteTable_MTRID", resourceCulture); }
    }

    internal static string FoRouteTable_MTRTYPE
    {
      get { return ResourceManager.GetString("FoRouteTable_MTRTYPE", resourceCulture); }
    }

    internal static string FoRouteTable_MetersRead
    {
      get { return ResourceManager.GetString("FoRouteTable_MetersRead", resourceCulture); }
    }

    internal static string FoRouteTable_No
    {
      get { return ResourceManager.GetString("FoRouteTable_No", resourceCulture); }
    }

    internal static string FoRouteTable_NoFilter
    {
      get { return ResourceManager.GetString("FoRouteTable_NoFilter", resourceCulture); }
    }

    internal static string FoRouteTable_POINT
    {
      get { return ResourceManager.GetString("FoRouteTable_POINT", resourceCulture); }
    }

    internal static string FoRouteTable_POINTSEQ
    {
      get { return ResourceManager.GetString("FoRouteTable_POINTSEQ", resourceCulture); }
    }

    internal static string FoRouteTable_PointFilter
    {
      get { return ResourceManager.GetString("FoRouteTable_PointFilter", resourceCulture); }
    }

    internal static string FoRouteTable_ProtocolError
    {
      get { return ResourceManager.GetString("FoRouteTable_ProtocolError", resourceCulture); }
    }

    internal static string FoRouteTable_ProtocolErrors
    {
      get { return ResourceManager.GetString("FoRouteTable_ProtocolErrors", resourceCulture); }
    }

    internal static string FoRouteTable_RDRID
    {
      get { return ResourceManager.GetString("FoRouteTable_RDRID", resourceCulture); }
    }

    internal static string FoRouteTable_RE_COUNTER
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_COUNTER", resourceCulture); }
    }

    internal static string FoRouteTable_RE_DT
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_DT", resourceCulture); }
    }

    internal static string FoRouteTable_RE_FABNO
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_FABNO", resourceCulture); }
    }

    internal static string FoRouteTable_RE_MAN
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_MAN", resourceCulture); }
    }

    internal static string FoRouteTable_RE_MTRCNF
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_MTRCNF", resourceCulture); }
    }

    internal static string FoRouteTable_RE_MTRID
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_MTRID", resourceCulture); }
    }

    internal static string FoRouteTable_RE_UNIT
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_UNIT", resourceCulture); }
    }

    internal static string FoRouteTable_RE_VALUE
    {
      get { return ResourceManager.GetString("FoRouteTable_RE_VALUE", resourceCulture); }
    }

    internal static string FoRouteTable_ReadPointRead
    {
      get { return ResourceManager.GetString("FoRouteTable_ReadPointRead", resourceCulture); }
    }

    internal static string FoRouteTable_Reading
    {
      get { return ResourceManager.GetString("FoRouteTable_Reading", resourceCulture); }
    }

    internal static string FoRouteTable_SEQ
    {
      get { return ResourceManager.GetString("FoRouteTable_SEQ", resourceCulture); }
    }

    internal static string FoRouteTable_SITEID
    {
      get { return ResourceManager.GetString("FoRouteTable_SITEID", resourceCulture); }
    }

    internal static string FoRouteTable_SITENO
    {
      get { return ResourceManager.GetString("FoRouteTable_SITENO", resourceCulture); }
    }

    internal static string FoRouteTable_SITERMK
    {
      get { return ResourceManager.GetString("FoRouteTable_SITERMK", resourceCulture); }
    }

    internal static string FoRouteTable_STATUS
    {
      get { return ResourceManager.GetString("FoRouteTable_STATUS", resourceCulture); }
    }

    internal static string FoRouteTable_STREET
    {
      get { return ResourceManager.GetString("FoRouteTable_STREET", resourceCulture); }
    }

    internal static string FoRouteTable_STREETNO1
    {
      get { return ResourceManager.GetString("FoRouteTable_STREETNO1", resourceCulture); }
    }

    internal static string FoRouteTable_STREETNO2
    {
      get { return ResourceManager.GetString("FoRouteTable_STREETNO2", resourceCulture); }
    }

    internal static string FoRouteTable_ScoutWAKEUPlong
    {
      get { return ResourceManager.GetString("FoRouteTable_ScoutWAKEUPlong", resourceCulture); }
    }

    internal static string FoRouteTable_SiteNotFound
    {
      get { return ResourceManager.GetString("FoRouteTable_SiteNotFound", resourceCulture); }
    }

    internal static string FoRouteTable_StatusFilter
    {
      get { return ResourceManager.GetString("FoRouteTable_StatusFilter", resourceCulture); }
    }

    internal static string FoRouteTable_UNIT
    {
      get { return ResourceManager.GetString("FoRouteTable_UNIT", resourceCulture); }
    }

    internal static string FoRouteTable_VALUE
    {
      get { return ResourceManager.GetString("FoRouteTable_VALUE", resourceCulture); }
    }

    internal static string FoRouteTable_Yes
    {
      get { return ResourceManager.GetString("FoRouteTable_Yes", resourceCulture); }
    }

    internal static string RdtStatus_Alarm
    {
      get { return ResourceManager.GetString("RdtStatus_Alarm", resourceCulture); }
    }

    internal static string RdtStatus_Comment
    {
      get { return ResourceManager.GetString("RdtStatus_Comment", resourceCulture); }
    }

    internal static string RdtStatus_None
    {
      get { return ResourceManager.GetString("RdtStatus_None", resourceCulture); }
    }

    internal static string RdtStatus_OK
    {
      get { return ResourceManager.GetString("RdtStatus_OK", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_AlrenoRFAntenna
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_AlrenoRFAntenna", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_Attempt
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_Attempt", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_BUPOnly
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_BUPOnly", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_BUPReceived
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_BUPReceived", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_CanceledByUser
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_CanceledByUser", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_CheckSIRTOn
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_CheckSIRTOn", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ConnectingSIRT
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ConnectingSIRT", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_DeactivatingSIRT
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_DeactivatingSIRT", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_DoNotShowNextTime
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_DoNotShowNextTime", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_DoYouWantChangeThisSetting
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_DoYouWantChangeThisSetting", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_EncryptedWithOtherKey
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_EncryptedWithOtherKey", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_EncryptionKey
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_EncryptionKey", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ExternalIsActive
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ExternalIsActive", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_From
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_From", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_InternalIsActive
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_InternalIsActive", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_InvalidEncryptionKey
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_InvalidEncryptionKey", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_InvalidKey
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_InvalidKey", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_LogContent
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_LogContent", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_LoggerReceived
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_LoggerReceived", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_LoggerRequestFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_LoggerRequestFailed", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ModuleEncrypted
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ModuleEncrypted", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ModuleNotEncrypted
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ModuleNotEncrypted", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_NoAnswer
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_NoAnswer", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_NotAvailable
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_NotAvailable", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_OpenChannelFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_OpenChannelFailed", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_PAMPoolFullTimeoutReset
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_PAMPoolFullTimeoutReset", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingAllMeters
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingAllMeters", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingAllOffRoute
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingAllOffRoute", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingAllRoute
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingAllRoute", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingByOrder
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingByOrder", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingDataLogger
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingDataLogger", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingDataLoggerSuccessful
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingDataLoggerSuccessful", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingFDR
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingFDR", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingFDRSuccessful
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingFDRSuccessful", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingOffRouteFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingOffRouteFailed", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingOffRouteSuccessful
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingOffRouteSuccessful", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingOneMeter
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingOneMeter", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingOneOffRoute
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingOneOffRoute", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingOneRoute
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingOneRoute", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingOutOfOrder
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingOutOfOrder", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingRouteFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingRouteFailed", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReadingRouteSuccessful
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReadingRouteSuccessful", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_Received
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_Received", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_ReconnectFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_ReconnectFailed", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_SEMIReceived
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_SEMIReceived", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_SEMIRequestFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_SEMIRequestFailed", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_SEMIWasLost
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_SEMIWasLost", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_SIRTActivationFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_SIRTActivationFailed", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_SIRTBatteryGoesDown
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_SIRTBatteryGoesDown", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_StoredValuesProgressReading
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_StoredValuesProgressReading", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_TimeoutProlonged
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_TimeoutProlonged", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_WaitingForResponse
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_WaitingForResponse", resourceCulture); }
    }

    internal static string ReadingManagerAlrenoRF_WakeUpFailed
    {
      get { return ResourceManager.GetString("ReadingManagerAlrenoRF_WakeUpFailed", resourceCulture); }
    }

    internal static string ReadingManagerFlag_Address
    {
      get { return ResourceManager.GetString("ReadingManagerFlag_Address", resourceCulture); }
    }

    internal static string ReadingManagerFlag_NoMeterResponse
    {
      get { return ResourceManager.GetString("ReadingManagerFlag_NoMeterResponse", resourceCulture); }
    }

    internal static string ReadingManagerManual_ManualReadout
    {
      get { return ResourceManager.GetString("ReadingManagerManual_ManualReadout", resourceCulture); }
    }

    internal static string ReadingManagerRamar_MeterOff
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_MeterOff", resourceCulture); }
    }

    internal static string ReadingManagerRamar_MeterUnit
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_MeterUnit", resourceCulture); }
    }

    internal static string ReadingManagerRamar_Multiplier
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_Multiplier", resourceCulture); }
    }

    internal static string ReadingManagerRamar_MultiplierUnit
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_MultiplierUnit", resourceCulture); }
    }

    internal static string ReadingManagerRamar_NoAddress
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_NoAddress", resourceCulture); }
    }

    internal static string ReadingManagerRamar_NoTransponderResponse
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_NoTransponderResponse", resourceCulture); }
    }

    internal static string ReadingManagerRamar_PulseOff
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_PulseOff", resourceCulture); }
    }

    internal static string ReadingManagerRamar_TransponderID
    {
      get { return ResourceManager.GetString("ReadingManagerRamar_TransponderID", resourceCulture); }
    }

    internal static string ReadingManagerScout_MissingMeterID
    {
      get { return ResourceManager.GetString("ReadingManagerScout_MissingMeterID", resourceCulture); }
    }

    internal static string ReadingManagerScout_rsMissingFabNo
    {
      get { return ResourceManager.GetString("ReadingManagerScout_rsMissingFabNo", resourceCulture); }
    }

    internal static string ReadingManagerScout_rsPulseCount
    {
      get { return ResourceManager.GetString("ReadingManagerScout_rsPulseCount", resourceCulture); }
    }

    internal static string ReadingManager_DataLogger
    {
      get { return ResourceManager.GetString("ReadingManager_DataLogger", resourceCulture); }
    }

    internal static string ReadingManager_DefaultPoint
    {
      get { return ResourceManager.GetString("ReadingManager_DefaultPoint", resourceCulture); }
    }

    internal static string ReadingManager_DefaultRoute
    {
      get { return ResourceManager.GetString("ReadingManager_DefaultRoute", resourceCulture); }
    }

    internal static string ReadingManager_MonthlyValues
    {
      get { return ResourceManager.GetString("ReadingManager_MonthlyValues", resourceCulture); }
    }

    internal static string ReadingManager_NoMeter
    {
      get { return ResourceManager.GetString("ReadingManager_NoMeter", resourceCulture); }
    }

    internal static string ReadingManager_NoMeterDetected
    {
      get { return ResourceManager.GetString("ReadingManager_NoMeterDetected", resourceCulture); }
    }

    internal static string ReadingManager_ReadoutFailed
    {
      get { return ResourceManager.GetString("ReadingManager_ReadoutFailed", resourceCulture); }
    }

    internal static string ReadingManager_SiteID
    {
      get { return ResourceManager.GetString("ReadingManager_SiteID", resourceCulture); }
    }

    internal static string ReadingResultAlreno_ReqMeterNotDetected
    {
      get { return ResourceManager.GetString("ReadingResultAlreno_ReqMeterNotDetected", resourceCulture); }
    }

    internal static string ReadingResultAlreno_UnsupportedMeterType
    {
      get { return ResourceManager.GetString("ReadingResultAlreno_UnsupportedMeterType", resourceCulture); }
    }

    internal static string ReadingResultMBus_AccessNo
    {
      get { return ResourceManager.GetString("ReadingResultMBus_AccessNo", resourceCulture); }
    }

    internal static string ReadingResultMBus_BaudRate
    {
      get { return ResourceManager.GetString("ReadingResultMBus_BaudRate", resourceCulture); }
    }

    internal static string ReadingResultMBus_Counter
    {
      get { return ResourceManager.GetString("ReadingResultMBus_Counter", resourceCulture); }
    }

    internal static string ReadingResultMBus_DeviceNo
    {
      get { return ResourceManager.GetString("ReadingResultMBus_DeviceNo", resourceCulture); }
    }

    internal static string ReadingResultMBus_Manufacturer
    {
      get { return ResourceManager.GetString("ReadingResultMBus_Manufacturer", resourceCulture); }
    }

    internal static string ReadingResultMBus_MeasuredMedium
    {
      get { return ResourceManager.GetString("ReadingResultMBus_MeasuredMedium", resourceCulture); }
    }

    internal static string ReadingResultMBus_MeterID
    {
      get { return ResourceManager.GetString("ReadingResultMBus_MeterID", resourceCulture); }
    }

    internal static string ReadingResultMBus_MeterType
    {
      get { return ResourceManager.GetString("ReadingResultMBus_MeterType", resourceCulture); }
    }

    internal static string ReadingResultMBus_MeterVersion
    {
      get { return ResourceManager.GetString("ReadingResultMBus_MeterVersion", resourceCulture); }
    }

    internal static string ReadingResultMBus_PrimaryAddress
    {
      get { return ResourceManager.GetString("ReadingResultMBus_PrimaryAddress", resourceCulture); }
    }

    internal static string ReadingResultMBus_ReceivedDataDamaged
    {
      get { return ResourceManager.GetString("ReadingResultMBus_ReceivedDataDamaged", resourceCulture); }
    }

    internal static string ReadingResultMBus_Signature
    {
      get { return ResourceManager.GetString("ReadingResultMBus_Signature", resourceCulture); }
    }

    internal static string ReadingResultMBus_Status
    {
      get { return ResourceManager.GetString("ReadingResultMBus_Status", resourceCulture); }
    }

    internal static string ReadingResultMBus_StorageNo
    {
      get { return ResourceManager.GetString("ReadingResultMBus_StorageNo", resourceCulture); }
    }

    internal static string ReadingResultMBus_TariffNo
    {
      get { return ResourceManager.GetString("ReadingResultMBus_TariffNo", resourceCulture); }
    }

    internal static string ReadingResultManual_FabNo
    {
      get { return ResourceManager.GetString("ReadingResultManual_FabNo", resourceCulture); }
    }

    internal static string ReadingResultManual_MeterID
    {
      get { return ResourceManager.GetString("ReadingResultManual_MeterID", resourceCulture); }
    }

    internal static string ReadingResultManual_MeterType
    {
      get { return ResourceManager.GetString("ReadingResultManual_MeterType", resourceCulture); }
    }

    internal static string ReadingResultManual_Value
    {
      get { return ResourceManager.GetString("ReadingResultManual_Value", resourceCulture); }
    }

    internal static string ReadingResultRamar_Flags
    {
      get { return ResourceManager.GetString("ReadingResultRamar_Flags", resourceCulture); }
    }

    internal static string ReadingResultRamar_NoRemoteAnswer
    {
      get { return ResourceManager.GetString("ReadingResultRamar_NoRemoteAnswer", resourceCulture); }
    }

    internal static string ReadingResultRamar_PulseCount
    {
      get { return ResourceManager.GetString("ReadingResultRamar_PulseCount", resourceCulture); }
    }

    internal static string ReadingResultScout_Address
    {
      get { return ResourceManager.GetString("ReadingResultScout_Address", resourceCulture); }
    }

    internal static string ReadingResultScout_ConnectedMeter
    {
      get { return ResourceManager.GetString("ReadingResultScout_ConnectedMeter", resourceCulture); }
    }

    internal static string ReadingResultScout_Error
    {
      get { return ResourceManager.GetString("ReadingResultScout_Error", resourceCulture); }
    }

    internal static string ReadingResultScout_FabNO
    {
      get { return ResourceManager.GetString("ReadingResultScout_FabNO", resourceCulture); }
    }

    internal static string ReadingResultScout_Index
    {
      get { return ResourceManager.GetString("ReadingResultScout_Index", resourceCulture); }
    }

    internal static string ReadingResultScout_Input
    {
      get { return ResourceManager.GetString("ReadingResultScout_Input", resourceCulture); }
    }

    internal static string ReadingResultScout_LastLogTimestamp
    {
      get { return ResourceManager.GetString("ReadingResultScout_LastLogTimestamp", resourceCulture); }
    }

    internal static string ReadingResultScout_LogOnceAMonth
    {
      get { return ResourceManager.GetString("ReadingResultScout_LogOnceAMonth", resourceCulture); }
    }

    internal static string ReadingResultScout_LogOnceAWeek
    {
      get { return ResourceManager.GetString("ReadingResultScout_LogOnceAWeek", resourceCulture); }
    }

    internal static string ReadingResultScout_LogPeriod
    {
      get { return ResourceManager.GetString("ReadingResultScout_LogPeriod", resourceCulture); }
    }

    internal static string ReadingResultScout_LogValues
    {
      get { return ResourceManager.GetString("ReadingResultScout_LogValues", resourceCulture); }
    }

    internal static string ReadingResultScout_MBusAddress
    {
      get { return ResourceManager.GetString("ReadingResultScout_MBusAddress", resourceCulture); }
    }

    internal static string ReadingResultScout_MeterID
    {
      get { return ResourceManager.GetString("ReadingResultScout_MeterID", resourceCulture); }
    }

    internal static string ReadingResultScout_MeterType
    {
      get { return ResourceManager.GetString("ReadingResultScout_MeterType", resourceCulture); }
    }

    internal static string ReadingResultScout_ModuleType
    {
      get { return ResourceManager.GetString("ReadingResultScout_ModuleType", resourceCulture); }
    }

    internal static string ReadingResultScout_PulseWeight
    {
      get { return ResourceManager.GetString("ReadingResultScout_PulseWeight", resourceCulture); }
    }

    internal static string ReadingResultScout_RSSILevel
    {
      get { return ResourceManager.GetString("ReadingResultScout_RSSILevel", resourceCulture); }
    }

    internal static string ReadingResultScout_Repeater
    {
      get { return ResourceManager.GetString("ReadingResultScout_Repeater", resourceCulture); }
    }

    internal static string ReadingResultScout_ScoutUnit
    {
      get { return ResourceManager.GetString("ReadingResultScout_ScoutUnit", resourceCulture); }
    }

    internal static string ReadingResultScout_UnkPulseWeight
    {
      get { return ResourceManager.GetString("ReadingResultScout_UnkPulseWeight", resourceCulture); }
    }

    internal static string ReadingResultScout_Unknown
    {
      get { return ResourceManager.GetString("ReadingResultScout_Unknown", resourceCulture); }
    }

    internal static string ReadingResultScout_Value
    {
      get { return ResourceManager.GetString("ReadingResultScout_Value", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_AfterDecryption
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_AfterDecryption", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_BackwardVolume
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_BackwardVolume", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_BatteryEnd
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_BatteryEnd", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_ClearingPAMStack
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_ClearingPAMStack", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_DecryptionFails
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_DecryptionFails", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_DriverVersion
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_DriverVersion", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_FirmwareDate
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_FirmwareDate", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_FirmwareInfo
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_FirmwareInfo", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_FirmwareVersion
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_FirmwareVersion", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_HardwareDate
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_HardwareDate", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_HardwareVersion
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_HardwareVersion", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_IDInfo
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_IDInfo", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_NoSEMIReceived
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_NoSEMIReceived", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_ReadingProcessingFailed
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_ReadingProcessingFailed", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_ReadingSIRTBatteryLevel
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_ReadingSIRTBatteryLevel", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_ReadingSIRTID
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_ReadingSIRTID", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_ReadingVersionInfo
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_ReadingVersionInfo", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_SendingPAM
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_SendingPAM", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_WaitingForSEMI
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_WaitingForSEMI", resourceCulture); }
    }

    internal static string VelleriaProtocolAlrenoRF_WriteConfigFailed
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlrenoRF_WriteConfigFailed", resourceCulture); }
    }

    internal static string VelleriaProtocolAlreno_ReadingMeters
    {
      get { return ResourceManager.GetString("VelleriaProtocolAlreno_ReadingMeters", resourceCulture); }
    }

    internal static string VelleriaProtocolRamar_HandtrackInit
    {
      get { return ResourceManager.GetString("VelleriaProtocolRamar_HandtrackInit", resourceCulture); }
    }

    internal static string VelleriaProtocolRamar_ReadingAllMeters
    {
      get { return ResourceManager.GetString("VelleriaProtocolRamar_ReadingAllMeters", resourceCulture); }
    }

    internal static string VelleriaProtocolRamar_ReadingMeter
    {
      get { return ResourceManager.GetString("VelleriaProtocolRamar_ReadingMeter", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_Address
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_Address", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_AdjustFabNo
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_AdjustFabNo", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_AdjustFailedFabNo
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_AdjustFailedFabNo", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_AdjustFailedMeterID
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_AdjustFailedMeterID", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_AdjustMeterID
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_AdjustMeterID", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_AfterCorrection
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_AfterCorrection", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_AutoAdaptionModeOff
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_AutoAdaptionModeOff", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_AutoAdaptionModeOn
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_AutoAdaptionModeOn", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_CheckAddressAndRSSI
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_CheckAddressAndRSSI", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_CheckMBusModuleConfig
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_CheckMBusModuleConfig", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_CheckPortSettings
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_CheckPortSettings", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_CheckRSSI
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_CheckRSSI", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_FabNoCorrect
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_FabNoCorrect", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_FeatureSkipped
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_FeatureSkipped", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_FeatureSkippedFabNo
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_FeatureSkippedFabNo", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_FeatureSkippedMeterID
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_FeatureSkippedMeterID", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_Firmware
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_Firmware", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_InvalidSerialPortName
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_InvalidSerialPortName", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_LoggerUpdateFailed
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_LoggerUpdateFailed", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_MBusMeterDoesntAnswer
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_MBusMeterDoesntAnswer", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_MeterIDCorrect
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_MeterIDCorrect", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_MeterIDFabNoCorrect
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_MeterIDFabNoCorrect", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_NoRemoteAnswer
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_NoRemoteAnswer", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_NoWavecard
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_NoWavecard", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_OriginalValues
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_OriginalValues", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_PolluAllTelegrams
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_PolluAllTelegrams", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_PulseWeightUpdateFailed
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_PulseWeightUpdateFailed", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingAllMeters
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingAllMeters", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingAutoAdaptionMode
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingAutoAdaptionMode", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingEvents
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingEvents", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingFabNo
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingFabNo", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingFirmwareVersion
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingFirmwareVersion", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingIndex
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingIndex", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingLoggerSetting
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingLoggerSetting", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingMBusMeterData
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingMBusMeterData", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingMBusMeterList
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingMBusMeterList", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingMeterID
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingMeterID", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingMeterList
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingMeterList", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingMonthVals
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingMonthVals", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingMonthValsAB
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingMonthValsAB", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingMonthValsCD
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingMonthValsCD", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingUnit
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingUnit", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadingWakeupPeriod
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadingWakeupPeriod", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ReadoutFailed
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ReadoutFailed", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_RemoteModuleDoesNotRespond
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_RemoteModuleDoesNotRespond", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ServiceFeatureMeterID
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ServiceFeatureMeterID", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ServiceFeatureR1Logger
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ServiceFeatureR1Logger", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_ServiceFeatureR1Weight
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_ServiceFeatureR1Weight", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_UpdatingLogger
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_UpdatingLogger", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_UpdatingPulseWeight
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_UpdatingPulseWeight", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WavecardInitialization
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WavecardInitialization", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WavecardInitializationFailed
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WavecardInitializationFailed", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WavecardInitialized
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WavecardInitialized", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WavecardReset
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WavecardReset", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WavecardTestOK
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WavecardTestOK", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WritingAutoAdaptionFailed
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WritingAutoAdaptionFailed", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WritingAutoAdaptionMode
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WritingAutoAdaptionMode", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WritingFabNo
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WritingFabNo", resourceCulture); }
    }

    internal static string VelleriaScoutProtocol_WritingMeterID
    {
      get { return ResourceManager.GetString("VelleriaScoutProtocol_WritingMeterID", resourceCulture); }
    }
  }
}
