namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    using System;
    using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PresetInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class PresetInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid IdField;
        
        private bool LockedField;
        
        private string NameField;
        
        private PositionInfo PositionField;
        
        private string ShortcutField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Locked {
            get {
                return this.LockedField;
            }
            set {
                this.LockedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PositionInfo Position {
            get {
                return this.PositionField;
            }
            set {
                this.PositionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Shortcut {
            get {
                return this.ShortcutField;
            }
            set {
                this.ShortcutField = value;
            }
        }

        IPositionInfo IPresetInfo.Position
        {
            get
            {
                return this.Position;
            }
            set
            {
                this.Position = (PositionInfo)value;
            }
        }
    }
}
