/*
 * Exposes four localized UI strings from the embedded resource set melroza.Common.UIUtilsCF. Each
 * string property looks up its key through one shared ResourceManager, created on first use, and
 * passes the shared Culture override, so all four lookups follow the same culture setting.
 */
namespace melroza.Common {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UIUtilsCF {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UIUtilsCF() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created on first access and kept in the static field, so later
                // lookups reuse the same instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // This base name must match the full name of the embedded resource in this
                    // assembly, or the lookups throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("melroza.Common.UIUtilsCF", typeof(UIUtilsCF).Assembly);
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
        internal static string rsError {
            get {
                return ResourceManager.GetString("rsError", resourceCulture);
            }
        }
        internal static string rsInfo {
            get {
                return ResourceManager.GetString("rsInfo", resourceCulture);
            }
        }
        internal static string rsPleaseWait {
            get {
                return ResourceManager.GetString("rsPleaseWait", resourceCulture);
            }
        }
        internal static string rsQuestion {
            get {
                return ResourceManager.GetString("rsQuestion", resourceCulture);
            }
        }
    }
}
