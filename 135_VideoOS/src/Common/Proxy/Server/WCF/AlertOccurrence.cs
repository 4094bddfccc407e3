using System.CodeDom.Compiler;
using System.Diagnostics;
using VideoOS.Shared.ServerAPI.Interface;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VideoOS.Common.Proxy.Server.WCF
{
	/// <remarks/>
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough()]
	[DataContractAttribute(Name="AlertOccurrence", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public class AlertOccurrence : object, System.Runtime.Serialization.IExtensibleDataObject, IAlertOccurrence {
		
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		
		private System.Guid AlertIdField;
		
		private System.DateTime TimeField;
		
		/// <remarks/>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}
		
		/// <remarks/>
		[DataMemberAttribute()]
		public System.Guid AlertId {
			get {
				return this.AlertIdField;
			}
			set {
				this.AlertIdField = value;
			}
		}
		
		/// <remarks/>
		[DataMemberAttribute()]
		public System.DateTime Time {
			get {
				return this.TimeField;
			}
			set {
				this.TimeField = value;
			}
		}
	}
}
