/*
 * Wraps a 32-bit device address and maps each listed address to a fixed data length in bytes and
 * to a readable label. Callers turn a UInt32 into the struct through the implicit conversion. They
 * ask DataLength how many bytes belong at that address, then convert back to UInt32 wherever a
 * plain number is needed. ToString writes eight hex digits followed by the label. Parse inverts
 * that by searching the text for one of the label constants, and falls back to reading the text as
 * a bare hex number. Each address appears as a named constant, as a literal case in DataLength and
 * as a literal case in ToString, and its label text also appears in Parse, so adding or moving an
 * address means editing all four places together.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    /// <summary>
    /// Value type holding a single UInt32 and nothing else, so two instances built from the same
    /// number behave identically. A default instance holds zero, which matches no case: DataLength
    /// reports 1 byte for it and ToString shows "00000000". No equality operators are declared
    /// here, so comparing an instance with the constants goes through the implicit conversion to
    /// UInt32.
    /// </summary>
    public struct SIRTCtrlAddress
    {
        /// <summary>
        /// Label texts for the first flash block, starting at FlashD00_Checksum. Parse finds an
        /// address by searching its input for these exact strings with String.IndexOf(string),
        /// which compares case-sensitively under the current culture. ToString writes the same
        /// words after the hex prefix. Editing a text here without editing the matching case in
        /// ToString means ToString output for that address is no longer recognised by Parse as a
        /// label. Parse then falls back to hex parsing, and that fails on the label text.
        /// </summary>
        public const string rsFlashD00_Checksum = "FLASH_D00 - Checksum of Info D";
        public const string rsFlashD02_OptionalInfo1 = "FLASH_D02 - Optional Info 1";
        public const string rsFlashD16_FactoryRadioID = "FLASH_D16 - Factory / RadioID";
        public const string rsFlashD20_HardwareVersion = "FLASH_D20 - Hardware Version";
        public const string rsFlashD24_HardwareDate = "FLASH_D24 - Hardware Date";
        public const string rsFlashD28_OptionalInfo2 = "FLASH_D28 - Optional Info 2";
        public const string rsFlashD32_IDNumberA = "FLASH_D32 - ID number A";
        public const string rsFlashD40_IDNumberB = "FLASH_D40 - ID number B";
        public const string rsFlashD48_IDInfoString = "FLASH_D48 - ID Info String";
        public const string rsFlashD64_IDString = "FLASH_D64 - ID String";
        public const string rsFlashD96_SAPString = "FLASH_D96 - SAP String";
        public const string rsFlashD108_AuthorString = "FLASH_D108 - Author String";
        public const string rsFlashD112_CompanyString = "FLASH_D112 - Company String";

        /// <summary>
        /// Label texts for the second flash block, starting at FlashC00_Checksum. They play the
        /// same role as the first block's texts: Parse searches input for them, and ToString must
        /// write the identical wording for a round trip to work.
        /// </summary>
        public const string rsFlashC00_Checksum = "FLASH_C00 - Checksum of Info C";
        public const string rsFlashC02_TempLowLimitCharging = "FLASH_C02 - Temperature Low Limit of Charging";
        public const string rsFlashC03_TempHighLimitCharging = "FLASH_C03 - Temperature High Limit of Charging";
        public const string rsFlashC04_TempLowLimitOperating = "FLASH_C04 - Temperature Low Limit of Operating";
        /// <summary>
        /// The text of rsFlashC05_TempLowLimitOperating reads "High Limit of Operating". ToString
        /// writes the same wording for 0x11001885, so ToString output for that address still parses
        /// back to FlashC05_TempLowLimitOperating. Rename the constant or change its text only
        /// together with its ToString case.
        /// </summary>
        public const string rsFlashC05_TempLowLimitOperating = "FLASH_C05 - Temperature High Limit of Operating";
        public const string rsFlashC06_AkkumulatorCapacity = "FLASH_C06 - Akkumulator Capacity";
        public const string rsFlashC08_MaxChgTime60mA = "FLASH_C08 - Max Charge Time on 60 mA";
        public const string rsFlashC10_MaxChgTime200mA = "FLASH_C10 - Max Charge Time on 200 mA";
        public const string rsFlashC12_MaxChgTime400mA = "FLASH_C12 - Max Charge Time on 400 mA";
        public const string rsFlashC14_MaxChgTime800mA = "FLASH_C14 - Max Charge Time on 800 mA";
        public const string rsFlashC16_ChargeRequiredVoltage = "FLASH_C16 - Charge Required Voltage";
        public const string rsFlashC18_ChargeRequiredCapacity = "FLASH_C18 - Charge Required Capacity";
        public const string rsFlashC19_MinOfEqualStates = "FLASH_C19 - Minimum of Equal States";
        public const string rsFlashC20_RFChipInfo = "FLASH_C20 - RF Chip Info";
        public const string rsFlashC22_SwitchOffVoltage = "FLASH_C22 - Switch Off Voltage";
        public const string rsFlashC24_MaxAccuVoltage = "FLASH_C24 - Max Accu Voltage";
        public const string rsFlashC26_MaxOfChargeCounts = "FLASH_C26 - Maximum of Charge Counts";
        public const string rsFlashC27_MaxOfOperatingCounts = "FLASH_C27 - Maximum of Operating Counts";
        public const string rsFlashC28_MaxOfLimitsChargeTemp = "FLASH_C28 - Max Difference of Limits Charge Temp";
        public const string rsFlashC29_MaxOfLimitsOperatingTemp = "FLASH_C29 - Max Difference of Limits Operating Temp";
        public const string rsFlashC30_HysterOfLimitsChargeTemp = "FLASH_C30 - Hysteresis of Limits Charge Temp";
        public const string rsFlashC31_HysterOfLimitsOperTemp = "FLASH_C31 - Hysteresis of Limits Operating Temp";

        /// <summary>
        /// Label texts for the firmware flash block, starting at FlashP00_ChecksumFirmware. Parse
        /// tests them after both info blocks and before the test-command and CTRL labels.
        /// </summary>
        public const string rsFlashP00_ChecksumFirmware = "FLASH_P00 - Checksum of Firmware";
        public const string rsFlashP02_CompanyID = "FLASH_P02 - Company ID";
        public const string rsFlashP04_FirmwareVersion = "FLASH_P04 - Firmware Version";
        public const string rsFlashP08_FirmwareDate = "FLASH_P08 - Firmware Date";
        public const string rsFlashP12_IRQThresholdData = "FLASH_P12 - IRQ Threshold Data";
        public const string rsFlashP14_FirmwareInfo = "FLASH_P14 - Firmware optional Info";

        /// <summary>
        /// Label texts for the control registers. Each starts with a tag such as "CTRL_04",
        /// followed by a description. Parse matches the whole text, tag and description together,
        /// not the tag alone.
        /// </summary>
        public const string rsCTRL00_MainOperating = "CTRL_00 - Main Operating";
        public const string rsCTRL01_Bluetooth = "CTRL_01 - Bluetooth";
        public const string rsCTRL02_RadioModesModule1 = "CTRL_02 - Radio Modes Module 1";
        public const string rsCTRL03_RadioModesModule2 = "CTRL_03 - Radio Modes Module 2";
        public const string rsCTRL04_TimeOutPam = "CTRL_04 - Timeout PAM";
        public const string rsCTRL05_TimeWakeUp = "CTRL_05 - Time Wake-up";
        public const string rsCTRL06_USB = "CTRL_06 - USB";
        public const string rsCTRL07_PowerSaveTimeout = "CTRL_07 - Power Save Timeout";
        public const string rsCTRL08_SIRTCalibration = "CTRL_08 - SIRT Calibration";
        public const string rsCTRL09_Charging = "CTRL_09 - Charging";
        public const string rsCTRL10_ResetErrors1 = "CTRL_10 - Reset Errors 1";
        public const string rsCTRL11_ResetErrors2 = "CTRL_11 - Reset Errors 2";
        public const string rsCTRL28_AdminPassword = "CTRL_28 - Admin Password";

        /// <summary>
        /// Label texts for the status registers. The tag numbers skip values such as 37 and 39
        /// because the preceding entries span two bytes. The numeric constants below repeat the
        /// same sequence.
        /// </summary>
        public const string rsSTATUS00_SystemError1 = "STATUS_00 - System Error 1";
        public const string rsSTATUS01_SystemError2 = "STATUS_01 - System Error 2";
        public const string rsSTATUS02_SystemError3 = "STATUS_02 - System Error 3";
        public const string rsSTATUS03_ChargeError1 = "STATUS_03 - Charge Error 1";
        public const string rsSTATUS04_ChargeError2 = "STATUS_04 - Charge Error 2";
        public const string rsSTATUS05_USBError1 = "STATUS_05 - USB Error 1";
        public const string rsSTATUS06_USBError2 = "STATUS_06 - USB Error 2";
        public const string rsSTATUS07_BluetoothError1 = "STATUS_07 - Bluetooth Error 1";
        public const string rsSTATUS08_BluetoothError2 = "STATUS_08 - Bluetooth Error 2";
        public const string rsSTATUS09_I2CError = "STATUS_09 - I2C Error";
        public const string rsSTATUS10_ADConverterError = "STATUS_10 - AD-Converter Error";
        public const string rsSTATUS11_RFModule1Error = "STATUS_11 - RF-Module1 Error";
        public const string rsSTATUS12_RFModule2Error = "STATUS_12 - RF-Module2 Error";
        public const string rsSTATUS13_SystemStatus1 = "STATUS_13 - System Status_1";
        public const string rsSTATUS14_SystemStatus2 = "STATUS_14 - System Status_2";
        public const string rsSTATUS15_SystemStatus3 = "STATUS_15 - System Status_3";
        public const string rsSTATUS16_SystemStatus4 = "STATUS_16 - System Status_4";
        public const string rsSTATUS17_ChargeStatus1 = "STATUS_17 - Charge Status_1";
        public const string rsSTATUS18_ChargeStatus2 = "STATUS_18 - Charge Status_2";
        public const string rsSTATUS19_ChargeStatus3 = "STATUS_19 - Charge Status_3";
        public const string rsSTATUS20_ChargeStatus4 = "STATUS_20 - Charge Status_4";
        public const string rsSTATUS21_USBStatus1 = "STATUS_21 - USB Status_1";
        public const string rsSTATUS22_USBStatus2 = "STATUS_22 - USB Status_2";
        public const string rsSTATUS23_USBStatus3 = "STATUS_23 - USB Status_3";
        public const string rsSTATUS24_USBStatus4 = "STATUS_24 - USB Status_4";
        public const string rsSTATUS25_BluetoothStatus1 = "STATUS_25 - Bluetooth Status_1";
        public const string rsSTATUS26_BluetoothStatus2 = "STATUS_26 - Bluetooth Status_2";
        public const string rsSTATUS27_BluetoothStatus3 = "STATUS_27 - Bluetooth Status_3";
        public const string rsSTATUS28_EEPROMStatus1 = "STATUS_28 - EEPROM Status_1";
        public const string rsSTATUS29_RFModule1Status = "STATUS_29 - RF-Module1 Status";
        public const string rsSTATUS30_RFModule2Status = "STATUS_30 - RF-Module2 Status";
        public const string rsSTATUS31_ADConverterStatus = "STATUS_31 - AD Converter Status";
        public const string rsSTATUS32_CommandFIFOStatus = "STATUS_32 - Command FIFO Status";
        public const string rsSTATUS33_OutputFIFOStatus = "STATUS_33 - Output FIFO Status";
        public const string rsSTATUS34_LastTestCommandRFModule1 = "STATUS_34 - Last Test Command RF-Module1";
        public const string rsSTATUS35_LastTestCommandRFModule2 = "STATUS_35 - Last Test Command RF-Module2";
        public const string rsSTATUS36_ChargeTimer = "STATUS_36 - Charge Timer";
        public const string rsSTATUS38_USBVoltage = "STATUS_38 - USB Voltage";
        public const string rsSTATUS40_MSPVoltage = "STATUS_40 - MSP Voltage";
        public const string rsSTATUS42_AccuVoltage = "STATUS_42 - Accu Voltage";
        public const string rsSTATUS44_AccuCurrent = "STATUS_44 - Accu Current";
        public const string rsSTATUS46_STWConverts = "STATUS_46 - STW Convertse";
        public const string rsSTATUS48_AccuCapacitymAh = "STATUS_48 - Accu Capacity mAh";
        public const string rsSTATUS50_AccuCapacityPrc = "STATUS_50 - Accu Capacity %";
        public const string rsSTATUS51_TemperatureOfLM = "STATUS_51 - Temperature of LM";
        public const string rsSTATUS52_TemperatureOfMSP = "STATUS_52 - Temperature of MSP";
        public const string rsSTATUS53_LastHostCommand = "STATUS_53 - Last Host command (Bluetooth)";
        public const string rsSTATUS54_TransferredBytes = "STATUS_54 - Transferred Bytes (Duty Cycle)";
        public const string rsSTATUS56_AccuChargeController = "STATUS_56 - Accu Capacity Charge Controller";
        public const string rsSTATUS60_ElapsedSeconds = "STATUS_60 - Elapsed Seconds";

        /// <summary>
        /// Label texts for the parameter registers. Parse checks them last, so a text added here
        /// that happened to contain an earlier label would never be reached.
        /// </summary>
        public const string rsParam00_ResetCount = "Param_00 - Reset Count";
        public const string rsParam02_VirginRegister = "Param_02 - Virgin Register";
        public const string rsParam04_USBVoltMeasurSlope = "Param_04 - USB Voltage Measuring Slope";
        public const string rsParam06_USBVoltMeasurOffset = "Param_06 - USB Voltage Measuring Offset";
        public const string rsParam08_ADCValue36 = "Param_08 - ADC Value 3.6 V";
        public const string rsParam10_ADCValue46 = "Param_10 - ADC Value 4.6 V";
        public const string rsParam12_TempMeasurOffset = "Param_12 - Temperature Measuring Offset";
        public const string rsParam13_SystemState = "Param_13 - System State";
        public const string rsParam14_BatteryExchCount = "Param_14 - Battery Exchange Counter";
        public const string rsParam16_BluetoothAddress = "Param_16 - Bluetooth Address";

        /// <summary>
        /// Labels for the two test-command addresses carry no separate description. ToString writes
        /// exactly these words after the hex prefix, and Parse finds them before it tests any CTRL
        /// label.
        /// </summary>
        public const string rsTEST_CMD_MOD1 = "TEST_CMD_MOD1";
        public const string rsTEST_CMD_MOD2 = "TEST_CMD_MOD2";

        /// <summary>
        /// The only state in the struct. Only the private constructor writes it, and no member
        /// changes it afterwards, so an instance never changes once created.
        /// </summary>
        private UInt32 _Value;

        /// <summary>
        /// First flash block, based at 0x11001800. The number in each name is the byte offset from
        /// FlashD00_Checksum written in decimal. For example, D16 is 0x11001810, and 0x10 is 16;
        /// D108 is 0x1100186C, and 0x6C is 108. With the lengths from DataLength the entries cover
        /// the range without gaps: D112 at offset 0x70 with 16 bytes ends at 0x1100187F, directly
        /// before FlashC00_Checksum.
        /// </summary>
        public const UInt32 FlashD00_Checksum = 0x11001800U;
        public const UInt32 FlashD02_OptionalInfo1 = 0x11001802U;
        public const UInt32 FlashD16_FactoryRadioID = 0x11001810U;
        public const UInt32 FlashD20_HardwareVersion = 0x11001814U;
        public const UInt32 FlashD24_HardwareDate = 0x11001818U;
        public const UInt32 FlashD28_OptionalInfo2 = 0x1100181CU;
        public const UInt32 FlashD32_IDNumberA = 0x11001820U;
        public const UInt32 FlashD40_IDNumberB = 0x11001828U;
        public const UInt32 FlashD48_IDInfoString = 0x11001830U;
        public const UInt32 FlashD64_IDString = 0x11001840U;
        public const UInt32 FlashD96_SAPString = 0x11001860U;
        public const UInt32 FlashD108_AuthorString = 0x1100186CU;
        public const UInt32 FlashD112_CompanyString = 0x11001870U;

        /// <summary>
        /// Second flash block, based at 0x11001880, with the same naming rule: C19 is 0x11001893,
        /// and 0x93 minus 0x80 is 0x13, which is 19. Single-byte and two-byte entries alternate.
        /// DataLength's lengths place each entry's end directly before the next listed address, up
        /// to C31 at 0x1100189F.
        /// </summary>
        public const UInt32 FlashC00_Checksum = 0x11001880U;
        public const UInt32 FlashC02_TempLowLimitCharging = 0x11001882U;
        public const UInt32 FlashC03_TempHighLimitCharging = 0x11001883U;
        public const UInt32 FlashC04_TempLowLimitOperating = 0x11001884U;
        public const UInt32 FlashC05_TempLowLimitOperating = 0x11001885U;
        public const UInt32 FlashC06_AkkumulatorCapacity = 0x11001886U;
        public const UInt32 FlashC08_MaxChgTime60mA = 0x11001888U;
        public const UInt32 FlashC10_MaxChgTime200mA = 0x1100188AU;
        public const UInt32 FlashC12_MaxChgTime400mA = 0x1100188CU;
        public const UInt32 FlashC14_MaxChgTime800mA = 0x1100188EU;
        public const UInt32 FlashC16_ChargeRequiredVoltage = 0x11001890U;
        public const UInt32 FlashC18_ChargeRequiredCapacity = 0x11001892U;
        public const UInt32 FlashC19_MinOfEqualStates = 0x11001893U;
        public const UInt32 FlashC20_RFChipInfo = 0x11001894U;
        public const UInt32 FlashC22_SwitchOffVoltage = 0x11001896U;
        public const UInt32 FlashC24_MaxAccuVoltage = 0x11001898U;
        public const UInt32 FlashC26_MaxOfChargeCounts = 0x1100189AU;
        public const UInt32 FlashC27_MaxOfOperatingCounts = 0x1100189BU;
        public const UInt32 FlashC28_MaxOfLimitsChargeTemp = 0x1100189CU;
        public const UInt32 FlashC29_MaxOfLimitsOperatingTemp = 0x1100189DU;
        public const UInt32 FlashC30_HysterOfLimitsChargeTemp = 0x1100189EU;
        public const UInt32 FlashC31_HysterOfLimitsOperTemp = 0x1100189FU;

        /// <summary>
        /// Firmware flash block, based at 0x12005C00. The name number is again the decimal offset,
        /// so P14 is 0x12005C0E. The lengths 2, 2, 4, 4, 2 and 2 bytes fill sixteen bytes, ending
        /// at 0x12005C0F.
        /// </summary>
        public const UInt32 FlashP00_ChecksumFirmware = 0x12005C00U;
        public const UInt32 FlashP02_CompanyID = 0x12005C02U;
        public const UInt32 FlashP04_FirmwareVersion = 0x12005C04U;
        public const UInt32 FlashP08_FirmwareDate = 0x12005C08U;
        public const UInt32 FlashP12_IRQThresholdData = 0x12005C0CU;
        public const UInt32 FlashP14_FirmwareInfo = 0x12005C0EU;

        /// <summary>
        /// Control registers, based at 0x20000000, with the offset in the name in decimal: CTRL10
        /// is 0x2000000A and CTRL28 is 0x2000001C. Offsets 0x0C through 0x1B have no constant, so
        /// DataLength and ToString treat those addresses as unlisted: one byte and a bare hex
        /// label.
        /// </summary>
        public const UInt32 CTRL00_MainOperating = 0x20000000U;
        public const UInt32 CTRL01_Bluetooth = 0x20000001U;
        public const UInt32 CTRL02_RadioModesModule1 = 0x20000002U;
        public const UInt32 CTRL03_RadioModesModule2 = 0x20000003U;
        public const UInt32 CTRL04_TimeOutPam = 0x20000004U;
        public const UInt32 CTRL05_TimeWakeUp = 0x20000005U;
        public const UInt32 CTRL06_USB = 0x20000006U;
        public const UInt32 CTRL07_PowerSaveTimeout = 0x20000007U;
        public const UInt32 CTRL08_SIRTCalibration = 0x20000008U;
        public const UInt32 CTRL09_Charging = 0x20000009U;
        public const UInt32 CTRL10_ResetErrors1 = 0x2000000AU;
        public const UInt32 CTRL11_ResetErrors2 = 0x2000000BU;
        public const UInt32 CTRL28_AdminPassword = 0x2000001CU;

        // the names the dialogs and the reading manager use
        public const UInt32 SIRTFirmwareInfo = FlashP14_FirmwareInfo;
        /// <summary>
        /// AutoPAMTimeout and GeneralBUPandPAM carry the same value as CTRL04_TimeOutPam, so code
        /// receiving the number cannot tell which name was used. ToString prints the CTRL_04 label
        /// for either. A switch statement listing two of these names as separate case labels will
        /// not compile, because the C# compiler rejects duplicate case values.
        /// </summary>
        public const UInt32 AutoPAMTimeout = CTRL04_TimeOutPam;
        public const UInt32 GeneralBUPandPAM = CTRL04_TimeOutPam;
        public const UInt32 AutoOffTimeout = CTRL07_PowerSaveTimeout;

        /// <summary>
        /// Status registers, based at 0x20000080, with the decimal offset in the name: STATUS36 is
        /// 0x200000A4, because 0xA4 minus 0x80 is 0x24, which is 36. Where a tag number is skipped,
        /// the entry before it spans two or four bytes. STATUS36 covers 0xA4 and 0xA5, so the next
        /// entry is STATUS38 at 0xA6.
        /// </summary>
        public const UInt32 STATUS00_SystemError1 = 0x20000080U;
        public const UInt32 STATUS01_SystemError2 = 0x20000081U;
        public const UInt32 STATUS02_SystemError3 = 0x20000082U;
        public const UInt32 STATUS03_ChargeError1 = 0x20000083U;
        public const UInt32 STATUS04_ChargeError2 = 0x20000084U;
        public const UInt32 STATUS05_USBError1 = 0x20000085U;
        public const UInt32 STATUS06_USBError2 = 0x20000086U;
        public const UInt32 STATUS07_BluetoothError1 = 0x20000087U;
        public const UInt32 STATUS08_BluetoothError2 = 0x20000088U;
        public const UInt32 STATUS09_I2CError = 0x20000089U;
        public const UInt32 STATUS10_ADConverterError = 0x2000008AU;
        public const UInt32 STATUS11_RFModule1Error = 0x2000008BU;
        public const UInt32 STATUS12_RFModule2Error = 0x2000008CU;
        public const UInt32 STATUS13_SystemStatus1 = 0x2000008DU;
        public const UInt32 STATUS14_SystemStatus2 = 0x2000008EU;
        public const UInt32 STATUS15_SystemStatus3 = 0x2000008FU;
        public const UInt32 STATUS16_SystemStatus4 = 0x20000090U;
        public const UInt32 STATUS17_ChargeStatus1 = 0x20000091U;
        public const UInt32 STATUS18_ChargeStatus2 = 0x20000092U;
        public const UInt32 STATUS19_ChargeStatus3 = 0x20000093U;
        public const UInt32 STATUS20_ChargeStatus4 = 0x20000094U;
        public const UInt32 STATUS21_USBStatus1 = 0x20000095U;
        public const UInt32 STATUS22_USBStatus2 = 0x20000096U;
        public const UInt32 STATUS23_USBStatus3 = 0x20000097U;
        public const UInt32 STATUS24_USBStatus4 = 0x20000098U;
        public const UInt32 STATUS25_BluetoothStatus1 = 0x20000099U;
        public const UInt32 STATUS26_BluetoothStatus2 = 0x2000009AU;
        public const UInt32 STATUS27_BluetoothStatus3 = 0x2000009BU;
        public const UInt32 STATUS28_EEPROMStatus1 = 0x2000009CU;
        public const UInt32 STATUS29_RFModule1Status = 0x2000009DU;
        public const UInt32 STATUS30_RFModule2Status = 0x2000009EU;
        public const UInt32 STATUS31_ADConverterStatus = 0x2000009FU;
        public const UInt32 STATUS32_CommandFIFOStatus = 0x200000A0U;
        public const UInt32 STATUS33_OutputFIFOStatus = 0x200000A1U;
        public const UInt32 STATUS34_LastTestCommandRFModule1 = 0x200000A2U;
        public const UInt32 STATUS35_LastTestCommandRFModule2 = 0x200000A3U;
        public const UInt32 STATUS36_ChargeTimer = 0x200000A4U;
        public const UInt32 STATUS38_USBVoltage = 0x200000A6U;
        public const UInt32 STATUS40_MSPVoltage = 0x200000A8U;
        public const UInt32 STATUS42_AccuVoltage = 0x200000AAU;
        public const UInt32 STATUS44_AccuCurrent = 0x200000ACU;
        public const UInt32 STATUS46_STWConverts = 0x200000AEU;
        public const UInt32 STATUS48_AccuCapacitymAh = 0x200000B0U;
        public const UInt32 STATUS50_AccuCapacityPrc = 0x200000B2U;
        public const UInt32 STATUS51_TemperatureOfLM = 0x200000B3U;
        public const UInt32 STATUS52_TemperatureOfMSP = 0x200000B4U;
        public const UInt32 STATUS53_LastHostCommand = 0x200000B5U;
        public const UInt32 STATUS54_TransferredBytes = 0x200000B6U;
        public const UInt32 STATUS56_AccuChargeController = 0x200000B8U;
        public const UInt32 STATUS60_ElapsedSeconds = 0x200000BCU;

        /// <summary>
        /// Parameter registers, based at 0x200000E0, with the same rule: Param13 is 0x200000ED,
        /// which is offset 13. The lengths fill the range without gaps up to Param16, whose six
        /// bytes run from 0x200000F0 to 0x200000F5.
        /// </summary>
        public const UInt32 Param00_ResetCount = 0x200000E0U;
        public const UInt32 Param02_VirginRegister = 0x200000E2U;
        public const UInt32 Param04_USBVoltMeasurSlope = 0x200000E4U;
        public const UInt32 Param06_USBVoltMeasurOffset = 0x200000E6U;
        public const UInt32 Param08_ADCValue36 = 0x200000E8U;
        public const UInt32 Param10_ADCValue46 = 0x200000EAU;
        public const UInt32 Param12_TempMeasurOffset = 0x200000ECU;
        public const UInt32 Param13_SystemState = 0x200000EDU;
        public const UInt32 Param14_BatteryExchCount = 0x200000EEU;
        public const UInt32 Param16_BluetoothAddress = 0x200000F0U;
        
        /// <summary>
        /// The two test-command addresses lie outside every other block. DataLength gives each of
        /// them 8 bytes.
        /// </summary>
        public const UInt32 TEST_CMD_MOD1 = 0x14000000U;
        public const UInt32 TEST_CMD_MOD2 = 0x15000000U;

        /// <summary>
        /// Byte count stored at the current address, found by a literal lookup rather than computed
        /// from the address. Any value not listed returns 1 instead of failing. That covers zero,
        /// the unnamed CTRL offsets and any arbitrary number passed through the implicit
        /// conversion, so a result of 1 does not by itself show that the address is known. For
        /// example, CTRL28_AdminPassword gives 4 and Param16_BluetoothAddress gives 6.
        /// </summary>
        public int DataLength
        {
            get
            {
                // The cases are literal numbers, not the named constants. Changing a constant's
                // value therefore leaves its old length in place until the matching case is edited
                // too. Adding a duplicate case is a compile error, and the compiler catches that,
                // but a mismatched literal goes unnoticed.
                switch (_Value)
                {
                    // The checksum takes two bytes, so the next entry begins at 0x11001802.
                    case 0x11001800: return 2;
                    // Fourteen bytes starting at 0x11001802 end at 0x1100180F, so the next
                    // address, 0x11001810, is exactly FlashD16_FactoryRadioID. The whole space
                    // between the two named entries belongs to this one field.
                    case 0x11001802: return 14;
                    case 0x11001810: return 4;
                    case 0x11001814: return 4;
                    case 0x11001818: return 4;
                    case 0x1100181c: return 4;
                    case 0x11001820: return 8;
                    case 0x11001828: return 8;
                    case 0x11001830: return 16;
                    // Thirty-two bytes starting at 0x11001840 run to 0x1100185F, so
                    // FlashD96_SAPString begins immediately after at 0x11001860. Its twelve bytes
                    // then end just before D108 at 0x1100186C.
                    case 0x11001840: return 32;
                    case 0x11001860: return 12;
                    case 0x1100186c: return 4;
                    case 0x11001870: return 16;
                    // The second flash block also opens with a two-byte checksum, so its first
                    // data entry is at offset 2, 0x11001882.
                    case 0x11001880: return 2;
                    // Four one-byte entries follow at 0x82 to 0x85, then a two-byte run from 0x86
                    // to 0x91, which keeps each address in step with the decimal number in its
                    // name.
                    case 0x11001882: return 1;
                    case 0x11001883: return 1;
                    case 0x11001884: return 1;
                    case 0x11001885: return 1;
                    case 0x11001886: return 2;
                    case 0x11001888: return 2;
                    case 0x1100188a: return 2;
                    case 0x1100188c: return 2;
                    case 0x1100188e: return 2;
                    case 0x11001890: return 2;
                    // C18 and C19 are one byte each, so together they fill 0x92 and 0x93 and C20
                    // starts at 0x94.
                    case 0x11001892: return 1;
                    case 0x11001893: return 1;
                    case 0x11001894: return 2;
                    case 0x11001896: return 2;
                    case 0x11001898: return 2;
                    case 0x1100189a: return 1;
                    case 0x1100189b: return 1;
                    case 0x1100189c: return 1;
                    case 0x1100189d: return 1;
                    case 0x1100189e: return 1;
                    case 0x1100189f: return 1;
                    // The firmware block opens with two two-byte fields, then two four-byte fields
                    // at 0x12005C04 and 0x12005C08, then two more two-byte fields.
                    case 0x12005c00: return 2;
                    case 0x12005c02: return 2;
                    case 0x12005c04: return 4;
                    case 0x12005c08: return 4;
                    case 0x12005c0c: return 2;
                    case 0x12005c0e: return 2;
                    // Both test-command addresses carry eight bytes, the only eight-byte entries
                    // outside the first flash block.
                    case 0x14000000: return 8;
                    case 0x15000000: return 8;
                    // Every CTRL register from 00 to 11 is one byte wide, so their addresses run
                    // consecutively from 0x20000000 to 0x2000000B.
                    case 0x20000000: return 1;
                    case 0x20000001: return 1;
                    case 0x20000002: return 1;
                    case 0x20000003: return 1;
                    case 0x20000004: return 1;
                    case 0x20000005: return 1;
                    case 0x20000006: return 1;
                    case 0x20000007: return 1;
                    case 0x20000008: return 1;
                    case 0x20000009: return 1;
                    case 0x2000000a: return 1;
                    case 0x2000000b: return 1;
                    // The admin password register is four bytes, unlike the other control
                    // registers.
                    case 0x2000001c: return 4;
                    case 0x20000080: return 1;
                    case 0x20000081: return 1;
                    case 0x20000082: return 1;
                    case 0x20000083: return 1;
                    case 0x20000084: return 1;
                    case 0x20000085: return 1;
                    case 0x20000086: return 1;
                    case 0x20000087: return 1;
                    case 0x20000088: return 1;
                    case 0x20000089: return 1;
                    case 0x2000008a: return 1;
                    case 0x2000008b: return 1;
                    case 0x2000008c: return 1;
                    case 0x2000008d: return 1;
                    case 0x2000008e: return 1;
                    case 0x2000008f: return 1;
                    case 0x20000090: return 1;
                    case 0x20000091: return 1;
                    case 0x20000092: return 1;
                    case 0x20000093: return 1;
                    case 0x20000094: return 1;
                    case 0x20000095: return 1;
                    case 0x20000096: return 1;
                    case 0x20000097: return 1;
                    case 0x20000098: return 1;
                    case 0x20000099: return 1;
                    case 0x2000009a: return 1;
                    case 0x2000009b: return 1;
                    case 0x2000009c: return 1;
                    case 0x2000009d: return 1;
                    case 0x2000009e: return 1;
                    case 0x2000009f: return 1;
                    case 0x200000a0: return 1;
                    case 0x200000a1: return 1;
                    case 0x200000a2: return 1;
                    case 0x200000a3: return 1;
                    // The status entries up to here are one byte each. From STATUS36 the width
                    // switches to two bytes, so consecutive addresses step by two until STATUS48
                    // at 0x200000B0.
                    case 0x200000a4: return 2;
                    case 0x200000a6: return 2;
                    case 0x200000a8: return 2;
                    case 0x200000aa: return 2;
                    case 0x200000ac: return 2;
                    case 0x200000ae: return 2;
                    case 0x200000b0: return 2;
                    // STATUS50 to STATUS53 drop back to one byte each, then STATUS54 takes two
                    // bytes, and the four-byte STATUS56 and STATUS60 entries follow: 0xB8 plus 4
                    // gives 0xBC.
                    case 0x200000b2: return 1;
                    case 0x200000b3: return 1;
                    case 0x200000b4: return 1;
                    case 0x200000b5: return 1;
                    case 0x200000b6: return 2;
                    case 0x200000b8: return 4;
                    case 0x200000bc: return 4;
                    case 0x200000e0: return 2;
                    case 0x200000e2: return 2;
                    case 0x200000e4: return 2;
                    case 0x200000e6: return 2;
                    case 0x200000e8: return 2;
                    case 0x200000ea: return 2;
                    // Param12 and Param13 are the only one-byte parameters, filling 0xEC and 0xED
                    // so that Param14 lands on 0xEE.
                    case 0x200000ec: return 1;
                    case 0x200000ed: return 1;
                    case 0x200000ee: return 2;
                    // Six bytes, the widest parameter, spanning 0x200000F0 to 0x200000F5.
                    case 0x200000f0: return 6;
                    // Unlisted addresses fall back to one byte rather than zero, so a caller
                    // reading the length always gets a positive count.
                    default:
                        return 1;
                }
            }
        }
        
        /// <summary>
        /// The only constructor. It is private, so instances come only from the implicit
        /// conversion, the static ToString helper and Parse. It performs no check, and any UInt32
        /// is accepted.
        /// </summary>
        private SIRTCtrlAddress(UInt32 aValue)
        {
            _Value = aValue;
        }

        /// <summary>
        /// Lossless conversion back to the raw number. It lets an instance be passed wherever a
        /// UInt32 is expected and compared directly with the constants.
        /// </summary>
        public static implicit operator UInt32(SIRTCtrlAddress aValue)
        {
            return aValue._Value;
        }

        /// <summary>
        /// Implicit and never throws: assigning any UInt32, listed or not, yields an address. The
        /// casts in Parse are written explicitly, but this same operator performs them.
        /// </summary>
        public static implicit operator SIRTCtrlAddress(UInt32 aValue)
        {
            return new SIRTCtrlAddress(aValue);
        }

        /// <summary>
        /// Builds a display label. The label is the eight-digit hex form of the address, followed
        /// by " - " and the label text when the address is one of the listed cases; unlisted
        /// addresses get the hex digits alone.
        /// </summary>
        public override string ToString()
        {
            // The "X8" format pads to eight uppercase hex digits. For example, 0x2000001C becomes
            // "2000001C" and 0x0000000A becomes "0000000A". The cases below compare numbers, so
            // the letter case of their hex literals has no effect.
            String s = _Value.ToString("X8");

            switch (_Value)
            {
                // Each listed case appends " - " and the same words as the matching rs constant.
                // Parse searches the whole string for those words, so the hex prefix is ignored
                // whenever a label is found. For example, "11001800 - FLASH_D00 - Checksum of Info
                // D" parses back to 0x11001800.
                case 0x11001800: return s + " - FLASH_D00 - Checksum of Info D";
                case 0x11001802: return s + " - FLASH_D02 - Optional Info 1";
                case 0x11001810: return s + " - FLASH_D16 - Factory / RadioID";
                case 0x11001814: return s + " - FLASH_D20 - Hardware Version";
                case 0x11001818: return s + " - FLASH_D24 - Hardware Date";
                case 0x1100181c: return s + " - FLASH_D28 - Optional Info 2";
                case 0x11001820: return s + " - FLASH_D32 - ID number A";
                case 0x11001828: return s + " - FLASH_D40 - ID number B";
                case 0x11001830: return s + " - FLASH_D48 - ID Info String";
                case 0x11001840: return s + " - FLASH_D64 - ID String";
                case 0x11001860: return s + " - FLASH_D96 - SAP String";
                case 0x1100186c: return s + " - FLASH_D108 - Author String";
                case 0x11001870: return s + " - FLASH_D112 - Company String";
                case 0x11001880: return s + " - FLASH_C00 - Checksum of Info C";
                case 0x11001882: return s + " - FLASH_C02 - Temperature Low Limit of Charging";
                case 0x11001883: return s + " - FLASH_C03 - Temperature High Limit of Charging";
                case 0x11001884: return s + " - FLASH_C04 - Temperature Low Limit of Operating";
                case 0x11001885: return s + " - FLASH_C05 - Temperature High Limit of Operating";
                case 0x11001886: return s + " - FLASH_C06 - Akkumulator Capacity";
                case 0x11001888: return s + " - FLASH_C08 - Max Charge Time on 60 mA";
                case 0x1100188a: return s + " - FLASH_C10 - Max Charge Time on 200 mA";
                case 0x1100188c: return s + " - FLASH_C12 - Max Charge Time on 400 mA";
                case 0x1100188e: return s + " - FLASH_C14 - Max Charge Time on 800 mA";
                case 0x11001890: return s + " - FLASH_C16 - Charge Required Voltage";
                case 0x11001892: return s + " - FLASH_C18 - Charge Required Capacity";
                case 0x11001893: return s + " - FLASH_C19 - Minimum of Equal States";
                case 0x11001894: return s + " - FLASH_C20 - RF Chip Info";
                case 0x11001896: return s + " - FLASH_C22 - Switch Off Voltage";
                case 0x11001898: return s + " - FLASH_C24 - Max Accu Voltage";
                case 0x1100189a: return s + " - FLASH_C26 - Maximum of Charge Counts";
                case 0x1100189b: return s + " - FLASH_C27 - Maximum of Operating Counts";
                case 0x1100189c: return s + " - FLASH_C28 - Max Difference of Limits Charge Temp";
                case 0x1100189d: return s + " - FLASH_C29 - Max Difference of Limits Operating Temp";
                case 0x1100189e: return s + " - FLASH_C30 - Hysteresis of Limits Charge Temp";
                case 0x1100189f: return s + " - FLASH_C31 - Hysteresis of Limits Operating Temp";
                case 0x12005c00: return s + " - FLASH_P00 - Checksum of Firmware";
                case 0x12005c02: return s + " - FLASH_P02 - Company ID";
                case 0x12005c04: return s + " - FLASH_P04 - Firmware Version";
                case 0x12005c08: return s + " - FLASH_P08 - Firmware Date";
                case 0x12005c0c: return s + " - FLASH_P12 - IRQ Threshold Data";
                case 0x12005c0e: return s + " - FLASH_P14 - Firmware optional Info";
                // Test-command labels have no tag and description pair, only the bare name. Their
                // rs constants hold the same bare name, so these labels still parse back.
                case 0x14000000: return s + " - TEST_CMD_MOD1";
                case 0x15000000: return s + " - TEST_CMD_MOD2";
                // From here the control, status and parameter labels follow, in ascending address
                // order. As with DataLength, the case values are literals, so each one must be
                // changed together with its named constant.
                case 0x20000000: return s + " - CTRL_00 - Main Operating";
                case 0x20000001: return s + " - CTRL_01 - Bluetooth";
                case 0x20000002: return s + " - CTRL_02 - Radio Modes Module 1";
                case 0x20000003: return s + " - CTRL_03 - Radio Modes Module 2";
                case 0x20000004: return s + " - CTRL_04 - Timeout PAM";
                case 0x20000005: return s + " - CTRL_05 - Time Wake-up";
                case 0x20000006: return s + " - CTRL_06 - USB";
                case 0x20000007: return s + " - CTRL_07 - Power Save Timeout";
                case 0x20000008: return s + " - CTRL_08 - SIRT Calibration";
                case 0x20000009: return s + " - CTRL_09 - Charging";
                case 0x2000000a: return s + " - CTRL_10 - Reset Errors 1";
                case 0x2000000b: return s + " - CTRL_11 - Reset Errors 2";
                case 0x2000001c: return s + " - CTRL_28 - Admin Password";
                case 0x20000080: return s + " - STATUS_00 - System Error 1";
                case 0x20000081: return s + " - STATUS_01 - System Error 2";
                case 0x20000082: return s + " - STATUS_02 - System Error 3";
                case 0x20000083: return s + " - STATUS_03 - Charge Error 1";
                case 0x20000084: return s + " - STATUS_04 - Charge Error 2";
                case 0x20000085: return s + " - STATUS_05 - USB Error 1";
                case 0x20000086: return s + " - STATUS_06 - USB Error 2";
                case 0x20000087: return s + " - STATUS_07 - Bluetooth Error 1";
                case 0x20000088: return s + " - STATUS_08 - Bluetooth Error 2";
                case 0x20000089: return s + " - STATUS_09 - I2C Error";
                case 0x2000008a: return s + " - STATUS_10 - AD-Converter Error";
                case 0x2000008b: return s + " - STATUS_11 - RF-Module1 Error";
                case 0x2000008c: return s + " - STATUS_12 - RF-Module2 Error";
                case 0x2000008d: return s + " - STATUS_13 - System Status_1";
                case 0x2000008e: return s + " - STATUS_14 - System Status_2";
                case 0x2000008f: return s + " - STATUS_15 - System Status_3";
                case 0x20000090: return s + " - STATUS_16 - System Status_4";
                case 0x20000091: return s + " - STATUS_17 - Charge Status_1";
                case 0x20000092: return s + " - STATUS_18 - Charge Status_2";
                case 0x20000093: return s + " - STATUS_19 - Charge Status_3";
                case 0x20000094: return s + " - STATUS_20 - Charge Status_4";
                case 0x20000095: return s + " - STATUS_21 - USB Status_1";
                case 0x20000096: return s + " - STATUS_22 - USB Status_2";
                case 0x20000097: return s + " - STATUS_23 - USB Status_3";
                case 0x20000098: return s + " - STATUS_24 - USB Status_4";
                case 0x20000099: return s + " - STATUS_25 - Bluetooth Status_1";
                case 0x2000009a: return s + " - STATUS_26 - Bluetooth Status_2";
                case 0x2000009b: return s + " - STATUS_27 - Bluetooth Status_3";
                case 0x2000009c: return s + " - STATUS_28 - EEPROM Status_1";
                case 0x2000009d: return s + " - STATUS_29 - RF-Module1 Status";
                case 0x2000009e: return s + " - STATUS_30 - RF-Module2 Status";
                case 0x2000009f: return s + " - STATUS_31 - AD Converter Status";
                case 0x200000a0: return s + " - STATUS_32 - Command FIFO Status";
                case 0x200000a1: return s + " - STATUS_33 - Output FIFO Status";
                case 0x200000a2: return s + " - STATUS_34 - Last Test Command RF-Module1";
                case 0x200000a3: return s + " - STATUS_35 - Last Test Command RF-Module2";
                case 0x200000a4: return s + " - STATUS_36 - Charge Timer";
                case 0x200000a6: return s + " - STATUS_38 - USB Voltage";
                case 0x200000a8: return s + " - STATUS_40 - MSP Voltage";
                case 0x200000aa: return s + " - STATUS_42 - Accu Voltage";
                case 0x200000ac: return s + " - STATUS_44 - Accu Current";
                case 0x200000ae: return s + " - STATUS_46 - STW Convertse";
                case 0x200000b0: return s + " - STATUS_48 - Accu Capacity mAh";
                case 0x200000b2: return s + " - STATUS_50 - Accu Capacity %";
                case 0x200000b3: return s + " - STATUS_51 - Temperature of LM";
                case 0x200000b4: return s + " - STATUS_52 - Temperature of MSP";
                case 0x200000b5: return s + " - STATUS_53 - Last Host command (Bluetooth)";
                case 0x200000b6: return s + " - STATUS_54 - Transferred Bytes (Duty Cycle)";
                case 0x200000b8: return s + " - STATUS_56 - Accu Capacity Charge Controller";
                case 0x200000bc: return s + " - STATUS_60 - Elapsed Seconds";
                case 0x200000e0: return s + " - Param_00 - Reset Count";
                case 0x200000e2: return s + " - Param_02 - Virgin Register";
                case 0x200000e4: return s + " - Param_04 - USB Voltage Measuring Slope";
                case 0x200000e6: return s + " - Param_06 - USB Voltage Measuring Offset";
                case 0x200000e8: return s + " - Param_08 - ADC Value 3.6 V";
                case 0x200000ea: return s + " - Param_10 - ADC Value 4.6 V";
                case 0x200000ec: return s + " - Param_12 - Temperature Measuring Offset";
                case 0x200000ed: return s + " - Param_13 - System State";
                case 0x200000ee: return s + " - Param_14 - Battery Exchange Counter";
                case 0x200000f0: return s + " - Param_16 - Bluetooth Address";
                // Unlisted addresses return only the hex digits. Parse's fallback reads that back:
                // "20000010" finds no label and becomes 0x20000010.
                default: return s;
            }
        }

        /// <summary>
        /// Convenience form for callers holding a raw number. It produces exactly what converting
        /// to the struct and calling the instance ToString would give, including the bare-hex
        /// result for unlisted values.
        /// </summary>
        public static string ToString(UInt32 aValue)
        {
            SIRTCtrlAddress lAddress = new SIRTCtrlAddress(aValue);
            return lAddress.ToString();
        }

        /// <summary>
        /// Turns text back into an address. It first looks for each label constant anywhere in the
        /// input, testing them in the order first flash block, second flash block, firmware flash,
        /// test commands, CTRL, STATUS and then Param, and the first hit wins. If nothing matches,
        /// the whole text is read as hexadecimal with NumberStyles.HexNumber. That accepts
        /// surrounding white space but not a "0x" prefix. Empty or non-hex text throws
        /// FormatException, more than eight significant digits throw OverflowException, and a null
        /// argument throws NullReferenceException at the first IndexOf call.
        /// </summary>
        public static SIRTCtrlAddress Parse(string aValue)
        {
            // Matching is a substring search, so a label wins even when surrounded by other text.
            // The hex prefix is not compared with the label: "00000000 - CTRL_04 - Timeout PAM"
            // returns 0x20000004, not zero. Because the first match wins, a new label whose text
            // contains an existing label earlier in the chain would be shadowed by it. Text with a
            // hex prefix but an unrecognised description, such as "20000004 - other", reaches the
            // hex fallback and throws FormatException.
            if (aValue.IndexOf(rsFlashD00_Checksum) >= 0)
                return (SIRTCtrlAddress)FlashD00_Checksum;
            else if (aValue.IndexOf(rsFlashD02_OptionalInfo1) >= 0)
                return (SIRTCtrlAddress)FlashD02_OptionalInfo1;
            else if (aValue.IndexOf(rsFlashD16_FactoryRadioID) >= 0)
                return (SIRTCtrlAddress)FlashD16_FactoryRadioID;
            else if (aValue.IndexOf(rsFlashD20_HardwareVersion) >= 0)
                return (SIRTCtrlAddress)FlashD20_HardwareVersion;
            else if (aValue.IndexOf(rsFlashD24_HardwareDate) >= 0)
                return (SIRTCtrlAddress)FlashD24_HardwareDate;
            else if (aValue.IndexOf(rsFlashD28_OptionalInfo2) >= 0)
                return (SIRTCtrlAddress)FlashD28_OptionalInfo2;
            else if (aValue.IndexOf(rsFlashD32_IDNumberA) >= 0)
                return (SIRTCtrlAddress)FlashD32_IDNumberA;
            else if (aValue.IndexOf(rsFlashD40_IDNumberB) >= 0)
                return (SIRTCtrlAddress)FlashD40_IDNumberB;
            else if (aValue.IndexOf(rsFlashD48_IDInfoString) >= 0)
                return (SIRTCtrlAddress)FlashD48_IDInfoString;
            else if (aValue.IndexOf(rsFlashD64_IDString) >= 0)
                return (SIRTCtrlAddress)FlashD64_IDString;
            else if (aValue.IndexOf(rsFlashD96_SAPString) >= 0)
                return (SIRTCtrlAddress)FlashD96_SAPString;
            else if (aValue.IndexOf(rsFlashD108_AuthorString) >= 0)
                return (SIRTCtrlAddress)FlashD108_AuthorString;
            else if (aValue.IndexOf(rsFlashD112_CompanyString) >= 0)
                return (SIRTCtrlAddress)FlashD112_CompanyString;
            else if (aValue.IndexOf(rsFlashC00_Checksum) >= 0)
                return (SIRTCtrlAddress)FlashC00_Checksum;
            else if (aValue.IndexOf(rsFlashC02_TempLowLimitCharging) >= 0)
                return (SIRTCtrlAddress)FlashC02_TempLowLimitCharging;
            else if (aValue.IndexOf(rsFlashC03_TempHighLimitCharging) >= 0)
                return (SIRTCtrlAddress)FlashC03_TempHighLimitCharging;
            else if (aValue.IndexOf(rsFlashC04_TempLowLimitOperating) >= 0)
                return (SIRTCtrlAddress)FlashC04_TempLowLimitOperating;
            else if (aValue.IndexOf(rsFlashC05_TempLowLimitOperating) >= 0)
                return (SIRTCtrlAddress)FlashC05_TempLowLimitOperating;
            else if (aValue.IndexOf(rsFlashC06_AkkumulatorCapacity) >= 0)
                return (SIRTCtrlAddress)FlashC06_AkkumulatorCapacity;
            else if (aValue.IndexOf(rsFlashC08_MaxChgTime60mA) >= 0)
                return (SIRTCtrlAddress)FlashC08_MaxChgTime60mA;
            else if (aValue.IndexOf(rsFlashC10_MaxChgTime200mA) >= 0)
                return (SIRTCtrlAddress)FlashC10_MaxChgTime200mA;
            else if (aValue.IndexOf(rsFlashC12_MaxChgTime400mA) >= 0)
                return (SIRTCtrlAddress)FlashC12_MaxChgTime400mA;
            else if (aValue.IndexOf(rsFlashC14_MaxChgTime800mA) >= 0)
                return (SIRTCtrlAddress)FlashC14_MaxChgTime800mA;
            else if (aValue.IndexOf(rsFlashC16_ChargeRequiredVoltage) >= 0)
                return (SIRTCtrlAddress)FlashC16_ChargeRequiredVoltage;
            else if (aValue.IndexOf(rsFlashC18_ChargeRequiredCapacity) >= 0)
                return (SIRTCtrlAddress)FlashC18_ChargeRequiredCapacity;
            else if (aValue.IndexOf(rsFlashC19_MinOfEqualStates) >= 0)
                return (SIRTCtrlAddress)FlashC19_MinOfEqualStates;
            else if (aValue.IndexOf(rsFlashC20_RFChipInfo) >= 0)
                return (SIRTCtrlAddress)FlashC20_RFChipInfo;
            else if (aValue.IndexOf(rsFlashC22_SwitchOffVoltage) >= 0)
                return (SIRTCtrlAddress)FlashC22_SwitchOffVoltage;
            else if (aValue.IndexOf(rsFlashC24_MaxAccuVoltage) >= 0)
                return (SIRTCtrlAddress)FlashC24_MaxAccuVoltage;
            else if (aValue.IndexOf(rsFlashC26_MaxOfChargeCounts) >= 0)
                return (SIRTCtrlAddress)FlashC26_MaxOfChargeCounts;
            else if (aValue.IndexOf(rsFlashC27_MaxOfOperatingCounts) >= 0)
                return (SIRTCtrlAddress)FlashC27_MaxOfOperatingCounts;
            else if (aValue.IndexOf(rsFlashC28_MaxOfLimitsChargeTemp) >= 0)
                return (SIRTCtrlAddress)FlashC28_MaxOfLimitsChargeTemp;
            else if (aValue.IndexOf(rsFlashC29_MaxOfLimitsOperatingTemp) >= 0)
                return (SIRTCtrlAddress)FlashC29_MaxOfLimitsOperatingTemp;
            else if (aValue.IndexOf(rsFlashC30_HysterOfLimitsChargeTemp) >= 0)
                return (SIRTCtrlAddress)FlashC30_HysterOfLimitsChargeTemp;
            else if (aValue.IndexOf(rsFlashC31_HysterOfLimitsOperTemp) >= 0)
                return (SIRTCtrlAddress)FlashC31_HysterOfLimitsOperTemp;
            else if (aValue.IndexOf(rsFlashP00_ChecksumFirmware) >= 0)
                return (SIRTCtrlAddress)FlashP00_ChecksumFirmware;
            else if (aValue.IndexOf(rsFlashP02_CompanyID) >= 0)
                return (SIRTCtrlAddress)FlashP02_CompanyID;
            else if (aValue.IndexOf(rsFlashP04_FirmwareVersion) >= 0)
                return (SIRTCtrlAddress)FlashP04_FirmwareVersion;
            else if (aValue.IndexOf(rsFlashP08_FirmwareDate) >= 0)
                return (SIRTCtrlAddress)FlashP08_FirmwareDate;
            else if (aValue.IndexOf(rsFlashP12_IRQThresholdData) >= 0)
                return (SIRTCtrlAddress)FlashP12_IRQThresholdData;
            else if (aValue.IndexOf(rsFlashP14_FirmwareInfo) >= 0)
                return (SIRTCtrlAddress)FlashP14_FirmwareInfo;
            else if (aValue.IndexOf(rsTEST_CMD_MOD1) >= 0)
                return (SIRTCtrlAddress)TEST_CMD_MOD1;
            else if (aValue.IndexOf(rsTEST_CMD_MOD2) >= 0)
                return (SIRTCtrlAddress)TEST_CMD_MOD2;
            else if (aValue.IndexOf(rsCTRL00_MainOperating) >= 0)
                return (SIRTCtrlAddress)CTRL00_MainOperating;
            else if (aValue.IndexOf(rsCTRL01_Bluetooth) >= 0)
                return (SIRTCtrlAddress)CTRL01_Bluetooth;
            else if (aValue.IndexOf(rsCTRL02_RadioModesModule1) >= 0)
                return (SIRTCtrlAddress)CTRL02_RadioModesModule1;
            else if (aValue.IndexOf(rsCTRL03_RadioModesModule2) >= 0)
                return (SIRTCtrlAddress)CTRL03_RadioModesModule2;
            else if (aValue.IndexOf(rsCTRL04_TimeOutPam) >= 0)
                return (SIRTCtrlAddress)CTRL04_TimeOutPam;
            else if (aValue.IndexOf(rsCTRL05_TimeWakeUp) >= 0)
                return (SIRTCtrlAddress)CTRL05_TimeWakeUp;
            else if (aValue.IndexOf(rsCTRL06_USB) >= 0)
                return (SIRTCtrlAddress)CTRL06_USB;
            else if (aValue.IndexOf(rsCTRL07_PowerSaveTimeout) >= 0)
                return (SIRTCtrlAddress)CTRL07_PowerSaveTimeout;
            else if (aValue.IndexOf(rsCTRL08_SIRTCalibration) >= 0)
                return (SIRTCtrlAddress)CTRL08_SIRTCalibration;
            else if (aValue.IndexOf(rsCTRL09_Charging) >= 0)
                return (SIRTCtrlAddress)CTRL09_Charging;
            else if (aValue.IndexOf(rsCTRL10_ResetErrors1) >= 0)
                return (SIRTCtrlAddress)CTRL10_ResetErrors1;
            else if (aValue.IndexOf(rsCTRL11_ResetErrors2) >= 0)
                return (SIRTCtrlAddress)CTRL11_ResetErrors2;
            else if (aValue.IndexOf(rsCTRL28_AdminPassword) >= 0)
                return (SIRTCtrlAddress)CTRL28_AdminPassword;
            else if (aValue.IndexOf(rsSTATUS00_SystemError1) >= 0)
                return (SIRTCtrlAddress)STATUS00_SystemError1;
            else if (aValue.IndexOf(rsSTATUS01_SystemError2) >= 0)
                return (SIRTCtrlAddress)STATUS01_SystemError2;
            else if (aValue.IndexOf(rsSTATUS02_SystemError3) >= 0)
                return (SIRTCtrlAddress)STATUS02_SystemError3;
            else if (aValue.IndexOf(rsSTATUS03_ChargeError1) >= 0)
                return (SIRTCtrlAddress)STATUS03_ChargeError1;
            else if (aValue.IndexOf(rsSTATUS04_ChargeError2) >= 0)
                return (SIRTCtrlAddress)STATUS04_ChargeError2;
            else if (aValue.IndexOf(rsSTATUS05_USBError1) >= 0)
                return (SIRTCtrlAddress)STATUS05_USBError1;
            else if (aValue.IndexOf(rsSTATUS06_USBError2) >= 0)
                return (SIRTCtrlAddress)STATUS06_USBError2;
            else if (aValue.IndexOf(rsSTATUS07_BluetoothError1) >= 0)
                return (SIRTCtrlAddress)STATUS07_BluetoothError1;
            else if (aValue.IndexOf(rsSTATUS08_BluetoothError2) >= 0)
                return (SIRTCtrlAddress)STATUS08_BluetoothError2;
            else if (aValue.IndexOf(rsSTATUS09_I2CError) >= 0)
                return (SIRTCtrlAddress)STATUS09_I2CError;
            else if (aValue.IndexOf(rsSTATUS10_ADConverterError) >= 0)
                return (SIRTCtrlAddress)STATUS10_ADConverterError;
            else if (aValue.IndexOf(rsSTATUS11_RFModule1Error) >= 0)
                return (SIRTCtrlAddress)STATUS11_RFModule1Error;
            else if (aValue.IndexOf(rsSTATUS12_RFModule2Error) >= 0)
                return (SIRTCtrlAddress)STATUS12_RFModule2Error;
            else if (aValue.IndexOf(rsSTATUS13_SystemStatus1) >= 0)
                return (SIRTCtrlAddress)STATUS13_SystemStatus1;
            else if (aValue.IndexOf(rsSTATUS14_SystemStatus2) >= 0)
                return (SIRTCtrlAddress)STATUS14_SystemStatus2;
            else if (aValue.IndexOf(rsSTATUS15_SystemStatus3) >= 0)
                return (SIRTCtrlAddress)STATUS15_SystemStatus3;
            else if (aValue.IndexOf(rsSTATUS16_SystemStatus4) >= 0)
                return (SIRTCtrlAddress)STATUS16_SystemStatus4;
            else if (aValue.IndexOf(rsSTATUS17_ChargeStatus1) >= 0)
                return (SIRTCtrlAddress)STATUS17_ChargeStatus1;
            else if (aValue.IndexOf(rsSTATUS18_ChargeStatus2) >= 0)
                return (SIRTCtrlAddress)STATUS18_ChargeStatus2;
            else if (aValue.IndexOf(rsSTATUS19_ChargeStatus3) >= 0)
                return (SIRTCtrlAddress)STATUS19_ChargeStatus3;
            else if (aValue.IndexOf(rsSTATUS20_ChargeStatus4) >= 0)
                return (SIRTCtrlAddress)STATUS20_ChargeStatus4;
            else if (aValue.IndexOf(rsSTATUS21_USBStatus1) >= 0)
                return (SIRTCtrlAddress)STATUS21_USBStatus1;
            else if (aValue.IndexOf(rsSTATUS22_USBStatus2) >= 0)
                return (SIRTCtrlAddress)STATUS22_USBStatus2;
            else if (aValue.IndexOf(rsSTATUS23_USBStatus3) >= 0)
                return (SIRTCtrlAddress)STATUS23_USBStatus3;
            else if (aValue.IndexOf(rsSTATUS24_USBStatus4) >= 0)
                return (SIRTCtrlAddress)STATUS24_USBStatus4;
            else if (aValue.IndexOf(rsSTATUS25_BluetoothStatus1) >= 0)
                return (SIRTCtrlAddress)STATUS25_BluetoothStatus1;
            else if (aValue.IndexOf(rsSTATUS26_BluetoothStatus2) >= 0)
                return (SIRTCtrlAddress)STATUS26_BluetoothStatus2;
            else if (aValue.IndexOf(rsSTATUS27_BluetoothStatus3) >= 0)
                return (SIRTCtrlAddress)STATUS27_BluetoothStatus3;
            else if (aValue.IndexOf(rsSTATUS28_EEPROMStatus1) >= 0)
                return (SIRTCtrlAddress)STATUS28_EEPROMStatus1;
            else if (aValue.IndexOf(rsSTATUS29_RFModule1Status) >= 0)
                return (SIRTCtrlAddress)STATUS29_RFModule1Status;
            else if (aValue.IndexOf(rsSTATUS30_RFModule2Status) >= 0)
                return (SIRTCtrlAddress)STATUS30_RFModule2Status;
            else if (aValue.IndexOf(rsSTATUS31_ADConverterStatus) >= 0)
                return (SIRTCtrlAddress)STATUS31_ADConverterStatus;
            else if (aValue.IndexOf(rsSTATUS32_CommandFIFOStatus) >= 0)
                return (SIRTCtrlAddress)STATUS32_CommandFIFOStatus;
            else if (aValue.IndexOf(rsSTATUS33_OutputFIFOStatus) >= 0)
                return (SIRTCtrlAddress)STATUS33_OutputFIFOStatus;
            else if (aValue.IndexOf(rsSTATUS34_LastTestCommandRFModule1) >= 0)
                return (SIRTCtrlAddress)STATUS34_LastTestCommandRFModule1;
            else if (aValue.IndexOf(rsSTATUS35_LastTestCommandRFModule2) >= 0)
                return (SIRTCtrlAddress)STATUS35_LastTestCommandRFModule2;
            else if (aValue.IndexOf(rsSTATUS36_ChargeTimer) >= 0)
                return (SIRTCtrlAddress)STATUS36_ChargeTimer;
            else if (aValue.IndexOf(rsSTATUS38_USBVoltage) >= 0)
                return (SIRTCtrlAddress)STATUS38_USBVoltage;
            else if (aValue.IndexOf(rsSTATUS40_MSPVoltage) >= 0)
                return (SIRTCtrlAddress)STATUS40_MSPVoltage;
            else if (aValue.IndexOf(rsSTATUS42_AccuVoltage) >= 0)
                return (SIRTCtrlAddress)STATUS42_AccuVoltage;
            else if (aValue.IndexOf(rsSTATUS44_AccuCurrent) >= 0)
                return (SIRTCtrlAddress)STATUS44_AccuCurrent;
            else if (aValue.IndexOf(rsSTATUS46_STWConverts) >= 0)
                return (SIRTCtrlAddress)STATUS46_STWConverts;
            else if (aValue.IndexOf(rsSTATUS48_AccuCapacitymAh) >= 0)
                return (SIRTCtrlAddress)STATUS48_AccuCapacitymAh;
            else if (aValue.IndexOf(rsSTATUS50_AccuCapacityPrc) >= 0)
                return (SIRTCtrlAddress)STATUS50_AccuCapacityPrc;
            else if (aValue.IndexOf(rsSTATUS51_TemperatureOfLM) >= 0)
                return (SIRTCtrlAddress)STATUS51_TemperatureOfLM;
            else if (aValue.IndexOf(rsSTATUS52_TemperatureOfMSP) >= 0)
                return (SIRTCtrlAddress)STATUS52_TemperatureOfMSP;
            else if (aValue.IndexOf(rsSTATUS53_LastHostCommand) >= 0)
                return (SIRTCtrlAddress)STATUS53_LastHostCommand;
            else if (aValue.IndexOf(rsSTATUS54_TransferredBytes) >= 0)
                return (SIRTCtrlAddress)STATUS54_TransferredBytes;
            else if (aValue.IndexOf(rsSTATUS56_AccuChargeController) >= 0)
                return (SIRTCtrlAddress)STATUS56_AccuChargeController;
            else if (aValue.IndexOf(rsSTATUS60_ElapsedSeconds) >= 0)
                return (SIRTCtrlAddress)STATUS60_ElapsedSeconds;
            else if (aValue.IndexOf(rsParam00_ResetCount) >= 0)
                return (SIRTCtrlAddress)Param00_ResetCount;
            else if (aValue.IndexOf(rsParam02_VirginRegister) >= 0)
                return (SIRTCtrlAddress)Param02_VirginRegister;
            else if (aValue.IndexOf(rsParam04_USBVoltMeasurSlope) >= 0)
                return (SIRTCtrlAddress)Param04_USBVoltMeasurSlope;
            else if (aValue.IndexOf(rsParam06_USBVoltMeasurOffset) >= 0)
                return (SIRTCtrlAddress)Param06_USBVoltMeasurOffset;
            else if (aValue.IndexOf(rsParam08_ADCValue36) >= 0)
                return (SIRTCtrlAddress)Param08_ADCValue36;
            else if (aValue.IndexOf(rsParam10_ADCValue46) >= 0)
                return (SIRTCtrlAddress)Param10_ADCValue46;
            else if (aValue.IndexOf(rsParam12_TempMeasurOffset) >= 0)
                return (SIRTCtrlAddress)Param12_TempMeasurOffset;
            else if (aValue.IndexOf(rsParam13_SystemState) >= 0)
                return (SIRTCtrlAddress)Param13_SystemState;
            else if (aValue.IndexOf(rsParam14_BatteryExchCount) >= 0)
                return (SIRTCtrlAddress)Param14_BatteryExchCount;
            else if (aValue.IndexOf(rsParam16_BluetoothAddress) >= 0)
                return (SIRTCtrlAddress)Param16_BluetoothAddress;
            else
                return (SIRTCtrlAddress)UInt32.Parse(aValue, System.Globalization.NumberStyles.HexNumber);
        }
    }
}
