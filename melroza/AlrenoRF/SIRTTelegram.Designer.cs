namespace melroza.AlrenoRF {
     [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
     [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
     [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
     internal class SIRTTelegram {
          
          private static global::System.Resources.ResourceManager resourceMan;
          
          private static global::System.Globalization.CultureInfo resourceCulture;
          
          [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
          internal SIRTTelegram() {
          }
          
          [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
          internal static global::System.Resources.ResourceManager ResourceManager {
               get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                         global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("melroza.AlrenoRF.SIRTTelegram", typeof(SIRTTelegram).Assembly);
                         resourceMan = temp;
                    }
                    return resourceMan;
               }
          }
          
          [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
          internal static global::System.Globalization.CultureInfo Culture {
               get {
                    return resourceCulture;
               }
               set {
                    resourceCulture = value;
               }
          }
          
          internal static string AlarmDetected {
               get {
                    return ResourceManager.GetString("AlarmDetected", resourceCulture);
               }
          }
          
          internal static string AnyAddressUsed {
               get {
                    return ResourceManager.GetString("AnyAddressUsed", resourceCulture);
               }
          }
          
          internal static string Backflow {
               get {
                    return ResourceManager.GetString("Backflow", resourceCulture);
               }
          }
          
          internal static string BothModuleData {
               get {
                    return ResourceManager.GetString("BothModuleData", resourceCulture);
               }
          }
          
          internal static string BrokenPipe {
               get {
                    return ResourceManager.GetString("BrokenPipe", resourceCulture);
               }
          }
          
          internal static string ByteUnknown {
               get {
                    return ResourceManager.GetString("ByteUnknown", resourceCulture);
               }
          }
          
          internal static string CannotGetPropertyValue {
               get {
                    return ResourceManager.GetString("CannotGetPropertyValue", resourceCulture);
               }
          }
          
          internal static string ClearPamAddress {
               get {
                    return ResourceManager.GetString("ClearPamAddress", resourceCulture);
               }
          }
          
          internal static string ClearPamAll {
               get {
                    return ResourceManager.GetString("ClearPamAll", resourceCulture);
               }
          }
          
          internal static string CmdNotExecuted {
               get {
                    return ResourceManager.GetString("CmdNotExecuted", resourceCulture);
               }
          }
          
          internal static string CmdUnknown {
               get {
                    return ResourceManager.GetString("CmdUnknown", resourceCulture);
               }
          }
          
          internal static string CommandMixed {
               get {
                    return ResourceManager.GetString("CommandMixed", resourceCulture);
               }
          }
          
          internal static string CommandNotSupported {
               get {
                    return ResourceManager.GetString("CommandNotSupported", resourceCulture);
               }
          }

          internal static string Days {
               get {
                    return ResourceManager.GetString("Days", resourceCulture);
               }
          }
          
          internal static string DeletePamNever {
               get {
                    return ResourceManager.GetString("DeletePamNever", resourceCulture);
               }
          }
          
          internal static string DeletePamSemi {
               get {
                    return ResourceManager.GetString("DeletePamSemi", resourceCulture);
               }
          }
          
          internal static string DeletePamTimeout {
               get {
                    return ResourceManager.GetString("DeletePamTimeout", resourceCulture);
               }
          }
          
          internal static string DeletePamTx {
               get {
                    return ResourceManager.GetString("DeletePamTx", resourceCulture);
               }
          }
          
          internal static string FinishedIndication {
               get {
                    return ResourceManager.GetString("FinishedIndication", resourceCulture);
               }
          }
          
          internal static string Hours {
               get {
                    return ResourceManager.GetString("Hours", resourceCulture);
               }
          }
          
          internal static string InvalidAccessLevel {
               get {
                    return ResourceManager.GetString("InvalidAccessLevel", resourceCulture);
               }
          }
          
          internal static string Leak {
               get {
                    return ResourceManager.GetString("Leak", resourceCulture);
               }
          }
          
          internal static string LoggerDataDamaged {
               get {
                    return ResourceManager.GetString("LoggerDataDamaged", resourceCulture);
               }
          }
          
          internal static string LowBattery {
               get {
                    return ResourceManager.GetString("LowBattery", resourceCulture);
               }
          }
          
          internal static string MagneticTamper {
               get {
                    return ResourceManager.GetString("MagneticTamper", resourceCulture);
               }
          }
          
          internal static string MediumAbsent {
               get {
                    return ResourceManager.GetString("MediumAbsent", resourceCulture);
               }
          }
          
          internal static string MeterologyUnavailable {
               get {
                    return ResourceManager.GetString("MeterologyUnavailable", resourceCulture);
               }
          }
          
          internal static string MinMaxFlow {
               get {
                    return ResourceManager.GetString("MinMaxFlow", resourceCulture);
               }
          }
          
          internal static string Minutes {
               get {
                    return ResourceManager.GetString("Minutes", resourceCulture);
               }
          }
          
          internal static string ModeBarracuda {
               get {
                    return ResourceManager.GetString("ModeBarracuda", resourceCulture);
               }
          }
          
          internal static string ModeWMBusS {
               get {
                    return ResourceManager.GetString("ModeWMBusS", resourceCulture);
               }
          }
          
          internal static string ModeWMBusT {
               get {
                    return ResourceManager.GetString("ModeWMBusT", resourceCulture);
               }
          }
          
          internal static string Module1Data {
               get {
                    return ResourceManager.GetString("Module1Data", resourceCulture);
               }
          }
          
          internal static string Module1WrongCRC {
               get {
                    return ResourceManager.GetString("Module1WrongCRC", resourceCulture);
               }
          }
          
          internal static string Module2Data {
               get {
                    return ResourceManager.GetString("Module2Data", resourceCulture);
               }
          }
          
          internal static string Module2WrongCRC {
               get {
                    return ResourceManager.GetString("Module2WrongCRC", resourceCulture);
               }
          }
          
          internal static string ModuleRemoved {
               get {
                    return ResourceManager.GetString("ModuleRemoved", resourceCulture);
               }
          }
          
          internal static string NoAlarm {
               get {
                    return ResourceManager.GetString("NoAlarm", resourceCulture);
               }
          }
          
          internal static string NoEntry {
               get {
                    return ResourceManager.GetString("NoEntry", resourceCulture);
               }
          }
          
          internal static string NoError {
               get {
                    return ResourceManager.GetString("NoError", resourceCulture);
               }
          }
          
          internal static string NoLAT {
               get {
                    return ResourceManager.GetString("NoLAT", resourceCulture);
               }
          }
          
          internal static string None {
               get {
                    return ResourceManager.GetString("None", resourceCulture);
               }
          }
          
          internal static string OSBusy {
               get {
                    return ResourceManager.GetString("OSBusy", resourceCulture);
               }
          }
          
          internal static string Overflow {
               get {
                    return ResourceManager.GetString("Overflow", resourceCulture);
               }
          }
          
          internal static string PAMAttention {
               get {
                    return ResourceManager.GetString("PAMAttention", resourceCulture);
               }
          }
          
          internal static string PAMPoolFull {
               get {
                    return ResourceManager.GetString("PAMPoolFull", resourceCulture);
               }
          }
          
          internal static string PINAccessLocked {
               get {
                    return ResourceManager.GetString("PINAccessLocked", resourceCulture);
               }
          }
          
          internal static string RAT {
               get {
                    return ResourceManager.GetString("RAT", resourceCulture);
               }
          }
          
          internal static string Reserved {
               get {
                    return ResourceManager.GetString("Reserved", resourceCulture);
               }
          }
          
          internal static string SpecificError {
               get {
                    return ResourceManager.GetString("SpecificError", resourceCulture);
               }
          }
          
          internal static string ValueOutOfRange {
               get {
                    return ResourceManager.GetString("ValueOutOfRange", resourceCulture);
               }
          }
          
          internal static string WakeUpByModule1 {
               get {
                    return ResourceManager.GetString("WakeUpByModule1", resourceCulture);
               }
          }
          
          internal static string WakeUpByModule2 {
               get {
                    return ResourceManager.GetString("WakeUpByModule2", resourceCulture);
               }
          }
          
          internal static string WritePamEntry {
               get {
                    return ResourceManager.GetString("WritePamEntry", resourceCulture);
               }
          }
          
          internal static string WrongCRC {
               get {
                    return ResourceManager.GetString("WrongCRC", resourceCulture);
               }
          }
     }
}
