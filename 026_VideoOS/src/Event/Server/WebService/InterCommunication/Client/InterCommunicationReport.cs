using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
	[System.Diagnostics.DebuggerStepThrough]
	[System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DataContract(Name = "IntercommunicationReportDoubleResult", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
	public class IntercommunicationReportDoubleResult : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
		[DataMember()]
		public IntercommunicationReportDoubleResultData[] Data { get; set; }
		[DataMember()]
		public Guid Id { get; set; }
		[DataMember()]
		public string Name { get; set; }
		[DataMember()]
		public int StepSize { get; set; }
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DataContract(Name = "IntercommunicationReportServer", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
	public class IntercommunicationReportServer : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
		[DataMember()]
		public string Address { get; set; }
		[DataMember()]
		public Guid Id { get; set; }
		[DataMember()]
		public bool Included { get; set; }
		[DataMember()]
		public string Name { get; set; }
		[DataMember()]
		public string State { get; set; }
	}
}
