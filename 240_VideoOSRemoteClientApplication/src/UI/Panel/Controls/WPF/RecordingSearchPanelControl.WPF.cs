using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls.WPF
{
    /// <summary>
    /// Strongly-typed and parameterized string resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RecordingSearchPanelControlWPFResources {
        
        /// <summary>
        /// Created on first read of ResourceManager and kept for the life of the process; null
        /// means it has not been created yet.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means every lookup uses the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RecordingSearchPanelControlWPFResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Not locked, so two threads may each build a manager on first use; both read the
                // same resources and the last one stored is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resources file in this assembly, or
                    // every GetString lookup below fails.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.UI.Panel.Controls.RecordingSearchPanelControl.WPF.resources.RecordingSearchPanelControlWPFResources", typeof(RecordingSearchPanelControlWPFResources).Assembly);
                    resourceMan = temp;
                }
                // Returns the same instance on every later call.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns null unless a culture has been set, which means lookups follow the
                // thread's UI culture.
                return resourceCulture;
            }
            set {
                // Setting this changes the language of every string below for all threads, since
                // the field is static.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Search for &quot;Recording&quot; item headline (text shown on items in results list)
        /// </summary>
        public static string RecordingItemHeadlineText {
            get {
                // Returns null if the key is missing for this culture and its fallbacks; callers
                // get no default text.
                return ResourceManager.GetString("RecordingItemHeadlineText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; radio button with all cameras
        /// </summary>
        public static string RecordingSearchAllCamerasRadioButton {
            get {
                return ResourceManager.GetString("RecordingSearchAllCamerasRadioButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; checkbox to view preview
        /// </summary>
        public static string RecordingSearchAutoPreviewCheckBox {
            get {
                return ResourceManager.GetString("RecordingSearchAutoPreviewCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; radio button to show only bookmarks
        /// </summary>
        public static string RecordingSearchBookmarksRadioButton {
            get {
                return ResourceManager.GetString("RecordingSearchBookmarksRadioButton", resourceCulture);
            }
        }

        /// <summary>
        /// Search for &quot;Recording&quot; label showing that no recordings were found
        /// </summary>
        public static string RecordingSearchNorecordingsFoundText {
            get {
                // The key spells "Norecordings" with a lower-case r; it must match the resource
                // file exactly.
                return ResourceManager.GetString("RecordingSearchNorecordingsFoundText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; button starting the search
        /// </summary>
        public static string RecordingSearchSearchButton {
            get {
                return ResourceManager.GetString("RecordingSearchSearchButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; label telling that the search is in progress
        /// </summary>
        public static string RecordingSearchSearchingText {
            get {
                return ResourceManager.GetString("RecordingSearchSearchingText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; radio button for selected cameras
        /// </summary>
        public static string RecordingSearchSelectedCameraRadioButton {
            get {
                return ResourceManager.GetString("RecordingSearchSelectedCameraRadioButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; radio button to show list of recordings (not bookmarks)
        /// </summary>
        public static string RecordingSearchSequencesRadioButton {
            get {
                return ResourceManager.GetString("RecordingSearchSequencesRadioButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; checkbox to view details of each item
        /// </summary>
        public static string RecordingSearchShowDetailsCheckBox {
            get {
                return ResourceManager.GetString("RecordingSearchShowDetailsCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search for &quot;Recording&quot; time interval text
        /// </summary>
        public static string RecordingSearchTimeIntervalAllText {
            // The key and property name say "All", so the text is meant for the unrestricted time
            // interval.
            get {
                return ResourceManager.GetString("RecordingSearchTimeIntervalAllText", resourceCulture);
            }
        }
    }
}
