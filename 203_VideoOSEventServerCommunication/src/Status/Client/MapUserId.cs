using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Communication.Status.Client
{
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThrough()]
    [DataContract(Name="MapUserId", Namespace="http://videoos.net/2/VideoOS.Central.Server")]
    public class MapUserId : object, IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;

        private string NameField;

        private string SIDField;

        private string LocationField;

        private bool DeletedField;

        private string[] MemberOfField;

        private string[] MembersField;

        private System.Guid TypeField;

        private string DescriptionField;

        private string DisplayNameField;

        private string DistinguishedNameField;

        public ExtensionDataObject ExtensionData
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

        [DataMember()]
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

        [DataMember()]
        public string SID
        {
            get
            {
                return this.SIDField;
            }
            set
            {
                this.SIDField = value;
            }
        }

        [DataMember()]
        public string Location
        {
            get
            {
                return this.LocationField;
            }
            set
            {
                this.LocationField = value;
            }
        }

        [DataMember()]
        public bool Deleted
        {
            get
            {
                return this.DeletedField;
            }
            set
            {
                this.DeletedField = value;
            }
        }

        [DataMember()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMember()]
        public string DisplayName
        {
            get
            {
                return this.DisplayNameField;
            }
            set
            {
                this.DisplayNameField = value;
            }
        }

        [DataMember()]
        public string DistinguishedName
        {
            get
            {
                return this.DistinguishedNameField;
            }
            set
            {
                this.DistinguishedNameField = value;
            }
        }

        [DataMember()]
        public string[] MemberOf
        {
            get
            {
                return this.MemberOfField;
            }
            set
            {
                this.MemberOfField = value;
            }
        }

        [DataMember()]
        public string[] Members
        {
            get
            {
                return this.MembersField;
            }
            set
            {
                this.MembersField = value;
            }
        }

        [DataMember()]
        public System.Guid Type
        {
            get
            {
                return this.TypeField;
            }
            set
            {
                this.TypeField = value;
            }
        }
    }
}
