namespace VideoOS.Recorder.Service.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings (the texts of Resources.resx).
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.Recorder.Service.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture { get; set; }
        
        internal static string MsgBoxConfirmStopServiceDuringDatabaseRebuild {
            get {
                return ResourceManager.GetString("MsgBoxConfirmStopServiceDuringDatabaseRebuild", Culture);
            }
        }
    }
}
