/*
 * Converts meter types, held as short ids, to display texts and back, and answers fixed questions
 * about each type. Most id constants sit beside a static property holding that type's display
 * text. GetName turns an id into its text, and Parse compares a text against the same properties
 * to get the id back; Unknown (0) is the fallback in both directions. GetList and GetGeneralList
 * build the ids offered for a channel number, GetManufacturerAndCounter gives an id a three-letter
 * code and a counter number, and GetNames goes from a counter number to display texts. No state is
 * kept, so the static methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace SelmeVia
{
    /// <summary>
    /// Has only constants, static properties, static methods and a nested class. There are no
    /// instance members, so callers use it through the type name and never create an object.
    /// </summary>
    public class MeterType
    {
        /// <summary>
        /// Ids are const short, so the compiler copies each value into any code that uses it, and
        /// changing a number means rebuilding those callers. Two constants with the same value
        /// cannot both be case labels in one switch. Parse returns Unknown (0) for text it does not
        /// match, and GetName returns Unknown's text for ids it has no case for.
        /// </summary>
        public const short Unknown                      = 0;
        /// <summary>
        /// Each rs property returns a fixed literal. GetName hands these texts out, and Parse
        /// matches input against them with C# string ==, which is ordinal and case-sensitive.
        /// Editing a text therefore changes which strings Parse accepts. For example, Parse("gas
        /// meter") returns 0, not 257, because it differs in case from "Gas meter".
        /// </summary>
        public static string rsUnknown { get { return "Unknown"; } }

        /// <summary>
        /// Ids start at 1 for the named types. GetName and Parse map 1 and "N/B 101/501" to each
        /// other. GetList offers this id only when the channel is 0.
        /// </summary>
        public const short NB101_501                    = 1;
        public static string rsNB101_501 { get { return "N/B 101/501"; } }

        public const short PolluSonic_2                 = 2;
        public static string rsPolluSonic_2 { get { return "PolluSonic 2"; } }

        public const short PolluCom_2M                  = 3;
        public static string rsPolluCom_2M { get { return "PolluCom 2/M"; } }

        public const short PolluCom_E                   = 4;
        public static string rsPolluCom_E { get { return "PolluCom E"; } }

        public const short PolluTherm                   = 5;
        public static string rsPolluTherm { get { return "PolluTherm"; } }

        public const short PolluWatt_Duo                = 6;
        public static string rsPolluWatt_Duo { get { return "PolluWatt Duo"; } }

        public const short PolluMUK_ET                  = 7;
        public static string rsPolluMUK_ET { get { return "PolluMUK E/T"; } }

        public const short PolluStat_2WR3               = 8;
        /// <summary>
        /// GetName and Parse use rsPolluStat for PolluStat (48), which has no property of its own
        /// beside its constant. rsPolluStat_2WR3 is the text for id 8, so Parse("PolluStat") gives
        /// 48 and Parse("PolluStat 2WR3") gives 8.
        /// </summary>
        public static string rsPolluStat { get { return "PolluStat"; } }
        public static string rsPolluStat_2WR3 { get { return "PolluStat 2WR3"; } }

        /// <summary>
        /// The four PDB/IM ids, 9 to 12, appear only in GetName, Parse and GetList. GetList offers
        /// them only on channel 0. They have no case in GetManufacturerAndCounter, so they get
        /// "000" and 0.
        /// </summary>
        public const short PDBIM_Volume                 = 9;
        public static string rsPDBIM_Volume { get { return "PDB/IM (Volume)"; } }

        public const short PDBIM_Flow                   = 10;
        public static string rsPDBIM_Flow { get { return "PDB/IM (Flow)"; } }

        public const short PDBIM_Heat                   = 11;
        public static string rsPDBIM_Heat { get { return "PDB/IM (Heat)"; } }

        public const short PDBIM_Electricity            = 12;
        public static string rsPDBIM_Electricity { get { return "PDB/IM (Electricity)"; } }

        public const short PolluStat_E                  = 13;
        public static string rsPolluStat_E { get { return "PolluStat E"; } }

        public const short PolluFlow                    = 14;
        public static string rsPolluFlow { get { return "PolluFlow"; } }

        /// <summary>
        /// HRI gets "SEN" and counter 11, and GetNames(11) lists its text. GetList offers it on
        /// channels 0 and 1.
        /// </summary>
        public const short HRI                          = 15;
        public static string rsHRI { get { return "HRI"; } }

        /// <summary>
        /// No constant has the value 16, so GetName(16) returns "Unknown" and Parse never yields
        /// 16. ResidiaM (17) takes its text from rsResidiaM_2006, which is "Residia-M".
        /// </summary>
        public const short ResidiaM                     = 17;
        public static string rsResidiaM_2006 { get { return "Residia-M"; } }

        public const short HRI_Mei_2008                 = 18;
        public static string rsHRI_Mei_2008 { get { return "HRI-Mei (2008)"; } }

        /// <summary>
        /// GetName and Parse both go through rsHRI_Mei_2010, so id 19 and the text "HRI-Mei (2011)"
        /// map to each other. In GetManufacturerAndCounter this id shares a case with HRI_Mei_2008
        /// and gets "SEN" and 11.
        /// </summary>
        public const short HRI_Mei_2010                  = 19;
        public static string rsHRI_Mei_2010 { get { return "HRI-Mei (2011)"; } }

        /// <summary>
        /// Multical and MulticalCompact get "KAM" and counter 7, are listed by GetNames(7), and are
        /// offered by GetList on channels 0 and 3.
        /// </summary>
        public const short Multical                     = 20;
        public static string rsMultical { get { return "Multical"; } }

        public const short MulticalCompact              = 21;
        public static string rsMulticalCompact { get { return "Multical compact"; } }

        public const short PolluStat_2WR4               = 22;
        public static string rsPolluStat_2WR4 { get { return "PolluStat 2WR4"; } }

        public const short ResidiaM_2008                = 23;
        public static string rsResidiaM_2008 { get { return "Residia-M V2"; } }

        public const short ResidiaM_2010                = 24;
        public static string rsResidiaM_2010 { get { return "Residia-M V2.1"; } }

        /// <summary>
        /// Values 26 to 28 have no constant. Encoder_ER56 gets "SEN" and 11 and is offered on
        /// channels 0 and 1. GetNames(11) does not list its text.
        /// </summary>
        public const short Encoder_ER56                = 25;
        public static string rsEncoder_ER56 { get { return "Encoder ER56"; } }

        /// <summary>
        /// Ids 29 to 33, together with 46 and 47, are exactly the seven ids for which
        /// IsHeatMeaterFW2010 returns true. Ids 34 and 35 fall between them and are outside that
        /// set.
        /// </summary>
        public const short PolluComM_FW2                = 29;
        public static string rsPolluComM_FW2 { get { return "PolluCom M (NV)"; } }

        public const short PolluComE_FW2                = 30;
        public static string rsPolluComE_FW2 { get { return "PolluCom E/C (NV)"; } }

        public const short PolluTherm_FW2               = 31;
        public static string rsPolluTherm_FW2 { get { return "PolluTherm (NV)"; } }

        public const short PolluStatE_FW2_WE            = 32;
        public static string rsPolluStatE_FW2_WE { get { return "PolluStat E (NV) WE"; } }

        public const short PolluFlow_FW2                = 33;
        public static string rsPolluFlow_FW2 { get { return "PolluFlow (NV)"; } }

        /// <summary>
        /// FW2_Input1 and FW2_Input2 share one case in GetManufacturerAndCounter, which gives "SEN"
        /// and counter 0. GetList offers both on channels 0 and 1.
        /// </summary>
        public const short FW2_Input1                   = 34;
        public static string rsFW2_Input1 { get { return "MBus 2P Input 1"; } }

        public const short FW2_Input2                   = 35;
        public static string rsFW2_Input2 { get { return "MBus 2P Input 2"; } }

        /// <summary>
        /// Values 36 to 45 have no constant, so this group continues at 46.
        /// </summary>
        public const short PolluStatE_FW2_EE            = 46;
        public static string rsPolluStatE_FW2_EE { get { return "PolluStat E (NV) EE"; } }

        public const short PolluTherm_FW2_EL            = 47;
        public static string rsPolluTherm_FW2_EL { get { return "PolluTherm (NV) EL"; } }

        /// <summary>
        /// PolluStat (48) gets its text from rsPolluStat, declared next to PolluStat_2WR3.
        /// GetManufacturerAndCounter groups it with the ids 29 to 33, 46 and 47 ("SEN", 7), but
        /// IsHeatMeaterFW2010(48) returns false.
        /// </summary>
        public const short PolluStat                    = 48;

        /// <summary>
        /// From 101 on, ids come in scattered groups. Any value between the groups, such as 103 or
        /// 200, makes GetName return "Unknown".
        /// </summary>
        public const short CosmosEncoder                = 101;
        public static string rsCosmosEncoder { get { return "Cosmos Encoder"; } }

        public const short CosmosHybEle                 = 102;
        public static string rsCosmosHybEle { get { return "Cosmos Hyb/Ele"; } }

        /// <summary>
        /// AccuPuls, CosmosEncoder and CosmosHybEle each get "MEI" and counter 11, and all three
        /// texts appear in GetNames(11).
        /// </summary>
        public const short AccuPuls                     = 107;
        public static string rsAccuPuls { get { return "Accupuls"; } }

        /// <summary>
        /// SensonicI, SensonicII and IstameterIII are offered only on channel 0. They have no case
        /// in GetManufacturerAndCounter, so they get "000" and 0.
        /// </summary>
        public const short SensonicII                   = 154;
        public static string rsSensonicII { get { return "Sensonic II"; } }

        public const short IstameterIII                 = 155;
        public static string rsIstameterIII { get { return "Istameter III"; } }

        /// <summary>
        /// WSD4LG, WR5LG and WR6LG get "SIE" and 7, along with PolluStat_2WR4. GetList offers all
        /// four on channels 0 and 3.
        /// </summary>
        public const short WSD4LG                       = 156;
        public static string rsWSD4LG { get { return "WSD4 (L&G)"; } }

        public const short SensonicI                    = 161;
        public static string rsSensonicI { get { return "Sensonic I"; } }

        public const short WR5LG                        = 163;
        public static string rsWR5LG { get { return "2WR5 L&G"; } }

        public const short WR6LG                        = 164;
        public static string rsWR6LG { get { return "2WR6 L&G"; } }

        /// <summary>
        /// Calmex gets manufacturer "000" explicitly, which is the same as the default, and counter
        /// 7.
        /// </summary>
        public const short Calmex                       = 211;
        public static string rsCalmex { get { return "Calmex"; } }

        /// <summary>
        /// GetGeneralList returns the four generic types, 256 to 259, in this order. On channel 0,
        /// GetList places them right after Unknown, and channel 4 offers only WaterMeter. Their
        /// GetManufacturerAndCounter counters are 11, 21, 8 and 7.
        /// </summary>
        public const short WaterMeter                   = 256;
        public static string rsWaterMeter { get { return "Water meter"; } }

        public const short GasMeter                     = 257;
        public static string rsGasMeter { get { return "Gas meter"; } }

        public const short ElectricityMeter             = 258;
        public static string rsElectricityMeter { get { return "Electricity meter"; } }

        public const short HeatMeter                    = 259;
        public static string rsHeatMeter { get { return "Heat meter"; } }

        /// <summary>
        /// FM2DK appears in GetName, Parse and GetList (channels 0 and 1), but has no case in
        /// GetManufacturerAndCounter, so it gets "000" and 0.
        /// </summary>
        public const short FM2DK                        = 300;
        public static string rsFM2DK { get { return "FM-2D/K"; } }

        /// <summary>
        /// All seven ZPA ids get "ZPA" and counter 8 and are listed by GetNames(8). GetList offers
        /// only the two base types, 810 and 830, on channels 0 and 3.
        /// </summary>
        public const short ZPAelmer1phase               = 810;
        public static string rsZPAelmer1phase { get { return "ZPA Electro Meter Single Phase"; } }
        public const short ZPAelmer1phaseStat           = 811;
        public static string rsZPAelmer1phaseStat { get { return "ZPA Electro Meter Single Phase (+Status)"; } }
        public const short ZPAelmer1phaseStatRel        = 812;
        public static string rsZPAelmer1phaseStatRel { get { return "ZPA Electro Meter Single Phase (+Status +Relays)"; } }

        public const short ZPAelmer3phase               = 830;
        public static string rsZPAelmer3phase { get { return "ZPA Electro Meter Three Phase"; } }
        public const short ZPAelmer3phaseStat           = 831;
        public static string rsZPAelmer3phaseStat { get { return "ZPA Electro Meter Three Phase (+Status)"; } }
        public const short ZPAelmer3phaseStatRel2       = 832;
        public static string rsZPAelmer3phaseStatRel2 { get { return "ZPA Electro Meter Three Phase (+Status +2Relays)"; } }
        public const short ZPAelmer3phaseStatRel3       = 833;
        public static string rsZPAelmer3phaseStatRel3 { get { return "ZPA Electro Meter Three Phase (+Status +3Relays)"; } }

        /// <summary>
        /// Ramar ids are offered only on channels 0 and 5. ReturnsMeterID returns false for the
        /// impulse transponder only, while ReturnsFabNo returns false for both Ramar ids.
        /// </summary>
        public const short RamarImpulseTransponder      = 898;
        public static string rsRamarImpulseTransponder { get { return "Ramar Impulse Transponder"; } }
        public const short RamarMinibusTransponder      = 899;
        public static string rsRamarMinibusTransponder { get { return "Ramar Minibus Transponder"; } }

        /// <summary>
        /// The WaveFlow texts are the same as their identifiers. All five ids are offered on
        /// channels 0 and 2. They have no case in GetManufacturerAndCounter ("000", 0) and GetNames
        /// does not list them.
        /// </summary>
        public const short WaveFlowModuleTypeStandard        = 901;
        public static string rsWaveFlowModuleTypeStandard { get { return "WaveFlowModuleTypeStandard"; } }
        public const short WaveFlowModuleTypeBackFlow        = 902;
        public static string rsWaveFlowModuleTypeBackFlow { get { return "WaveFlowModuleTypeBackFlow"; } }
        public const short WaveFlowModuleType5wires          = 903;
        public static string rsWaveFlowModuleType5wires { get { return "WaveFlowModuleType5wires"; } }
        public const short WaveFlowModuleType4inputs        = 904;
        public static string rsWaveFlowModuleType4inputs { get { return "WaveFlowModuleType4inputs"; } }
        public const short WaveFlowModuleType4800            = 905;
        public static string rsWaveFlowModuleType4800 { get { return "WaveFlowModuleType4800"; } }

        /// <summary>
        /// Value 918 has no constant. All eleven Scout ids, 910 to 917 and 919 to 921, are offered
        /// on channels 0 and 2. AlrenoScoutOther can also be reached through the alias Other.
        /// </summary>
        public const short AlrenoScoutOther             = 910;
        public static string rsAlrenoScoutOther { get { return "AlrenoScoutOther"; } }
        public const short ScoutP2                      = 911;
        public static string rsScoutP2 { get { return "Scout-P2"; } }
        public const short ScoutP4                      = 912;
        public static string rsScoutP4 { get { return "Scout-P4"; } }
        public const short ScoutHriA3                   = 913;
        public static string rsScoutHriA3 { get { return "Scout-HRI-A3"; } }
        public const short ScoutHriA4                   = 914;
        public static string rsScoutHriA4 { get { return "Scout-HRI-A4"; } }
        /// <summary>
        /// ScoutP displays as "Scout-R1", so Parse("Scout-R1") returns 915, while Parse("Scout-P")
        /// returns 0.
        /// </summary>
        public const short ScoutP                       = 915;
        public static string rsScoutP { get { return "Scout-R1"; } }
        public const short ScoutMB                      = 916;
        public static string rsScoutMB { get { return "Scout-MB"; } }
        public const short ScoutS                       = 917;
        public static string rsScoutS { get { return "Scout-S"; } }
        /// <summary>
        /// ScoutRepeater and ScoutWavecard get counter 0, while the other nine Scout ids get 11.
        /// ReturnsMeterID and ReturnsFabNo both return false for these two.
        /// </summary>
        public const short ScoutRepeater                = 919;
        public static string rsScoutRepeater { get { return "Scout-Repeater"; } }
        public const short ScoutWavecard                = 920;
        public static string rsScoutWavecard { get { return "Scout-Wavecard"; } }
        public const short ScoutSV2                     = 921;
        public static string rsScoutSV2 { get { return "Scout-S V2"; } }

        /// <summary>
        /// CybleRF and PulseRF are offered on channels 0 and 6 and get "000" and 11. GetNames lists
        /// their texts only in its default branch.
        /// </summary>
        public const short CybleRF                      = 940;
        public static string rsCybleRF { get { return "Cyble RF"; } }
        public const short PulseRF                      = 941;
        public static string rsPulseRF { get { return "Pulse RF"; } }

        /// <summary>
        /// iPERL, HRI_RF and eRegister are offered on channels 0 and 7 and get "SEN" and 11. iPERL
        /// and eRegister can also be reached through the Wild_ aliases below.
        /// </summary>
        public const short iPERL                      = 960;
        public static string rsiPERL { get { return "iPERL"; } }
        public const short HRI_RF                    = 961;
        public static string rsHRI_RF { get { return "HRI-RF"; } }
        public const short eRegister                      = 962;
        public static string rseRegister { get { return "eRegister"; } }

        // names callers use for types above
        public const short Other = AlrenoScoutOther;
        /// <summary>
        /// These aliases share values with existing ids: Other is 910, Wild_MeterGuard is 960 and
        /// Wild_eRegister is 962. GetName(Wild_MeterGuard) therefore returns "iPERL", and Parse
        /// never returns anything other than the base id.
        /// </summary>
        public const short Wild_MeterGuard = iPERL;
        public const short Wild_eRegister = eRegister;

        // meter types by the channel they are read through
        public class Transmission
        {
            /// <summary>
            /// Flag takes its value from Channel.Flag at compile time, so Channel.Flag must be a
            /// constant that converts to short. Nothing in MeterType reads it.
            /// </summary>
            public const short Flag = Channel.Flag;
        }

        /// <summary>
        /// Switches on the id and returns that type's rs text, so the result is never null. For
        /// example, GetName(257) returns "Gas meter". Aliases resolve to their base text.
        /// </summary>
        public static string GetName(short id)
        {
            switch (id)
            {
                case Unknown:
                    return rsUnknown;
                case NB101_501:
                    return rsNB101_501;
                case PolluSonic_2:
                    return rsPolluSonic_2;
                case PolluCom_2M:
                    return rsPolluCom_2M;
                case PolluCom_E:
                    return rsPolluCom_E;
                case PolluTherm:
                    return rsPolluTherm;
                case PolluWatt_Duo:
                    return rsPolluWatt_Duo;
                case PolluMUK_ET:
                    return rsPolluMUK_ET;
                case PolluStat_2WR3:
                    return rsPolluStat_2WR3;
                case PDBIM_Volume:
                    return rsPDBIM_Volume;
                case PDBIM_Flow:
                    return rsPDBIM_Flow;
                case PDBIM_Heat:
                    return rsPDBIM_Heat;
                case PDBIM_Electricity:
                    return rsPDBIM_Electricity;
                case PolluStat_E:
                    return rsPolluStat_E;
                case PolluFlow:
                    return rsPolluFlow;
                case HRI:
                    return rsHRI;
                case ResidiaM:
                    return rsResidiaM_2006;
                case HRI_Mei_2008:
                    return rsHRI_Mei_2008;
                case HRI_Mei_2010:
                    return rsHRI_Mei_2010;
                case Multical:
                    return rsMultical;
                case MulticalCompact:
                    return rsMulticalCompact;
                case PolluStat_2WR4:
                    return rsPolluStat_2WR4;
                case ResidiaM_2008:
                    return rsResidiaM_2008;
                case ResidiaM_2010:
                    return rsResidiaM_2010;
                case Encoder_ER56:
                    return rsEncoder_ER56;
                case PolluComM_FW2:
                    return rsPolluComM_FW2;
                case PolluComE_FW2:
                    return rsPolluComE_FW2;
                case PolluTherm_FW2:
                    return rsPolluTherm_FW2;
                case PolluStatE_FW2_WE:
                    return rsPolluStatE_FW2_WE;
                case PolluStat:
                    return rsPolluStat;
                case PolluFlow_FW2:
                    return rsPolluFlow_FW2;
                case FW2_Input1:
                    return rsFW2_Input1;
                case FW2_Input2:
                    return rsFW2_Input2;
                case PolluStatE_FW2_EE:
                    return rsPolluStatE_FW2_EE;
                case PolluTherm_FW2_EL :
                    return rsPolluTherm_FW2_EL;
                case CosmosEncoder:
                    return rsCosmosEncoder;
                case CosmosHybEle:
                    return rsCosmosHybEle;
                case AccuPuls:
                    return rsAccuPuls;
                case SensonicII:
                    return rsSensonicII;
                case IstameterIII:
                    return rsIstameterIII;
                case WSD4LG:
                    return rsWSD4LG;
                case SensonicI:
                    return rsSensonicI;
                case WR5LG:
                    return rsWR5LG;
                case WR6LG:
                    return rsWR6LG;
                case Calmex:
                    return rsCalmex;
                case FM2DK:
                    return rsFM2DK;
                case ZPAelmer1phase:
                    return rsZPAelmer1phase;
                case ZPAelmer1phaseStat:
                    return rsZPAelmer1phaseStat;
                case ZPAelmer1phaseStatRel:
                    return rsZPAelmer1phaseStatRel;

                case ZPAelmer3phase:
                    return rsZPAelmer3phase;
                case ZPAelmer3phaseStat:
                    return rsZPAelmer3phaseStat;
                case ZPAelmer3phaseStatRel2:
                    return rsZPAelmer3phaseStatRel2;
                case ZPAelmer3phaseStatRel3:
                    return rsZPAelmer3phaseStatRel3;

                case RamarImpulseTransponder:
                    return rsRamarImpulseTransponder;
                case RamarMinibusTransponder:
                    return rsRamarMinibusTransponder;

                case WaveFlowModuleTypeStandard:
                    return rsWaveFlowModuleTypeStandard;
                case WaveFlowModuleTypeBackFlow:
                    return rsWaveFlowModuleTypeBackFlow;
                case WaveFlowModuleType5wires:
                    return rsWaveFlowModuleType5wires;
                case WaveFlowModuleType4inputs:
                    return rsWaveFlowModuleType4inputs;
                case WaveFlowModuleType4800:
                    return rsWaveFlowModuleType4800;

                case AlrenoScoutOther:
                    return rsAlrenoScoutOther;
                case ScoutP2:
                    return rsScoutP2;
                case ScoutP4:
                    return rsScoutP4;
                case ScoutHriA3:
                    return rsScoutHriA3;
                case ScoutHriA4:
                    return rsScoutHriA4;
                case ScoutP:
                    return rsScoutP;
                case ScoutMB:
                    return rsScoutMB;
                case ScoutS:
                    return rsScoutS;
                case ScoutSV2:
                    return rsScoutSV2;
                case ScoutRepeater:
                    return rsScoutRepeater;
                case ScoutWavecard:
                    return rsScoutWavecard;

                case WaterMeter:
                    return rsWaterMeter;
                case GasMeter:
                    return rsGasMeter;
                case ElectricityMeter:
                    return rsElectricityMeter;
                case HeatMeter:
                    return rsHeatMeter;

                case CybleRF:
                    return rsCybleRF;
                case PulseRF:
                    return rsPulseRF;

                case iPERL:
                    return rsiPERL;
                case HRI_RF:
                    return rsHRI_RF;
                case eRegister:
                    return rseRegister;
                // Covers negative ids, gaps such as 16 or 26 and anything above 962, returning
                // "Unknown" instead of throwing.
                default:
                    return rsUnknown;
            }
        }

        /// <summary>
        /// Fills a list the caller owns instead of returning a new one. Clear runs first, so a list
        /// reused across channel changes does not keep the previous channel's ids. Each Add boxes a
        /// short, so reading an item back needs a cast to short; unboxing it as int throws
        /// InvalidCastException.
        /// </summary>
        public static void GetList(short channel, ArrayList meterTypes)
        {
            meterTypes.Clear();

            // Unknown always comes first, so a channel that no test below names, such as 8 or -1,
            // yields the one-item list [0].
            meterTypes.Add(Unknown);

            // Channel 4 yields [0, 256]. No later test names channel 4, so the early return only
            // skips checks that would add nothing.
            if (channel == 4)
            {
                meterTypes.Add(WaterMeter);
                return;
            }

            // Every block below tests channel 0 plus at most one other channel, so channel 0 gets
            // every id this method adds. The list keeps block order, not numeric order: channel 0
            // begins 0, 256, 257, 258, 259, 107, 211.
            if (channel == 0)
            {
                meterTypes.Add(WaterMeter);
                meterTypes.Add(GasMeter);
                meterTypes.Add(ElectricityMeter);
                meterTypes.Add(HeatMeter);
            }

            // On channel 1 the blocks testing 0 or 1 yield 30 ids after Unknown, running from
            // AccuPuls to PolluFlow_FW2 in block order.
            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(AccuPuls);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(Calmex);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(CosmosEncoder);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(CosmosHybEle);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(FM2DK);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(FW2_Input1);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(FW2_Input2);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(HRI);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(HRI_Mei_2008);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(HRI_Mei_2010);
            }

            // IstameterIII, NB101_501, the four PDB/IM ids, PolluSonic_2, SensonicI and SensonicII
            // are added only when the channel is 0.
            if (channel == 0)
            {
                meterTypes.Add(IstameterIII);
            }

            // Channel 3 collects eight ids after Unknown: Multical, MulticalCompact,
            // PolluStat_2WR4, WR5LG, WR6LG, WSD4LG, ZPAelmer1phase and ZPAelmer3phase.
            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(Multical);
            }

            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(MulticalCompact);
            }

            if (channel == 0)
            {
                meterTypes.Add(NB101_501);
            }

            if (channel == 0)
            {
                meterTypes.Add(PDBIM_Electricity);
            }

            if (channel == 0)
            {
                meterTypes.Add(PDBIM_Flow);
            }

            if (channel == 0)
            {
                meterTypes.Add(PDBIM_Heat);
            }

            if (channel == 0)
            {
                meterTypes.Add(PDBIM_Volume);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluCom_2M);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluCom_E);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluFlow);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluMUK_ET);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluTherm);
            }

            if (channel == 0)
            {
                meterTypes.Add(PolluSonic_2);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluStat);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluStat_E);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluWatt_Duo);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(ResidiaM);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluStat_2WR3);
            }

            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(PolluStat_2WR4);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(ResidiaM_2008);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(ResidiaM_2010);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(Encoder_ER56);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluComM_FW2);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluComE_FW2);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluTherm_FW2);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluTherm_FW2_EL);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluStatE_FW2_WE);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluStatE_FW2_EE);
            }

            if (channel == 0 || channel == 1)
            {
                meterTypes.Add(PolluFlow_FW2);
            }

            // Channel 2 collects 16 ids after Unknown: the eleven Scout ids, with AlrenoScoutOther
            // last among them, then the five WaveFlow ids.
            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutHriA3);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutHriA4);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutMB);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutP);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutP2);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutP4);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutRepeater);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutS);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutSV2);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(ScoutWavecard);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(AlrenoScoutOther);
            }

            if (channel == 0)
            {
                meterTypes.Add(SensonicI);
            }

            if (channel == 0)
            {
                meterTypes.Add(SensonicII);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(WaveFlowModuleType4800);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(WaveFlowModuleType4inputs);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(WaveFlowModuleType5wires);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(WaveFlowModuleTypeBackFlow);
            }

            if (channel == 0 || channel == 2)
            {
                meterTypes.Add(WaveFlowModuleTypeStandard);
            }

            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(WR5LG);
            }

            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(WR6LG);
            }

            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(WSD4LG);
            }

            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(ZPAelmer1phase);
            }

            // Only the base three-phase ZPA id is added; the status and relay variants 811, 812
            // and 831 to 833 never appear in any channel's list.
            if (channel == 0 || channel == 3)
            {
                meterTypes.Add(ZPAelmer3phase);
            }

            // Channel 5 yields [0, 898, 899], channel 6 yields [0, 940, 941] and channel 7 yields
            // [0, 960, 961, 962].
            if (channel == 0 || channel == 5)
            {
                meterTypes.Add(RamarImpulseTransponder);
            }

            if (channel == 0 || channel == 5)
            {
                meterTypes.Add(RamarMinibusTransponder);
            }

            if (channel == 0 || channel == 6)
            {
                meterTypes.Add(CybleRF);
            }

            if (channel == 0 || channel == 6)
            {
                meterTypes.Add(PulseRF);
            }

            if (channel == 0 || channel == 7)
            {
                meterTypes.Add(iPERL);
            }

            if (channel == 0 || channel == 7)
            {
                meterTypes.Add(HRI_RF);
            }

            if (channel == 0 || channel == 7)
            {
                meterTypes.Add(eRegister);
            }
        }

        /// <summary>
        /// Builds a new array on every call, so a caller that edits the result does not affect
        /// later calls. It has the same four ids, in the same order, that GetList puts after
        /// Unknown on channel 0, but without Unknown.
        /// </summary>
        public static short[] GetGeneralList()
        {
            short[] list = { WaterMeter, GasMeter, ElectricityMeter, HeatMeter };
            return list;
        }

        /// <summary>
        /// Both out values are set before the switch, so every path, including the default, returns
        /// a manufacturer and a counter. For example, Multical yields "KAM" and 7, and GetNames(7)
        /// then includes "Multical". An id with no case, such as PolluStat_2WR3 (8), yields "000"
        /// and 0.
        /// </summary>
        public static void GetManufacturerAndCounter(short id, out String manufacturer, out short counter)
        {
            manufacturer = "000";
            counter = 0;

            switch (id)
            {
                // The generic types keep manufacturer "000" and set only the counter: 11, 21, 8
                // and 7. These are the four counter values GetNames has explicit cases for.
                case WaterMeter:
                    counter = 11;
                    return;

                case GasMeter:
                    counter = 21;
                    return;

                case ElectricityMeter:
                    counter = 8;
                    return;

                case HeatMeter:
                    counter = 7;
                    return;

                case Calmex:
                    manufacturer = "000";
                    counter = 7;
                    return;

                case AccuPuls:
                    manufacturer = "MEI";
                    counter = 11;
                    return;

                case CosmosEncoder:
                    manufacturer = "MEI";
                    counter = 11;
                    return;

                case iPERL:
                    manufacturer = "SEN";
                    counter = 11;
                    return;

                case CosmosHybEle:
                    manufacturer = "MEI";
                    counter = 11;
                    return;

                // Stacked case labels share one body. Each group below sets both outputs and
                // returns, so no group falls into the next.
                case FW2_Input1:
                case FW2_Input2:
                    manufacturer = "SEN";
                    counter = 0;
                    return;

                case HRI_Mei_2008:
                case HRI_Mei_2010:
                    manufacturer = "SEN";
                    counter = 11;
                    return;

                case HRI_RF:
                    manufacturer = "SEN";
                    counter = 11;
                    return;

                case eRegister:
                    manufacturer = "SEN";
                    counter = 11;
                    return;

                // Nine of the eleven Scout ids get "000" and 11; ScoutRepeater and ScoutWavecard
                // are handled further down with counter 0.
                case AlrenoScoutOther:
                case ScoutP:
                case ScoutP2:
                case ScoutP4:
                case ScoutHriA3:
                case ScoutHriA4:
                case ScoutMB:
                case ScoutS:
                case ScoutSV2:
                    manufacturer = "000";
                    counter = 11;
                    return;

                // PolluCom_E, PolluStat_E, PolluTherm and PolluWatt_Duo get "SPX" and 7, while
                // PolluMUK_ET below gets "SPX" and 11. Each of these texts appears in GetNames
                // under the matching counter.
                case PolluCom_E:
                case PolluStat_E:
                case PolluTherm:
                case PolluWatt_Duo:
                    manufacturer = "SPX";
                    counter = 7;
                    return;

                case PolluMUK_ET:
                    manufacturer = "SPX";
                    counter = 11;
                    return;

                case PolluComE_FW2:
                case PolluComM_FW2:
                case PolluStat:
                case PolluStatE_FW2_EE:
                case PolluStatE_FW2_WE:
                case PolluTherm_FW2:
                case PolluTherm_FW2_EL:
                    manufacturer = "SEN";
                    counter = 7;
                    return;

                case ZPAelmer1phase:
                case ZPAelmer1phaseStat:
                case ZPAelmer1phaseStatRel:
                case ZPAelmer3phase:
                case ZPAelmer3phaseStat:
                case ZPAelmer3phaseStatRel2:
                case ZPAelmer3phaseStatRel3:
                    manufacturer = "ZPA";
                    counter = 8;
                    return;

                case Multical:
                case MulticalCompact:
                    manufacturer = "KAM";
                    counter = 7;
                    return;

                case PolluStat_2WR4:
                case WSD4LG:
                case WR5LG:
                case WR6LG:
                    manufacturer = "SIE";
                    counter = 7;
                    return;

                case HRI:
                case ResidiaM_2008:
                case ResidiaM_2010:
                case Encoder_ER56:
                    manufacturer = "SEN";
                    counter = 11;
                    return;

                case RamarImpulseTransponder:
                case RamarMinibusTransponder:
                    manufacturer = "000";
                    counter = 11;
                    return;

                case CybleRF:
                case PulseRF:
                    manufacturer = "000";
                    counter = 11;
                    return;

                // Counter 0 matches the default, so passing it to GetNames falls into GetNames'
                // default branch.
                case ScoutRepeater:
                case ScoutWavecard:
                    manufacturer = "000";
                    counter = 0;
                    return;

                // Covers every id without a case, including aliases only by value and unassigned
                // numbers; the outputs keep the "000" and 0 set at the top.
                default:
                    return;
            }
        }

        /// <summary>
        /// Tests the input against each rs text in turn with ordinal, case-sensitive ==, and
        /// returns the id of the first match. Input is not trimmed, so " Gas meter" returns 0. Null
        /// matches nothing and also returns 0. For each id with its own text, Parse(GetName(id))
        /// gives back that id.
        /// </summary>
        public static short Parse(string meterType)
        {
            // rsUnknown is never tested here; "Unknown" falls through to the final else and still
            // yields 0. The order of the tests matters only if two properties ever return the same
            // text.
            if (meterType == rsNB101_501)
                return MeterType.NB101_501;
            else if (meterType == rsPolluSonic_2)
                return MeterType.PolluSonic_2;
            else if (meterType == rsPolluCom_2M)
                return MeterType.PolluCom_2M;
            else if (meterType == rsPolluCom_E)
                return MeterType.PolluCom_E;
            else if (meterType == rsPolluTherm)
                return MeterType.PolluTherm;
            else if (meterType == rsPolluWatt_Duo)
                return MeterType.PolluWatt_Duo;
            else if (meterType == rsPolluMUK_ET)
                return MeterType.PolluMUK_ET;
            else if (meterType == rsPolluStat_2WR3)
                return MeterType.PolluStat_2WR3;
            else if (meterType == rsPDBIM_Volume)
                return MeterType.PDBIM_Volume;
            else if (meterType == rsPDBIM_Flow)
                return MeterType.PDBIM_Flow;
            else if (meterType == rsPDBIM_Heat)
                return MeterType.PDBIM_Heat;
            else if (meterType == rsPDBIM_Electricity)
                return MeterType.PDBIM_Electricity;
            else if (meterType == rsPolluStat_E)
                return MeterType.PolluStat_E;
            else if (meterType == rsPolluFlow)
                return MeterType.PolluFlow;
            else if (meterType == rsHRI)
                return MeterType.HRI;
            else if (meterType == rsResidiaM_2006)
                return MeterType.ResidiaM;
            else if (meterType == rsHRI_Mei_2008)
                return MeterType.HRI_Mei_2008;
            else if (meterType == rsHRI_Mei_2010)
                return MeterType.HRI_Mei_2010;
            else if (meterType == rsMultical)
                return MeterType.Multical;
            else if (meterType == rsMulticalCompact)
                return MeterType.MulticalCompact;
            else if (meterType == rsPolluStat_2WR4)
                return MeterType.PolluStat_2WR4;
            else if (meterType == rsResidiaM_2008)
                return MeterType.ResidiaM_2008;
            else if (meterType == rsResidiaM_2010)
                return MeterType.ResidiaM_2010;
            else if (meterType == rsEncoder_ER56)
                return MeterType.Encoder_ER56;
            else if (meterType == rsPolluComM_FW2)
                return MeterType.PolluComM_FW2;
            else if (meterType == rsPolluComE_FW2)
                return MeterType.PolluComE_FW2;
            else if (meterType == rsPolluTherm_FW2)
                return MeterType.PolluTherm_FW2;
            else if (meterType == rsPolluStatE_FW2_WE)
                return MeterType.PolluStatE_FW2_WE;
            else if (meterType == rsPolluStat)
                return MeterType.PolluStat;
            else if (meterType == rsPolluFlow_FW2)
                return MeterType.PolluFlow_FW2;
            else if (meterType == rsFW2_Input1)
                return MeterType.FW2_Input1;
            else if (meterType == rsFW2_Input2)
                return MeterType.FW2_Input2;
            else if (meterType == rsPolluStatE_FW2_EE)
                return MeterType.PolluStatE_FW2_EE;
            else if (meterType == rsPolluTherm_FW2_EL)
                return MeterType.PolluTherm_FW2_EL;
            else if (meterType == rsCosmosEncoder)
                return MeterType.CosmosEncoder;
            else if (meterType == rsCosmosHybEle)
                return MeterType.CosmosHybEle;
            else if (meterType == rsAccuPuls)
                return MeterType.AccuPuls;
            else if (meterType == rsSensonicII)
                return MeterType.SensonicII;
            else if (meterType == rsIstameterIII)
                return MeterType.IstameterIII;
            else if (meterType == rsWSD4LG)
                return MeterType.WSD4LG;
            else if (meterType == rsSensonicI)
                return MeterType.SensonicI;
            else if (meterType == rsWR5LG)
                return MeterType.WR5LG;
            else if (meterType == rsWR6LG)
                return MeterType.WR6LG;
            else if (meterType == rsCalmex)
                return MeterType.Calmex;
            else if (meterType == rsFM2DK)
                return MeterType.FM2DK;
            else if (meterType == rsZPAelmer1phase)
                return MeterType.ZPAelmer1phase;
            else if (meterType == rsZPAelmer1phaseStat)
                return MeterType.ZPAelmer1phaseStat;
            else if (meterType == rsZPAelmer1phaseStatRel)
                return MeterType.ZPAelmer1phaseStatRel;

            else if (meterType == rsZPAelmer3phase)
                return MeterType.ZPAelmer3phase;
            else if (meterType == rsZPAelmer3phaseStat)
                return MeterType.ZPAelmer3phaseStat;
            else if (meterType == rsZPAelmer3phaseStatRel2)
                return MeterType.ZPAelmer3phaseStatRel2;
            else if (meterType == rsZPAelmer3phaseStatRel3)
                return MeterType.ZPAelmer3phaseStatRel3;

            else if (meterType == rsRamarImpulseTransponder)
                return MeterType.RamarImpulseTransponder;
            else if (meterType == rsRamarMinibusTransponder)
                return MeterType.RamarMinibusTransponder;
            else if (meterType == rsWaveFlowModuleTypeStandard)
                return MeterType.WaveFlowModuleTypeStandard;
            else if (meterType == rsWaveFlowModuleTypeBackFlow)
                return MeterType.WaveFlowModuleTypeBackFlow;
            else if (meterType == rsWaveFlowModuleType5wires)
                return MeterType.WaveFlowModuleType5wires;
            else if (meterType == rsWaveFlowModuleType4800)
                return MeterType.WaveFlowModuleType4800;
            else if (meterType == rsWaveFlowModuleType4inputs)
                return MeterType.WaveFlowModuleType4inputs;
            else if (meterType == rsAlrenoScoutOther)
                return MeterType.AlrenoScoutOther;
            else if (meterType == rsScoutP2)
                return MeterType.ScoutP2;
            else if (meterType == rsScoutP4)
                return MeterType.ScoutP4;
            else if (meterType == rsScoutHriA3)
                return MeterType.ScoutHriA3;
            else if (meterType == rsScoutHriA4)
                return MeterType.ScoutHriA4;
            else if (meterType == rsScoutP)
                return MeterType.ScoutP;
            else if (meterType == rsScoutMB)
                return MeterType.ScoutMB;
            else if (meterType == rsScoutS)
                return MeterType.ScoutS;
            else if (meterType == rsScoutSV2)
                return MeterType.ScoutSV2;
            else if (meterType == rsScoutRepeater)
                return MeterType.ScoutRepeater;
            else if (meterType == rsScoutWavecard)
                return MeterType.ScoutWavecard;
            else if (meterType == rsWaterMeter)
                return MeterType.WaterMeter;
            else if (meterType == rsGasMeter)
                return MeterType.GasMeter;
            else if (meterType == rsElectricityMeter)
                return MeterType.ElectricityMeter;
            else if (meterType == rsHeatMeter)
                return MeterType.HeatMeter;
            else if (meterType == rsCybleRF)
                return MeterType.CybleRF;
            else if (meterType == rsPulseRF)
                return MeterType.PulseRF;
            else if (meterType == rsiPERL)
                return MeterType.iPERL;
            else if (meterType == rsHRI_RF)
                return MeterType.HRI_RF;
            else if (meterType == rseRegister)
                return MeterType.eRegister;
            else
                return MeterType.Unknown;
        }

        /// <summary>
        /// Returns display texts, not ids, grouped by a counter number as set by
        /// GetManufacturerAndCounter. Pass an entry to Parse to get its id. Each call builds a new
        /// list, so the caller owns the returned array. For example, GetNames(21) returns ["Gas
        /// meter"].
        /// </summary>
        public static string[] GetNames(short aCounter)
        {
            List<String> list = new List<string>();

            switch (aCounter)
            {
                // Counter 11 yields twelve texts, ending with rsiPERL and rsHRI_RF.
                case 11:
                    list.Add(rsWaterMeter);
                    list.Add(rsAccuPuls);
                    list.Add(rsCosmosHybEle);
                    list.Add(rsCosmosEncoder);
                    list.Add(rsHRI);
                    list.Add(rsHRI_Mei_2008);
                    list.Add(rsHRI_Mei_2010);
                    list.Add(rsPolluMUK_ET);
                    list.Add(rsResidiaM_2008);
                    list.Add(rsResidiaM_2010);
                    list.Add(rsiPERL);
                    list.Add(rsHRI_RF);
                    break;
                case 21:
                    list.Add(rsGasMeter);
                    break;
                // Counter 8 yields the generic electricity text plus all seven ZPA texts, the same
                // ids GetManufacturerAndCounter gives counter 8.
                case 8:
                    list.Add(rsElectricityMeter);
                    list.Add(rsZPAelmer1phase);
                    list.Add(rsZPAelmer1phaseStat);
                    list.Add(rsZPAelmer1phaseStatRel);
                    list.Add(rsZPAelmer3phase);
                    list.Add(rsZPAelmer3phaseStat);
                    list.Add(rsZPAelmer3phaseStatRel2);
                    list.Add(rsZPAelmer3phaseStatRel3);
                    break;
                // Counter 7 yields twenty texts, beginning with rsHeatMeter and ending with
                // rsWSD4LG, rsWR5LG and rsWR6LG.
                case 7:
                    list.Add(rsHeatMeter);
                    list.Add(rsCalmex);
                    list.Add(rsMultical);
                    list.Add(rsMulticalCompact);
                    list.Add(rsPolluCom_E);
                    list.Add(rsPolluComE_FW2);
                    list.Add(rsPolluComM_FW2);
                    list.Add(rsPolluStat);
                    list.Add(rsPolluStat_2WR3);
                    list.Add(rsPolluStat_2WR4);
                    list.Add(rsPolluStat_E);
                    list.Add(rsPolluStatE_FW2_WE);
                    list.Add(rsPolluStatE_FW2_EE);
                    list.Add(rsPolluTherm);
                    list.Add(rsPolluTherm_FW2);
                    list.Add(rsPolluTherm_FW2_EL);
                    list.Add(rsPolluWatt_Duo);
                    list.Add(rsWSD4LG);
                    list.Add(rsWR5LG);
                    list.Add(rsWR6LG);
                    break;

                // Any other counter, such as 0, 9 or a negative value, yields 41 texts. These are
                // the first ten from case 11 (without rsiPERL and rsHRI_RF), all twenty from case
                // 7, all eight from case 8, rsGasMeter, and then rsCybleRF and rsPulseRF, which no
                // explicit case lists.
                default:
                    list.Add(rsWaterMeter);
                    list.Add(rsAccuPuls);
                    list.Add(rsCosmosHybEle);
                    list.Add(rsCosmosEncoder);
                    list.Add(rsHRI);
                    list.Add(rsHRI_Mei_2008);
                    list.Add(rsHRI_Mei_2010);
                    list.Add(rsPolluMUK_ET);
                    list.Add(rsResidiaM_2008);
                    list.Add(rsResidiaM_2010);

                    list.Add(rsHeatMeter);
                    list.Add(rsCalmex);
                    list.Add(rsMultical);
                    list.Add(rsMulticalCompact);
                    list.Add(rsPolluCom_E);
                    list.Add(rsPolluComE_FW2);
                    list.Add(rsPolluComM_FW2);
                    list.Add(rsPolluStat);
                    list.Add(rsPolluStat_2WR3);
                    list.Add(rsPolluStat_2WR4);
                    list.Add(rsPolluStat_E);
                    list.Add(rsPolluStatE_FW2_WE);
                    list.Add(rsPolluStatE_FW2_EE);
                    list.Add(rsPolluTherm);
                    list.Add(rsPolluTherm_FW2);
                    list.Add(rsPolluTherm_FW2_EL);
                    list.Add(rsPolluWatt_Duo);
                    list.Add(rsWSD4LG);
                    list.Add(rsWR5LG);
                    list.Add(rsWR6LG);

                    list.Add(rsElectricityMeter);
                    list.Add(rsZPAelmer1phase);
                    list.Add(rsZPAelmer1phaseStat);
                    list.Add(rsZPAelmer1phaseStatRel);
                    list.Add(rsZPAelmer3phase);
                    list.Add(rsZPAelmer3phaseStat);
                    list.Add(rsZPAelmer3phaseStatRel2);
                    list.Add(rsZPAelmer3phaseStatRel3);

                    list.Add(rsGasMeter);

                    list.Add(rsCybleRF);
                    list.Add(rsPulseRF);
                    break;
            }

            // ToArray copies the list, so the array belongs to the caller.
            return list.ToArray();
        }

        /// <summary>
        /// Returns false for the fifteen listed ids and true for everything else, including numbers
        /// with no constant such as 16. For example, ScoutMB (916) gives true and ScoutP (915)
        /// gives false. This list differs from ReturnsFabNo's in that RamarMinibusTransponder is
        /// absent here, while CybleRF and PulseRF are present.
        /// </summary>
        public static Boolean ReturnsMeterID(short aMeterType)
        {
            switch (aMeterType)
            {
                case MeterType.Unknown:
                case MeterType.WaterMeter:
                case MeterType.GasMeter:
                case MeterType.ElectricityMeter:
                case MeterType.HeatMeter:
                case MeterType.RamarImpulseTransponder:
                case MeterType.ScoutP2:
                case MeterType.ScoutP4:
                case MeterType.ScoutHriA3:
                case MeterType.ScoutHriA4:
                case MeterType.ScoutP:
                case MeterType.ScoutRepeater:
                case MeterType.ScoutWavecard:
                case MeterType.CybleRF:
                case MeterType.PulseRF:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns false for the fourteen listed ids and true otherwise. CybleRF (940) therefore
        /// gives true here but false from ReturnsMeterID, and RamarMinibusTransponder (899) gives
        /// false here but true there.
        /// </summary>
        public static Boolean ReturnsFabNo(short aMeterType)
        {
            switch (aMeterType)
            {
                case MeterType.Unknown:
                case MeterType.WaterMeter:
                case MeterType.GasMeter:
                case MeterType.ElectricityMeter:
                case MeterType.HeatMeter:
                case MeterType.RamarImpulseTransponder:
                case MeterType.RamarMinibusTransponder:
                case MeterType.ScoutP2:
                case MeterType.ScoutP4:
                case MeterType.ScoutHriA3:
                case MeterType.ScoutHriA4:
                case MeterType.ScoutP:
                case MeterType.ScoutRepeater:
                case MeterType.ScoutWavecard:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns true for exactly seven ids: 29 to 33, 46 and 47. It returns false for FW2_Input1
        /// and FW2_Input2 (34, 35) and for PolluStat (48), even though GetManufacturerAndCounter
        /// gives PolluStat the same "SEN" and 7.
        /// </summary>
        public static Boolean IsHeatMeaterFW2010(short aMeterType)
        {
            return (aMeterType == PolluComM_FW2 ||
                    aMeterType == PolluComE_FW2 ||
                    aMeterType == PolluTherm_FW2 ||
                    aMeterType == PolluTherm_FW2_EL ||
                    aMeterType == PolluStatE_FW2_EE ||
                    aMeterType == PolluStatE_FW2_WE ||
                    aMeterType == PolluFlow_FW2);
        }
    }
}
