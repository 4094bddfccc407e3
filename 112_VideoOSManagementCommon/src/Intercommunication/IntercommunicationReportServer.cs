using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;

namespace VideoOS.Management.Common.Intercommunication
{
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough, DataContract(Name="IntercommunicationReportServer", Namespace="http://videoos.net/2/CentralServerInterCommunicationCommand")]
	public class IntercommunicationReportServer : IExtensibleDataObject
	{
		private ExtensionDataObject extensionDataField;

		private string AddressField;

		private Guid IdField;

		private bool IncludedField;

		private string NameField;

		private string StateField;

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

		[DataMember]
		public string Address
		{
			get
			{
				return this.AddressField;
			}
			set
			{
				this.AddressField = value;
			}
		}

		[DataMember]
		public Guid Id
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

		[DataMember]
		public bool Included
		{
			get
			{
				return this.IncludedField;
			}
			set
			{
				this.IncludedField = value;
			}
		}

		[DataMember]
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

		[DataMember]
		public string State
		{
			get
			{
				return this.StateField;
			}
			set
			{
				this.StateField = value;
			}
		}
	}
}
