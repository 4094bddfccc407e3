namespace VideoOS.Common.Proxy.Recorder.Status2 {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetMetadataDeviceStatisticsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetMetadataDeviceStatisticsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public VideoOS.Common.Proxy.Recorder.Status2.MetadataDeviceStatistics[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VideoOS.Common.Proxy.Recorder.Status2.MetadataDeviceStatistics[])(this.results[0]));
            }
        }
    }
}
