using System.CodeDom.Compiler;
using System.Diagnostics;
using VideoOS.Shared.ServerAPI.Interface;
using System.Runtime.Serialization;

namespace VideoOS.Common.Proxy.Server.WCF
{
	/// <remarks/>
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough()]
	[DataContractAttribute(Name="AlertTypeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public class AlertTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject, IAlertTypeInfo {
		
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		
		private System.Guid AlertTypeIdField;
		
		private string DescriptionField;
		
		private string NameField;
		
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
		public System.Guid AlertTypeId {
			get {
				return this.AlertTypeIdField;
			}
			set {
				this.AlertTypeIdField = value;
			}
		}
		
		/// <remarks/>
		[DataMemberAttribute()]
		public string Description {
			get {
				return this.DescriptionField;
			}
			set {
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		[DataMemberAttribute()]
		public string Name {
			get {
				return this.NameField;
			}
			set {
				this.NameField = value;
			}
		}
	}
}
