namespace VideoOS.Common.Integration.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AuditPtzResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AuditPtzResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Integration.Properties.AuditPtzResources", typeof(AuditPtzResources).Assembly);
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
        
        internal static string DirectionDown {
            get {
                return ResourceManager.GetString("DirectionDown", resourceCulture);
            }
        }
        
        internal static string DirectionLeft {
            get {
                return ResourceManager.GetString("DirectionLeft", resourceCulture);
            }
        }
        
        internal static string DirectionLeftDown {
            get {
                return ResourceManager.GetString("DirectionLeftDown", resourceCulture);
            }
        }
        
        internal static string DirectionLeftUp {
            get {
                return ResourceManager.GetString("DirectionLeftUp", resourceCulture);
            }
        }
        
        internal static string DirectionRight {
            get {
                return ResourceManager.GetString("DirectionRight", resourceCulture);
            }
        }
        
        internal static string DirectionRightDown {
            get {
                return ResourceManager.GetString("DirectionRightDown", resourceCulture);
            }
        }
        
        internal static string DirectionRightUp {
            get {
                return ResourceManager.GetString("DirectionRightUp", resourceCulture);
            }
        }
        
        internal static string DirectionUp {
            get {
                return ResourceManager.GetString("DirectionUp", resourceCulture);
            }
        }
        
        internal static string DirectionZoomIn {
            get {
                return ResourceManager.GetString("DirectionZoomIn", resourceCulture);
            }
        }
        
        internal static string DirectionZoomOut {
            get {
                return ResourceManager.GetString("DirectionZoomOut", resourceCulture);
            }
        }
    }
}
