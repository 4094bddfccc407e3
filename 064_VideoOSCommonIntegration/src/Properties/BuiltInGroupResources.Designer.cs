namespace VideoOS.Common.Integration.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BuiltInGroupResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BuiltInGroupResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Integration.Properties.BuiltInGroupResources", typeof(BuiltInGroupResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AllCamerasDescription {
            get {
                return ResourceManager.GetString("AllCamerasDescription", resourceCulture);
            }
        }
        
        public static string AllCamerasName {
            get {
                return ResourceManager.GetString("AllCamerasName", resourceCulture);
            }
        }
        
        public static string AllInputsDescription {
            get {
                return ResourceManager.GetString("AllInputsDescription", resourceCulture);
            }
        }
        
        public static string AllInputsName {
            get {
                return ResourceManager.GetString("AllInputsName", resourceCulture);
            }
        }
        
        public static string AllMetadataDescription {
            get {
                return ResourceManager.GetString("AllMetadataDescription", resourceCulture);
            }
        }
        
        public static string AllMetadataName {
            get {
                return ResourceManager.GetString("AllMetadataName", resourceCulture);
            }
        }
        
        public static string AllMicrophonesDescription {
            get {
                return ResourceManager.GetString("AllMicrophonesDescription", resourceCulture);
            }
        }
        
        public static string AllMicrophonesName {
            get {
                return ResourceManager.GetString("AllMicrophonesName", resourceCulture);
            }
        }
        
        public static string AllOutputsDescription {
            get {
                return ResourceManager.GetString("AllOutputsDescription", resourceCulture);
            }
        }
        
        public static string AllOutputsName {
            get {
                return ResourceManager.GetString("AllOutputsName", resourceCulture);
            }
        }
        
        public static string AllSpeakersDescription {
            get {
                return ResourceManager.GetString("AllSpeakersDescription", resourceCulture);
            }
        }
        
        public static string AllSpeakersName {
            get {
                return ResourceManager.GetString("AllSpeakersName", resourceCulture);
            }
        }
    }
}
