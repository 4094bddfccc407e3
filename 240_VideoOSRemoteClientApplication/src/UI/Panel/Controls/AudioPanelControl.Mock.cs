/*
 * Gives typed, read-only access to the audio panel's localized strings. Every property reads its
 * key through one lazily created ResourceManager. The optional Culture override applies to all
 * lookups.
 */
namespace VideoOS.RemoteClient.Application.UI.Panel.Controls {

    [System.Diagnostics.DebuggerNonUserCode()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class AudioPanelControlResources {
    
        /// <summary>
        /// Holds the shared manager once created, so later lookups reuse it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, which makes GetString use the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so no instance is needed for any lookup.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AudioPanelControlResources() {
        }
        
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built on first access from the embedded resource base name in
                // this assembly. If that name does not match an embedded resource, lookups throw
                // MissingManifestResourceException.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.UI.Panel.Controls.AudioPanelControl.resources." +
                            "AudioPanelControlResources", typeof(AudioPanelControlResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Setting this changes the culture for every property below at once, not just for
                // one thread.
                resourceCulture = value;
            }
        }
        
        internal static string AudioHardwareNotSupported {
            get {
                // Each property looks up the key equal to its own name. GetString returns null
                // when no culture in the fallback chain holds that key.
                return ResourceManager.GetString("AudioHardwareNotSupported", resourceCulture);
            }
        }
        
        internal static string ControlCaptionText {
            get {
                return ResourceManager.GetString("ControlCaptionText", resourceCulture);
            }
        }
        
        internal static string LevelMeter {
            get {
                return ResourceManager.GetString("LevelMeter", resourceCulture);
            }
        }
        
        internal static string NoAudioSelected {
            get {
                return ResourceManager.GetString("NoAudioSelected", resourceCulture);
            }
        }
        
        internal static string NoAudioSourcesAvailable {
            get {
                return ResourceManager.GetString("NoAudioSourcesAvailable", resourceCulture);
            }
        }
        
        internal static string NoOutgoingAudioSelected {
            get {
                return ResourceManager.GetString("NoOutgoingAudioSelected", resourceCulture);
            }
        }
        
        internal static string NoOutgoingAudioSourcesAvailable {
            get {
                return ResourceManager.GetString("NoOutgoingAudioSourcesAvailable", resourceCulture);
            }
        }
        
        internal static string OutgoingAudioAllSpeakers {
            get {
                // Same lookup pattern as the other properties, with the key
                // "OutgoingAudioAllSpeakers".
                return ResourceManager.GetString("OutgoingAudioAllSpeakers", resourceCulture);
            }
        }
    }
}
