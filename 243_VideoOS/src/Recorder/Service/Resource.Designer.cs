namespace VideoOS.Recorder.Service {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings (the texts of Resource.resx).
    /// </summary>
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resource() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.Recorder.Service.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture { get; set; }
        
        internal static string RecorderServiceDescription {
            get {
                return ResourceManager.GetString("RecorderServiceDescription", Culture);
            }
        }
    }
}
