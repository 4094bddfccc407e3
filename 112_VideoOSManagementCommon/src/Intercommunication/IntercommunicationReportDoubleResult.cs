using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;

namespace VideoOS.Management.Common.Intercommunication
{
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough, DataContract(Name="IntercommunicationReportDoubleResult", Namespace="http://videoos.net/2/CentralServerInterCommunicationCommand")]
	public class IntercommunicationReportDoubleResult : IExtensibleDataObject
	{
		private ExtensionDataObject extensionDataField;
		private IntercommunicationReportDoubleResultData[] DataField;
		private Guid IdField;
		private string NameField;
		private int StepSizeField;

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
		public IntercommunicationReportDoubleResultData[] Data
		{
			get
			{
				return this.DataField;
			}
			set
			{
				this.DataField = value;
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
		public int StepSize
		{
			get
			{
				return this.StepSizeField;
			}
			set
			{
				this.StepSizeField = value;
			}
		}
	}
}
