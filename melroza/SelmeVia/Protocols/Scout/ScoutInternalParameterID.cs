/*
 * Wraps a single byte that identifies a Scout internal parameter and pairs it with a readable
 * name. The public byte constants give the known numbers. Implicit conversions in both directions
 * let those constants, or any byte, be used as an ID, and let an ID be used as a byte. ToString
 * turns the stored byte into its constant's name or, failing that, its decimal digits. The static
 * FromString turns a name back into a byte, returning 0 for anything it does not know. Both
 * switches repeat the numbers as literals instead of referring to the constants, so the three
 * lists must be kept in step by hand.
 */
namespace SelmeVia.Protocols.Scout
{
    /// <summary>
    /// Define the command number to send to scout device
    /// </summary>
    public struct ScoutInternalParameterID
    {
        #region Constantes

        /// <summary>
        /// Zero is the default content of the struct and also what FromString returns for an
        /// unknown or null name, so a failed lookup converted back with ToString reads "None". The
        /// constants are typed byte, not ScoutInternalParameterID, so using one as an ID goes
        /// through the implicit conversion further down.
        /// </summary>
        public const byte None = 0;
        /// <summary>
        /// Numbers 1 to 12 run without gaps. Beyond that the list is sparse, and any byte with no
        /// constant is still a legal ID, which ToString prints as digits.
        /// </summary>
        public const byte OPERATION_MODE = 1;
        public const byte WAKEUP_STATUS = 2;
        public const byte DEFAULT_WAKEUP_PERIOD = 3;
        public const byte START_TIME_1ST_WINDOW = 4;
        public const byte WAKEUP_PERIOD_1ST_WINDOW = 5;
        public const byte START_TIME_2ND_WINDOW = 6;
        public const byte WAKEUP_PERIOD_2ND_WINDOW = 7;
        public const byte ENABLE_TIME_WINDOWS = 8;
        public const byte ENABLE_WAKEUP_PERIODS = 9;
        public const byte EXTENDED_OPERATION_MODE = 10;
        public const byte LOGGER_RECORD_COUNT = 11;
        public const byte LOGGER_LOOP_NUMBER = 12;

        /// <summary>
        /// Values 13 to 31 and 33 have no name, so an ID of 33 prints as "33". FromString("33")
        /// yields 0, because it matches names only and never parses digits.
        /// </summary>
        public const byte APPLICATION_STATUS = 32;
        public const byte ALARM_CONFIGURATION = 34;
        public const byte LOGGER_EXTENDED_STATUS = 35;
        /// <summary>
        /// This block ends at 36; 37 to 47 are unnamed before the next block starts at 48.
        /// </summary>
        public const byte ALARM_TIME_AFFECTION = 36;

        public const byte DAILY_INDEX_STORAGE_HOUR = 48;
        public const byte DAILY_INDEX_STORAGE_DATE = 49;

        public const byte PUSH_FRAME_START_TIME = 104;
        public const byte PUSH_FRAME_TRANSM_STEP = 105;
        public const byte PUSH_FRAME = 106;
        public const byte MAXIMUM_CANCELLATION = 107;

        public const byte MINIMUM_FLOW_RATE = 112;
        public const byte CURRENT_FLOW_RATE = 113;
        public const byte MAXIMUM_FLOW_RATE = 114;
        public const byte MAXIMUM_BACKFLOW_RATE = 115;
        public const byte MINIMUM_FLOW_RATE_DATE = 116;
        public const byte MAXIMUM_FLOW_RATE_DATE = 117;
        public const byte MAXIMUM_BACKFLOW_RATE_DATE = 118;

        /// <summary>
        /// Every number in this list is used by exactly one name. A new constant reusing a number
        /// would still compile, but giving it its own case would repeat a switch label, which C#
        /// rejects, so a number can print under one name only.
        /// </summary>
        public const byte LOGGER_MEASUREMENT_PERIOD = 128;
        public const byte LOGGER_START_HOUR = 129;
        public const byte LOGGER_DAY_OF_WEEK_MONTH = 130;
        public const byte LOGGER_MEASUREMENT_TIME = 131;
        public const byte LOGGER_START_MINUTE = 132;
        public const byte POLLING_GROUP_NUMBER = 133;
        public const byte MULTICAST_GROUP_NUMBER = 134;

        public const byte RESIDUAL_LEAKAGE_THRESHOLD_A = 136;
        public const byte EXTREME_LEAKAGE_THRESHOLD_A = 137;
        public const byte RESIDUAL_LEAKAGE_PERIOD_A = 138;
        public const byte RESIDUAL_LEAKAGE_THRESHOLD_B = 139;
        public const byte EXTREME_LEAKAGE_THRESHOLD_B = 140;
        public const byte RESIDUAL_LEAKAGE_PERIOD_B = 141;

        public const byte BATTERY_END_DETECTION_DATE = 144;
        public const byte WIRECUT_DETECTION_DATE_A = 145;
        public const byte WIRECUT_DETECTION_DATE_B = 146;
        public const byte READ_FAULT_DETECTION_DATE_A = 147;
        public const byte READ_FAULT_DETECTION_DATE_B = 148;
        public const byte WIRECUT_DETECTION_DATE_C = 149;
        public const byte WIRECUT_DETECTION_DATE_D = 150;
        public const byte LOGGER_START_DATE = 151;

        public const byte RESIDUAL_LEAKAGE_THRESHOLD_C = 152;
        public const byte EXTREME_LEAKAGE_THRESHOLD_C = 153;
        public const byte RESIDUAL_LEAKAGE_PERIOD_C = 154;
        public const byte RESIDUAL_LEAKAGE_THRESHOLD_D = 155;
        public const byte EXTREME_LEAKAGE_THRESHOLD_D = 156;
        public const byte RESIDUAL_LEAKAGE_PERIOD_D = 157;

        public const byte BATTERY_LIFE_DURATION = 162;
        public const byte PULSE_WEIGHT_A = 163;
        public const byte PULSE_WEIGHT_B = 164;
        public const byte PULSE_WEIGHT_C = 165;
        public const byte PULSE_WEIGHT_D = 166;
        public const byte SAMPLING_FREQUENCY = 167;

        public const byte ALARM_REPEATERS_COUNT = 176;
        public const byte ALARM_REPEATER1_ADDRESS = 177;
        public const byte ALARM_REPEATER2_ADDRESS = 178;
        public const byte ALARM_REPEATER3_ADDRESS = 179;
        public const byte ALARM_RECIPIENT_ADDRESS = 180;

        public const byte EXTREME_LEAKAGE_PERIOD_A = 192;
        public const byte EXTREME_LEAKAGE_PERIOD_B = 193;
        public const byte EXTREME_LEAKAGE_PERIOD_C = 194;
        public const byte EXTREME_LEAKAGE_PERIOD_D = 195;
        public const byte MEASUREMENT_STEP = 196;
        public const byte BACKFLOW_SPEC_PERIOD_A = 197;
        public const byte BACKFLOW_SPEC_THRESHOLD_A = 198;
        public const byte BACKFLOW_SPEC_PERIOD_B = 199;
        public const byte BACKFLOW_SPEC_THRESHOLD_B = 200;
        public const byte BACKFLOW_SPEC_MONTH_DETECTIONS_A = 201;
        public const byte BACKFLOW_SPEC_MONTH_DETECTIONS_B = 202;
        public const byte BACKFLOW_STD_PERIOD_A = 203;
        public const byte BACKFLOW_STD_THRESHOLD_A = 204;
        public const byte BACKFLOW_STD_PERIOD_B = 205;
        public const byte BACKFLOW_STD_THRESHOLD_B = 206;

        /// <summary>
        /// From here on, ToString and FromString cover 230 to 238 by name, for example 233 and
        /// "FRAMES_SENT" map to each other. 231, 236 and 239 are unnamed.
        /// </summary>
        public const byte SECRET_PARAMETER_E6 = 230;
        public const byte FRAMES_RECEIVED = 232;
        public const byte FRAMES_SENT = 233;
        public const byte TIME_DURATION_IN_RX_TX = 234;
        public const byte NUMBER_OF_FRAME_IN_RX_TX = 235;
        public const byte LIFE_TIME_DAYS = 237;
        public const byte EXTENDED_BATTERY_LIFE_COUNTER = 238;

        // parameters the code reads and writes with no number given here (numbers chosen free)
        public const byte MAXIMUM_INACTIVE_TIME = 240;
        public const byte PROTECTION_ADDRESS = 241;
        public const byte MANUFACTURER_PARAMETERS_ADDRESS = 242;
        public const byte EXPERT_PASSWORD_ADDRESS = 243;
        public const byte DEVICE_ADDRESS = 244;

        #endregion Constantes

        /// <summary>
        /// This byte is the struct's only state. An ID made by default or by the parameterless
        /// constructor holds 0 and prints "None". Other values come in through the implicit byte
        /// conversion, since the byte constructor is private. No bounds are checked, so every byte
        /// from 0 to 255 is a possible ID. ValueType.Equals compares field values, so two IDs
        /// holding the same byte are equal.
        /// </summary>
        private byte _Value;

        /// <summary>
        /// Return the string name of _Value
        /// </summary>
        /// <returns>name</returns>
        public override string ToString()
        {
            // Trace: an ID of 5 matches its case and returns "WAKEUP_PERIOD_1ST_WINDOW", while 13
            // matches no case and returns "13". The result is therefore either a name or a run of
            // digits, never empty and never null.
            switch (_Value)
            {
                // 0 has its own case, so a default-valued ID reads "None" rather than "0".
                case 0:
                    return "None";
                case 1:
                    return "OPERATION_MODE";
                case 2:
                    return "WAKEUP_STATUS";
                case 3:
                    return "DEFAULT_WAKEUP_PERIOD";
                case 4:
                    return "START_TIME_1ST_WINDOW";
                case 5:
                    return "WAKEUP_PERIOD_1ST_WINDOW";
                case 6:
                    return "START_TIME_2ND_WINDOW";
                case 7:
                    return "WAKEUP_PERIOD_2ND_WINDOW";
                case 8:
                    return "ENABLE_TIME_WINDOWS";
                case 9:
                    return "ENABLE_WAKEUP_PERIODS";
                case 10:
                    return "EXTENDED_OPERATION_MODE";
                case 11:
                    return "LOGGER_RECORD_COUNT";
                case 12:
                    return "LOGGER_LOOP_NUMBER";

                case 32:
                    return "APPLICATION_STATUS";
                case 34:
                    return "ALARM_CONFIGURATION";
                case 35:
                    return "LOGGER_EXTENDED_STATUS";
                case 36:
                    return "ALARM_TIME_AFFECTION";


                // 49 is the last named number before 104, so every value from 50 to 103 prints as
                // digits; for example, 60 gives "60".
                case 48:
                    return "DAILY_INDEX_STORAGE_HOUR";
                case 49:
                    return "DAILY_INDEX_STORAGE_DATE";


                case 104:
                    return "PUSH_FRAME_START_TIME";
                case 105:
                    return "PUSH_FRAME_TRANSM_STEP";
                case 106:
                    return "PUSH_FRAME";
                case 107:
                    return "MAXIMUM_CANCELLATION";

     
                case 112:
                    return "MINIMUM_FLOW_RATE";
                case 113:
                    return "CURRENT_FLOW_RATE";
                case 114:
                    return "MAXIMUM_FLOW_RATE";
                case 115:
                    return "MAXIMUM_BACKFLOW_RATE";
                case 116:
                    return "MINIMUM_FLOW_RATE_DATE";
                case 117:
                    return "MAXIMUM_FLOW_RATE_DATE";
                case 118:
                    return "MAXIMUM_BACKFLOW_RATE_DATE";


                // The jump from 118 to 128 leaves 119 to 127 unnamed, and 135 is also missing
                // between 134 and 136, so those values reach the default.
                case 128:
                    return "LOGGER_MEASUREMENT_PERIOD";
                case 129:
                    return "LOGGER_START_HOUR";
                case 130:
                    return "LOGGER_DAY_OF_WEEK_MONTH";
                case 131:
                    return "LOGGER_MEASUREMENT_TIME";
                case 132:
                    return "LOGGER_START_MINUTE";
                case 133:
                    return "POLLING_GROUP_NUMBER";
                case 134:
                    return "MULTICAST_GROUP_NUMBER";

                case 136:
                    return "RESIDUAL_LEAKAGE_THRESHOLD_A";
                case 137:
                    return "EXTREME_LEAKAGE_THRESHOLD_A";
                case 138:
                    return "RESIDUAL_LEAKAGE_PERIOD_A";
                case 139:
                    return "RESIDUAL_LEAKAGE_THRESHOLD_B";
                case 140:
                    return "EXTREME_LEAKAGE_THRESHOLD_B";
                case 141:
                    return "RESIDUAL_LEAKAGE_PERIOD_B";


                case 144:
                    return "BATTERY_END_DETECTION_DATE";
                case 145:
                    return "WIRECUT_DETECTION_DATE_A";
                case 146:
                    return "WIRECUT_DETECTION_DATE_B";
                case 147:
                    return "READ_FAULT_DETECTION_DATE_A";
                case 148:
                    return "READ_FAULT_DETECTION_DATE_B";
                case 149:
                    return "WIRECUT_DETECTION_DATE_C";
                case 150:
                    return "WIRECUT_DETECTION_DATE_D";
                case 151:
                    return "LOGGER_START_DATE";


                case 152:
                    return "RESIDUAL_LEAKAGE_THRESHOLD_C";
                case 153:
                    return "EXTREME_LEAKAGE_THRESHOLD_C";
                case 154:
                    return "RESIDUAL_LEAKAGE_PERIOD_C";
                case 155:
                    return "RESIDUAL_LEAKAGE_THRESHOLD_D";
                case 156:
                    return "EXTREME_LEAKAGE_THRESHOLD_D";
                case 157:
                    return "RESIDUAL_LEAKAGE_PERIOD_D";

                // 158 to 161 have no case, so the run from 144 to 157 stops here and the names
                // resume at 162.
                case 162:
                    return "BATTERY_LIFE_DURATION";
                case 163:
                    return "PULSE_WEIGHT_A";
                case 164:
                    return "PULSE_WEIGHT_B";
                case 165:
                    return "PULSE_WEIGHT_C";
                case 166:
                    return "PULSE_WEIGHT_D";

                case 167:
                    return "SAMPLING_FREQUENCY";
                
                case 176:
                    return "ALARM_REPEATERS_COUNT";
                case 177:
                    return "ALARM_REPEATER1_ADDRESS";
                case 178:
                    return "ALARM_REPEATER2_ADDRESS";
                case 179:
                    return "ALARM_REPEATER3_ADDRESS";
                case 180:
                    return "ALARM_RECIPIENT_ADDRESS";

                // 168 to 175 and 181 to 191 have no names, so an ID of 185, for example, prints
                // "185".
                case 192:
                    return "EXTREME_LEAKAGE_PERIOD_A";
                case 193:
                    return "EXTREME_LEAKAGE_PERIOD_B";
                case 194:
                    return "EXTREME_LEAKAGE_PERIOD_C";
                case 195:
                    return "EXTREME_LEAKAGE_PERIOD_D";
                case 196:
                    return "MEASUREMENT_STEP";
                case 197:
                    return "BACKFLOW_SPEC_PERIOD_A";
                case 198:
                    return "BACKFLOW_SPEC_THRESHOLD_A";
                case 199:
                    return "BACKFLOW_SPEC_PERIOD_B";
                case 200:
                    return "BACKFLOW_SPEC_THRESHOLD_B";
                case 201:
                    return "BACKFLOW_SPEC_MONTH_DETECTIONS_A";
                case 202:
                    return "BACKFLOW_SPEC_MONTH_DETECTIONS_B";
                case 203:
                    return "BACKFLOW_STD_PERIOD_A";
                case 204:
                    return "BACKFLOW_STD_THRESHOLD_A";
                case 205:
                    return "BACKFLOW_STD_PERIOD_B";
                case 206:
                    return "BACKFLOW_STD_THRESHOLD_B";

  
                // 230 stands alone after an unnamed stretch from 207 to 229, so an ID of 210
                // prints "210" while 230 prints its name.
                case 230:
                    return "SECRET_PARAMETER_E6";
                case 232:
                    return "FRAMES_RECEIVED";
                case 233:
                    return "FRAMES_SENT";
                case 234:
                    return "TIME_DURATION_IN_RX_TX";
                case 235:
                    return "NUMBER_OF_FRAME_IN_RX_TX";
                case 237:
                    return "LIFE_TIME_DAYS";
                case 238:
                    return "EXTENDED_BATTERY_LIFE_COUNTER";
                // The fallback yields the plain decimal value; for example, 250 gives "250", so a
                // log line shows some identifier even for an unnamed byte. FromString cannot turn
                // such digits back into the byte, because it matches names only.
                default:
                    return _Value.ToString();
            }
        }

        /// <summary>
        /// Return the command number from the string name
        /// </summary>
        /// <param name="aValue">Name</param>
        /// <returns>Number</returns>
        public static byte FromString(string aValue)
        {
            // This is the reverse of ToString for the names listed. An exact, case-sensitive match
            // on the whole string returns the number: "PUSH_FRAME" gives 106, while "push_frame"
            // or "PUSH_FRAME " with a trailing space gives 0. A null aValue matches no case and
            // also ends in the default. The result is a byte, which converts implicitly to an ID
            // where one is needed.
            switch (aValue)
            {
                // There is no case for "None", yet it still returns 0 through the default. The
                // round trip from ToString to FromString therefore also holds for 0.
                case "OPERATION_MODE":
                    return 1;
                case "WAKEUP_STATUS":
                    return 2;
                case "DEFAULT_WAKEUP_PERIOD":
                    return 3;
                case "START_TIME_1ST_WINDOW":
                    return 4;
                case "WAKEUP_PERIOD_1ST_WINDOW":
                    return 5;
                case "START_TIME_2ND_WINDOW":
                    return 6;
                case "WAKEUP_PERIOD_2ND_WINDOW":
                    return 7;
                case "ENABLE_TIME_WINDOWS":
                    return 8;
                case "ENABLE_WAKEUP_PERIODS":
                    return 9;
                case "EXTENDED_OPERATION_MODE":
                    return 10;
                case "LOGGER_RECORD_COUNT":
                    return 11;
                case "LOGGER_LOOP_NUMBER":
                    return 12;

                case "APPLICATION_STATUS":
                    return 32;
                case "ALARM_CONFIGURATION":
                    return 34;
                case "LOGGER_EXTENDED_STATUS":
                    return 35;
                case "ALARM_TIME_AFFECTION":
                    return 36;


                case "DAILY_INDEX_STORAGE_HOUR":
                    return 48;
                case "DAILY_INDEX_STORAGE_DATE":
                    return 49;


                // Round-trip example: an ID of 105 prints "PUSH_FRAME_TRANSM_STEP", and that
                // string returns 105 here.
                case "PUSH_FRAME_START_TIME":
                    return 104;
                case "PUSH_FRAME_TRANSM_STEP":
                    return 105;
                case "PUSH_FRAME":
                    return 106;
                case "MAXIMUM_CANCELLATION":
                    return 107;


                case "MINIMUM_FLOW_RATE":
                    return 112;
                case "CURRENT_FLOW_RATE":
                    return 113;
                case "MAXIMUM_FLOW_RATE":
                    return 114;
                case "MAXIMUM_BACKFLOW_RATE":
                    return 115;
                case "MINIMUM_FLOW_RATE_DATE":
                    return 116;
                case "MAXIMUM_FLOW_RATE_DATE":
                    return 117;
                case "MAXIMUM_BACKFLOW_RATE_DATE":
                    return 118;


                // Cases appear in ascending number order, as in the constant list and in ToString,
                // so the three lists can be compared line by line when a number is added or
                // changed.
                case "LOGGER_MEASUREMENT_PERIOD":
                    return 128;
                case "LOGGER_START_HOUR":
                    return 129;
                case "LOGGER_DAY_OF_WEEK_MONTH":
                    return 130;
                case "LOGGER_MEASUREMENT_TIME":
                    return 131;
                case "LOGGER_START_MINUTE":
                    return 132;
                case "POLLING_GROUP_NUMBER":
                    return 133;
                case "MULTICAST_GROUP_NUMBER":
                    return 134;

                case "RESIDUAL_LEAKAGE_THRESHOLD_A":
                    return 136;
                case "EXTREME_LEAKAGE_THRESHOLD_A":
                    return 137;
                case "RESIDUAL_LEAKAGE_PERIOD_A":
                    return 138;
                case "RESIDUAL_LEAKAGE_THRESHOLD_B":
                    return 139;
                case "EXTREME_LEAKAGE_THRESHOLD_B":
                    return 140;
                case "RESIDUAL_LEAKAGE_PERIOD_B":
                    return 141;


                case "BATTERY_END_DETECTION_DATE":
                    return 144;
                case "WIRECUT_DETECTION_DATE_A":
                    return 145;
                case "WIRECUT_DETECTION_DATE_B":
                    return 146;
                case "READ_FAULT_DETECTION_DATE_A":
                    return 147;
                case "READ_FAULT_DETECTION_DATE_B":
                    return 148;
                case "WIRECUT_DETECTION_DATE_C":
                    return 149;
                case "WIRECUT_DETECTION_DATE_D":
                    return 150;
                case "LOGGER_START_DATE":
                    return 151;


                case "RESIDUAL_LEAKAGE_THRESHOLD_C":
                    return 152;
                case "EXTREME_LEAKAGE_THRESHOLD_C":
                    return 153;
                case "RESIDUAL_LEAKAGE_PERIOD_C":
                    return 154;
                case "RESIDUAL_LEAKAGE_THRESHOLD_D":
                    return 155;
                case "EXTREME_LEAKAGE_THRESHOLD_D":
                    return 156;
                case "RESIDUAL_LEAKAGE_PERIOD_D":
                    return 157;

                // A lookup of "BATTERY_LIFE_DURATION" returns 162, which converts to an ID that
                // prints the same name again.
                case "BATTERY_LIFE_DURATION":
                    return 162;
                case "PULSE_WEIGHT_A":
                    return 163;
                case "PULSE_WEIGHT_B":
                    return 164;
                case "PULSE_WEIGHT_C":
                    return 165;
                case "PULSE_WEIGHT_D":
                    return 166;

                case "SAMPLING_FREQUENCY":
                    return 167;
                
                case "ALARM_REPEATERS_COUNT":
                    return 176;
                case "ALARM_REPEATER1_ADDRESS":
                    return 177;
                case "ALARM_REPEATER2_ADDRESS":
                    return 178;
                case "ALARM_REPEATER3_ADDRESS":
                    return 179;
                case "ALARM_RECIPIENT_ADDRESS":
                    return 180;

                case "EXTREME_LEAKAGE_PERIOD_A":
                    return 192;
                case "EXTREME_LEAKAGE_PERIOD_B":
                    return 193;
                case "EXTREME_LEAKAGE_PERIOD_C":
                    return 194;
                case "EXTREME_LEAKAGE_PERIOD_D":
                    return 195;
                case "MEASUREMENT_STEP":
                    return 196;
                case "BACKFLOW_SPEC_PERIOD_A":
                    return 197;
                case "BACKFLOW_SPEC_THRESHOLD_A":
                    return 198;
                case "BACKFLOW_SPEC_PERIOD_B":
                    return 199;
                case "BACKFLOW_SPEC_THRESHOLD_B":
                    return 200;
                case "BACKFLOW_SPEC_MONTH_DETECTIONS_A":
                    return 201;
                case "BACKFLOW_SPEC_MONTH_DETECTIONS_B":
                    return 202;
                case "BACKFLOW_STD_PERIOD_A":
                    return 203;
                case "BACKFLOW_STD_THRESHOLD_A":
                    return 204;
                case "BACKFLOW_STD_PERIOD_B":
                    return 205;
               case "BACKFLOW_STD_THRESHOLD_B":
                    return 206;

                // Each case returns the same number as the matching label in ToString. For
                // example, "SECRET_PARAMETER_E6" gives 230, and ToString of 230 gives that name
                // back.
                case "SECRET_PARAMETER_E6":
                    return 230;
                case "FRAMES_RECEIVED":
                    return 232;
                case "FRAMES_SENT":
                    return 233;
                case "TIME_DURATION_IN_RX_TX":
                    return 234;
                case "NUMBER_OF_FRAME_IN_RX_TX":
                    return 235;
                case "LIFE_TIME_DAYS":
                    return 237;
                case "EXTENDED_BATTERY_LIFE_COUNTER":
                    return 238;
                // 0 serves both as None and as the not-found result, so the return value alone
                // cannot tell a misspelled or unknown name apart from "None".
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Use to convert ScoutInternalParameterID to byte
        /// </summary>
        /// <param name="aValue">ScoutInternalParameterID</param>
        /// <returns>byte</returns>
        public static implicit operator byte(ScoutInternalParameterID aValue)
        {
            // Lets an ID be passed or compared wherever a byte is expected, handing back the
            // stored value unchanged; for example, an ID made from 106 converts to 106.
            return aValue._Value;
        }
        /// <summary>
        /// Use to convert byte to ScoutInternalParameterID
        /// </summary>
        /// <param name="aValue">byte</param>
        /// <returns>ScoutInternalParameterID</returns>
        public static implicit operator ScoutInternalParameterID(byte aValue)
        {
            // Lets the byte constants be assigned straight to an ID: ScoutInternalParameterID lId
            // = ScoutInternalParameterID.PUSH_FRAME holds 106. Unnamed bytes are accepted as well.
            return new ScoutInternalParameterID(aValue);
        }

        /// <summary>
        /// Private constructor for byte to struct conversion
        /// </summary>
        /// <param name="aValue">command</param>
        private ScoutInternalParameterID(byte aValue)
        {
            // Stores the byte with no range or name check, so 250 makes an ID whose ToString is
            // "250".
            _Value = aValue;
        }
    }
}
