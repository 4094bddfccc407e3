using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;


namespace VideoOS.Common.Proxy.Server.WCF
{
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "PresetInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand"),
     ExcludeFromCodeCoverage()]
    public class PresetInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IPresetInfo
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.Guid IdField;

        private bool LockedField;

        private string NameField;

        private VideoOS.Common.Proxy.Server.WCF.PositionInfo PositionField;

        private string ShortcutField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Locked
        {
            get
            {
                return this.LockedField;
            }
            set
            {
                this.LockedField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Common.Proxy.Server.WCF.PositionInfo Position
        {
            get
            {
                return this.PositionField;
            }
            set
            {
                this.PositionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Shortcut
        {
            get
            {
                return this.ShortcutField;
            }
            set
            {
                this.ShortcutField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IPositionInfo VideoOS.Platform.SDK.Interface.IPresetInfo.Position
        {
            get
            {
                return this.Position;
            }
            set
            {
                this.Position = (VideoOS.Common.Proxy.Server.WCF.PositionInfo) value;
            }
        }
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "RetentionOption", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand"),
     ExcludeFromCodeCoverage()]
    public class RetentionOption : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IRetentionOption
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private RetentionOptionType RetentionOptionTypeField;

        private int RetentionUnitsField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOptionType RetentionOptionType
        {
            get
            {
                return this.RetentionOptionTypeField;
            }
            set
            {
                this.RetentionOptionTypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RetentionUnits
        {
            get
            {
                return this.RetentionUnitsField;
            }
            set
            {
                this.RetentionUnitsField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.RetentionOptionType VideoOS.Platform.SDK.Interface.IRetentionOption.RetentionOptionType
        {
            get
            {
                switch (this.RetentionOptionType)
                {
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Unused:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Days:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Days;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Weeks:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Weeks;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Months:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Months;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Years:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Years;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.UserDefined:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.UserDefined;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Indefinite:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Indefinite;
                }
                return VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused;
            }
            set
            {
                switch (value)
                {
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Unused;
                        return;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Days:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Days;
                        return;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Weeks:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Weeks;
                        return;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Months:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Months;
                        return;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Years:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Years;
                        return;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.UserDefined:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.UserDefined;
                        return;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Indefinite:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Indefinite;
                        return;
                }
                this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Unused;
            }
        }
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "DeviceDisabledInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand"),
     ExcludeFromCodeCoverage()]
    public class DeviceDisabledInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IDeviceDisabledInfo
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.Guid DeviceIdField;

        private string DeviceNameField;

        private string DeviceTypeField;

        private System.Guid HardwareIdField;

        private System.Guid RecorderIdField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId
        {
            get
            {
                return this.DeviceIdField;
            }
            set
            {
                this.DeviceIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceName
        {
            get
            {
                return this.DeviceNameField;
            }
            set
            {
                this.DeviceNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceType
        {
            get
            {
                return this.DeviceTypeField;
            }
            set
            {
                this.DeviceTypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId
        {
            get
            {
                return this.HardwareIdField;
            }
            set
            {
                this.HardwareIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId
        {
            get
            {
                return this.RecorderIdField;
            }
            set
            {
                this.RecorderIdField = value;
            }
        }
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ViewGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand"),
     ExcludeFromCodeCoverage()]
    public class ViewGroupInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IViewGroupInfo
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.Guid IdField;

        private System.DateTime LastModifiedTimeField;

        private string LastModifiedUserField;

        private string NameField;

        private bool ReadOnlyField;

        private VideoOS.Common.Proxy.Server.WCF.ViewGroupType ViewGroupTypeField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModifiedTime
        {
            get
            {
                return this.LastModifiedTimeField;
            }
            set
            {
                this.LastModifiedTimeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastModifiedUser
        {
            get
            {
                return this.LastModifiedUserField;
            }
            set
            {
                this.LastModifiedUserField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReadOnly
        {
            get
            {
                return this.ReadOnlyField;
            }
            set
            {
                this.ReadOnlyField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Common.Proxy.Server.WCF.ViewGroupType ViewGroupType
        {
            get
            {
                return this.ViewGroupTypeField;
            }
            set
            {
                this.ViewGroupTypeField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.ViewGroupType VideoOS.Platform.SDK.Interface.IViewGroupInfo.ViewGroupType
        {
            get
            {
                VideoOS.Common.Proxy.Server.WCF.ViewGroupType value = this.ViewGroupType;
                return VideoOS.Platform.SDK.Interface.ViewGroupType.Normal;
            }
            set
            {
                if ((value
                            == VideoOS.Platform.SDK.Interface.ViewGroupType.Normal))
                {
                    this.ViewGroupType = VideoOS.Common.Proxy.Server.WCF.ViewGroupType.Normal;
                }
                else
                {
                    this.ViewGroupType = VideoOS.Common.Proxy.Server.WCF.ViewGroupType.Normal;
                }
            }
        }
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "Change", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand"),
     ExcludeFromCodeCoverage()]
    public class Change : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IChange
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private ChangeType ChangeTypeField;

        private string IdField;

        private System.DateTime TimeField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ChangeType ChangeType
        {
            get
            {
                return this.ChangeTypeField;
            }
            set
            {
                this.ChangeTypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time
        {
            get
            {
                return this.TimeField;
            }
            set
            {
                this.TimeField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IChangeType VideoOS.Platform.SDK.Interface.IChange.ChangeType
        {
            get
            {
                return this.ChangeType;
            }
            set
            {
                this.ChangeType = (ChangeType)value ;
            }
        }
    }

}
