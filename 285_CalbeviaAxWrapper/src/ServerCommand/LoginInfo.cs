namespace Calbevia.AxWrapper.ServerCommand {
    using VideoOS.Platform.SDK.Proxy.Server;
    
    /// <summary>
    /// The token of a login and how long it lives, as the server command service's Login answers
    /// it; a changed token is announced through PropertyChanged.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class LoginInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string tokenField;
        
        private System.DateTime registrationTimeField;
        
        private TimeDuration timeToLiveField;
        
        private bool timeToLiveLimitedField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
                this.RaisePropertyChanged("Token");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.DateTime RegistrationTime {
            get {
                return this.registrationTimeField;
            }
            set {
                this.registrationTimeField = value;
                this.RaisePropertyChanged("RegistrationTime");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public TimeDuration TimeToLive {
            get {
                return this.timeToLiveField;
            }
            set {
                this.timeToLiveField = value;
                this.RaisePropertyChanged("TimeToLive");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool TimeToLiveLimited {
            get {
                return this.timeToLiveLimitedField;
            }
            set {
                this.timeToLiveLimitedField = value;
                this.RaisePropertyChanged("TimeToLiveLimited");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
