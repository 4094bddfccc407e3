using System.CodeDom.Compiler;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using VideoOS.Common;

namespace VideoOS.Common.Proxy.Server
{
    using CreatePresetCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.CreatePresetCompletedEventArgs;
    using DeviceDisabledInfo = VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo;
    using HardwareInfo = VideoOS.Common.Proxy.Server.WCF.HardwareInfo;
    using IsOnlineCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.IsOnlineCompletedEventArgs;
    using MarkedDataReference = VideoOS.Common.Proxy.Server.WCF.MarkedDataReference;
    using PresetInfo = VideoOS.Common.Proxy.Server.WCF.PresetInfo;
    using RecorderInfo = VideoOS.Common.Proxy.Server.WCF.RecorderInfo;
    using SystemLicenseInfo = VideoOS.Common.Proxy.Server.WCF.SystemLicenseInfo;
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void GetSystemLicenseInfoCompletedEventHandler(object sender, GetSystemLicenseInfoCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void GetConfigurationRecordersCompletedEventHandler(object sender, GetConfigurationRecordersCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void GetConfigurationHardwareCompletedEventHandler(object sender, GetConfigurationHardwareCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void GetDevicesDisabledCompletedEventHandler(object sender, GetDevicesDisabledCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void QuerySystemMonitorStateSourcesByIdsCompletedEventHandler(object sender, QuerySystemMonitorStateSourcesByIdsCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void QuerySystemMonitorStateSourcesByTypesCompletedEventHandler(object sender, QuerySystemMonitorStateSourcesByTypesCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void MarkedDataGetNewReferenceCompletedEventHandler(object sender, MarkedDataGetNewReferenceCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void MarkedDataCreateCompletedEventHandler(object sender, MarkedDataCreateCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void MarkedDataUpdateCompletedEventHandler(object sender, MarkedDataUpdateCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void MarkedDataDeleteCompletedEventHandler(object sender, MarkedDataDeleteCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void MarkedDataGetCompletedEventHandler(object sender, MarkedDataGetCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void MarkedDataSearchCompletedEventHandler(object sender, MarkedDataSearchCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void CreatePresetCompletedEventHandler(object sender, CreatePresetCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void DeletePresetCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void GetPresetsCompletedEventHandler(object sender, GetPresetsCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void OrderPresetsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void UpdatePresetNameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void UpdatePresetPositionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void IsOnlineCompletedEventHandler(object sender, IsOnlineCompletedEventArgs e);
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class GetSystemLicenseInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetSystemLicenseInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SystemLicenseInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SystemLicenseInfo)(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class GetConfigurationRecordersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetConfigurationRecordersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RecorderInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RecorderInfo[])(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class GetConfigurationHardwareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetConfigurationHardwareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public HardwareInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((HardwareInfo[])(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class GetDevicesDisabledCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetDevicesDisabledCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public DeviceDisabledInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DeviceDisabledInfo[])(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class QuerySystemMonitorStateSourcesByIdsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal QuerySystemMonitorStateSourcesByIdsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SystemMonitorStateSource[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SystemMonitorStateSource[])(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class QuerySystemMonitorStateSourcesByTypesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal QuerySystemMonitorStateSourcesByTypesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SystemMonitorStateSource[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SystemMonitorStateSource[])(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class MarkedDataGetNewReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MarkedDataGetNewReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataReference Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataReference)(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class MarkedDataCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MarkedDataCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult)(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class MarkedDataUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MarkedDataUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult)(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class MarkedDataDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MarkedDataDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataResult[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult[])(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class MarkedDataGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MarkedDataGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedData Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData)(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class MarkedDataSearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MarkedDataSearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedData[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData[])(this.results[0]));
            }
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public class GetPresetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetPresetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PresetInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PresetInfo[])(this.results[0]));
            }
        }
    }
}
