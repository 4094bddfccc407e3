namespace VideoOS.Platform.SDK.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Platform.SDK.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All cameras on {0}.
        /// </summary>
        internal static string AllCameras {
            get {
                return ResourceManager.GetString("AllCameras", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All events on {0}.
        /// </summary>
        internal static string AllEvents {
            get {
                return ResourceManager.GetString("AllEvents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All hardware on {0}.
        /// </summary>
        internal static string AllHardware {
            get {
                return ResourceManager.GetString("AllHardware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All inputs on {0}.
        /// </summary>
        internal static string AllInputs {
            get {
                return ResourceManager.GetString("AllInputs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All Matrix monitors on {0}.
        /// </summary>
        internal static string AllMatrix {
            get {
                return ResourceManager.GetString("AllMatrix", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All metadata devices on {0}.
        /// </summary>
        internal static string AllMetadataDevices {
            get {
                return ResourceManager.GetString("AllMetadataDevices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All microphones on {0}.
        /// </summary>
        internal static string AllMicrophones {
            get {
                return ResourceManager.GetString("AllMicrophones", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All outputs on {0}.
        /// </summary>
        internal static string AllOutputs {
            get {
                return ResourceManager.GetString("AllOutputs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All speakers on {0}.
        /// </summary>
        internal static string AllSpeakers {
            get {
                return ResourceManager.GetString("AllSpeakers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All transaction sources on {0}.
        /// </summary>
        internal static string AllTransactionSources {
            get {
                return ResourceManager.GetString("AllTransactionSources", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Camera groups.
        /// </summary>
        internal static string CameraGroups {
            get {
                return ResourceManager.GetString("CameraGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} (edge device).
        /// </summary>
        internal static string EdgeDevice {
            get {
                return ResourceManager.GetString("EdgeDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event groups.
        /// </summary>
        internal static string EventGroups {
            get {
                return ResourceManager.GetString("EventGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generic events.
        /// </summary>
        internal static string GenericEvents {
            get {
                return ResourceManager.GetString("GenericEvents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input groups.
        /// </summary>
        internal static string InputGroups {
            get {
                return ResourceManager.GetString("InputGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Metadata device groups.
        /// </summary>
        internal static string MetadataDeviceGroups {
            get {
                return ResourceManager.GetString("MetadataDeviceGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Microphone groups.
        /// </summary>
        internal static string MicrophoneGroups {
            get {
                return ResourceManager.GetString("MicrophoneGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Output groups.
        /// </summary>
        internal static string OutputGroups {
            get {
                return ResourceManager.GetString("OutputGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Speaker groups.
        /// </summary>
        internal static string SpeakerGroups {
            get {
                return ResourceManager.GetString("SpeakerGroups", resourceCulture);
            }
        }
    }
}
