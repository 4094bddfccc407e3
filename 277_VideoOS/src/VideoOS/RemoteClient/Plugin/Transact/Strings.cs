/*
 * Gives typed, localized access to the Transact plugin's string resources. Every property looks up
 * its key in one embedded resource set, through a ResourceManager created on first use, with the
 * culture held in Culture; because that state is static, setting Culture changes the result of
 * every later read.
 */
namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these accessors, and the GeneratedCode
    /// attribute marks the class as produced by the strongly typed resource builder.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Strings
    {
        /// <summary>
        /// Null until ResourceManager is first read, then holds the one manager used by all
        /// properties.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null by default; a null culture makes ResourceManager.GetString use the current UI
        /// culture of the calling thread.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// The constructor is internal and empty; every member is static, so no instance is needed
        /// to read a string.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created on the first read only; later reads return the cached
                // one.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name together with this assembly selects the embedded resource set;
                    // for a specific culture the ResourceManager searches satellite assemblies and
                    // falls back to the neutral resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Plugin.Transact.resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        /// Since the backing field is static, a value set here applies to every property and every
        /// thread at once.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Each property does a fresh lookup on every read, so a changed Culture takes effect
        /// immediately; a key absent from the resources makes GetString return null.
        /// </summary>
        internal static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        internal static string DefaultPrintHeadline {
            get {
                return ResourceManager.GetString("DefaultPrintHeadline", resourceCulture);
            }
        }
        internal static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        /// <summary>
        /// Property names match their resource keys exactly, as here, except where a key holds
        /// characters not allowed in an identifier.
        /// </summary>
        internal static string ExportEndTimeNotReached {
            get {
                return ResourceManager.GetString("ExportEndTimeNotReached", resourceCulture);
            }
        }
        internal static string ExportError {
            get {
                return ResourceManager.GetString("ExportError", resourceCulture);
            }
        }
        internal static string ExportErrorConnection {
            get {
                return ResourceManager.GetString("ExportErrorConnection", resourceCulture);
            }
        }
        internal static string InvalidToken {
            get {
                return ResourceManager.GetString("InvalidToken", resourceCulture);
            }
        }
        internal static string NoDataInSource {
            get {
                return ResourceManager.GetString("NoDataInSource", resourceCulture);
            }
        }
        internal static string NoInstalledPrintersErrorMessageBoxText {
            get {
                return ResourceManager.GetString("NoInstalledPrintersErrorMessageBoxText", resourceCulture);
            }
        }
        internal static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }
        internal static string PageNumber {
            get {
                return ResourceManager.GetString("PageNumber", resourceCulture);
            }
        }
        internal static string PrintBitmapErrorMessageBoxText {
            get {
                return ResourceManager.GetString("PrintBitmapErrorMessageBoxText", resourceCulture);
            }
        }
        internal static string PrintErrorMessageBoxText {
            get {
                return ResourceManager.GetString("PrintErrorMessageBoxText", resourceCulture);
            }
        }
        internal static string PrintErrorMessageBoxTitle {
            get {
                return ResourceManager.GetString("PrintErrorMessageBoxTitle", resourceCulture);
            }
        }
        internal static string PrintFormTitle {
            get {
                return ResourceManager.GetString("PrintFormTitle", resourceCulture);
            }
        }
        internal static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        /// <summary>
        /// Resource keys containing a dot, such as "Search.Exact", are exposed with the dot written
        /// as an underscore in the property name.
        /// </summary>
        internal static string Search_Exact {
            get {
                return ResourceManager.GetString("Search.Exact", resourceCulture);
            }
        }
        internal static string Search_False {
            get {
                return ResourceManager.GetString("Search.False", resourceCulture);
            }
        }
        internal static string Search_Important {
            get {
                return ResourceManager.GetString("Search.Important", resourceCulture);
            }
        }
        internal static string Search_Info {
            get {
                return ResourceManager.GetString("Search.Info", resourceCulture);
            }
        }
        internal static string Search_Normal {
            get {
                return ResourceManager.GetString("Search.Normal", resourceCulture);
            }
        }
        internal static string Search_Simple {
            get {
                return ResourceManager.GetString("Search.Simple", resourceCulture);
            }
        }
        internal static string Search_True {
            get {
                return ResourceManager.GetString("Search.True", resourceCulture);
            }
        }
        internal static string Search_VeryImportant {
            get {
                return ResourceManager.GetString("Search.VeryImportant", resourceCulture);
            }
        }
        internal static string Search_Wildcards {
            get {
                return ResourceManager.GetString("Search.Wildcards", resourceCulture);
            }
        }
        internal static string ServerCommandFailed {
            get {
                return ResourceManager.GetString("ServerCommandFailed", resourceCulture);
            }
        }
        internal static string Suspended {
            get {
                return ResourceManager.GetString("Suspended", resourceCulture);
            }
        }
        internal static string TimeOut {
            get {
                return ResourceManager.GetString("TimeOut", resourceCulture);
            }
        }
        /// <summary>
        /// The key holds a space, "Transact Source", which the property name writes as an
        /// underscore.
        /// </summary>
        internal static string Transact_Source {
            get {
                return ResourceManager.GetString("Transact Source", resourceCulture);
            }
        }
        internal static string UnableToPrintHeadline {
            get {
                return ResourceManager.GetString("UnableToPrintHeadline", resourceCulture);
            }
        }
        internal static string UnableToPrintText {
            get {
                return ResourceManager.GetString("UnableToPrintText", resourceCulture);
            }
        }
        internal static string Undefined {
            get {
                return ResourceManager.GetString("Undefined", resourceCulture);
            }
        }
        internal static string UndefinedSource {
            get {
                return ResourceManager.GetString("UndefinedSource", resourceCulture);
            }
        }
        /// <summary>
        /// Key and property name match exactly, digit included.
        /// </summary>
        internal static string ViewLayoutTransact2Name {
            get {
                return ResourceManager.GetString("ViewLayoutTransact2Name", resourceCulture);
            }
        }
    }
}
