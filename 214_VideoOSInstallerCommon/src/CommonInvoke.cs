using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace VideoOS.Installer.Common
{
    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public class NotificationRequest
    {
        private MeltaLioVersion currentVersionField;

        private MessageTypeEnum messageTypeField;

        private SoftwareType softwareTypeField;

        [XmlElementAttribute(IsNullable = true)]
        public MeltaLioVersion CurrentVersion
        {
            get
            {
                return this.currentVersionField;
            }
            set
            {
                this.currentVersionField = value;
            }
        }

        public MessageTypeEnum MessageType
        {
            get
            {
                return this.messageTypeField;
            }
            set
            {
                this.messageTypeField = value;
            }
        }

        public SoftwareType SoftwareType
        {
            get
            {
                return this.softwareTypeField;
            }
            set
            {
                this.softwareTypeField = value;
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public class MeltaLioVersion
    {
        private ProductFamily familyField;

        private string letterVersionField;

        private int majorVersionField;

        private int minorVersionField;

        private ProductCode productCodeField;

        public ProductFamily Family
        {
            get
            {
                return this.familyField;
            }
            set
            {
                this.familyField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public string LetterVersion
        {
            get
            {
                return this.letterVersionField;
            }
            set
            {
                this.letterVersionField = value;
            }
        }

        public int MajorVersion
        {
            get
            {
                return this.majorVersionField;
            }
            set
            {
                this.majorVersionField = value;
            }
        }

        public int MinorVersion
        {
            get
            {
                return this.minorVersionField;
            }
            set
            {
                this.minorVersionField = value;
            }
        }

        public ProductCode ProductCode
        {
            get
            {
                return this.productCodeField;
            }
            set
            {
                this.productCodeField = value;
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public class NotificationMessage
    {
        private MeltaLioVersion existingVersionField;

        private string existingVersionNameField;

        private bool licenseUpgradeRequiredField;

        private string messageIdField;

        private MessageTypeEnum messageTypeField;

        private string messageUriField;

        private MeltaLioVersion newVersionField;

        private string newVersionNameField;

        private NotificationStatus notificationStatusField;

        private SoftwareType softwareTypeField;

        private bool softwareTypeFieldSpecified;

        [XmlElementAttribute(IsNullable = true)]
        public MeltaLioVersion ExistingVersion
        {
            get
            {
                return this.existingVersionField;
            }
            set
            {
                this.existingVersionField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public string ExistingVersionName
        {
            get
            {
                return this.existingVersionNameField;
            }
            set
            {
                this.existingVersionNameField = value;
            }
        }

        public bool LicenseUpgradeRequired
        {
            get
            {
                return this.licenseUpgradeRequiredField;
            }
            set
            {
                this.licenseUpgradeRequiredField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public string MessageId
        {
            get
            {
                return this.messageIdField;
            }
            set
            {
                this.messageIdField = value;
            }
        }

        public MessageTypeEnum MessageType
        {
            get
            {
                return this.messageTypeField;
            }
            set
            {
                this.messageTypeField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public string MessageUri
        {
            get
            {
                return this.messageUriField;
            }
            set
            {
                this.messageUriField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public MeltaLioVersion NewVersion
        {
            get
            {
                return this.newVersionField;
            }
            set
            {
                this.newVersionField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public string NewVersionName
        {
            get
            {
                return this.newVersionNameField;
            }
            set
            {
                this.newVersionNameField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public NotificationStatus NotificationStatus
        {
            get
            {
                return this.notificationStatusField;
            }
            set
            {
                this.notificationStatusField = value;
            }
        }

        public SoftwareType SoftwareType
        {
            get
            {
                return this.softwareTypeField;
            }
            set
            {
                this.softwareTypeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool SoftwareTypeSpecified
        {
            get
            {
                return this.softwareTypeFieldSpecified;
            }
            set
            {
                this.softwareTypeFieldSpecified = value;
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public class NotificationStatus
    {
        private StatusEnum statusField;

        private bool statusFieldSpecified;

        private string statusMessageField;

        public StatusEnum Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool StatusSpecified
        {
            get
            {
                return this.statusFieldSpecified;
            }
            set
            {
                this.statusFieldSpecified = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public string StatusMessage
        {
            get
            {
                return this.statusMessageField;
            }
            set
            {
                this.statusMessageField = value;
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public class UpgradeResponse
    {
        private byte[] licFileField;

        private UpgradeStatus upgradeStatusField;

        [XmlElementAttribute(DataType = "base64Binary", IsNullable = true)]
        public byte[] LicFile
        {
            get
            {
                return this.licFileField;
            }
            set
            {
                this.licFileField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public UpgradeStatus UpgradeStatus
        {
            get
            {
                return this.upgradeStatusField;
            }
            set
            {
                this.upgradeStatusField = value;
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public class UpgradeStatus
    {
        private UpgradeStatusEnum statusField;

        private string statusMessageField;

        public UpgradeStatusEnum Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public string StatusMessage
        {
            get
            {
                return this.statusMessageField;
            }
            set
            {
                this.statusMessageField = value;
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public enum MessageTypeEnum
    {

        ReleaseNote,

        Information,

        Other,
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public enum ProductCode
    {

        NotApplicable,

        XPCO,

        XPET,

        XPE,

        XPP,

        XPES,

        XPEX,

        XPGO,
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public enum ProductFamily
    {

        Calbevia,

        Husky,

        Other,
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public enum SoftwareType
    {

        Meltalio,

        DevicePack,
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public enum StatusEnum
    {

        Success,

        InternalError,

        InvalidRequest,
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers")]
    public enum UpgradeStatusEnum
    {

        Success,

        NoNewProductWithinSup,

        SupExpired,

        AlreadyUpdated,

        InternalError,

        InvalidRequest,
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void GetInformationForDevicePackVersionCompletedEventHandler(object sender, GetInformationForDevicePackVersionCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetInformationForDevicePackVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal GetInformationForDevicePackVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NotificationMessage[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((NotificationMessage[])(this.results[0]));
            }
        }
    }


    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void GetInformationForMeltalioVersionCompletedEventHandler(object sender, GetInformationForMeltalioVersionCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetInformationForMeltalioVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal GetInformationForMeltalioVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NotificationMessage[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((NotificationMessage[])(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void GetLatestDevicePackVersionCompletedEventHandler(object sender, GetLatestDevicePackVersionCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetLatestDevicePackVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal GetLatestDevicePackVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NotificationMessage[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((NotificationMessage[])(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void GetLatestMeltalioVersionCompletedEventHandler(object sender, GetLatestMeltalioVersionCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetLatestMeltalioVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal GetLatestMeltalioVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NotificationMessage[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((NotificationMessage[])(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void GetLatestMeltalioVersionBySlcCompletedEventHandler(object sender, GetLatestMeltalioVersionBySlcCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetLatestMeltalioVersionBySlcCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal GetLatestMeltalioVersionBySlcCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NotificationMessage[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((NotificationMessage[])(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void GetLatestMeltalioVersionBySlcIgnoringNotificationsCompletedEventHandler(object sender, GetLatestMeltalioVersionBySlcIgnoringNotificationsCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetLatestMeltalioVersionBySlcIgnoringNotificationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal GetLatestMeltalioVersionBySlcIgnoringNotificationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NotificationMessage Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((NotificationMessage)(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void GetNotificationsByNotificationRequestsCompletedEventHandler(object sender, GetNotificationsByNotificationRequestsCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetNotificationsByNotificationRequestsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal GetNotificationsByNotificationRequestsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NotificationMessage[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((NotificationMessage[])(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    public delegate void UpgradeSlcCompletedEventHandler(object sender, UpgradeSlcCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.18020")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class UpgradeSlcCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {

        private object[] results;

        internal UpgradeSlcCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public UpgradeResponse Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((UpgradeResponse)(this.results[0]));
            }
        }
    }
}
