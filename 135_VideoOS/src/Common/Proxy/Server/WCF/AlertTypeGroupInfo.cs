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
	[DataContractAttribute(Name="AlertTypeGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public class AlertTypeGroupInfo : GroupInfo, IAlertTypeGroupInfo {
		
		private AlertTypeGroupInfo[] AlertTypeGroupsField;
		
		private System.Guid[] AlertTypesField;
		
		/// <remarks/>
		[DataMemberAttribute()]
		public AlertTypeGroupInfo[] AlertTypeGroups {
			get {
				return this.AlertTypeGroupsField;
			}
			set {
				this.AlertTypeGroupsField = value;
			}
		}
		
		/// <remarks/>
		[DataMemberAttribute()]
		public System.Guid[] AlertTypes {
			get {
				return this.AlertTypesField;
			}
			set {
				this.AlertTypesField = value;
			}
		}

		IAlertTypeGroupInfo[] IAlertTypeGroupInfo.AlertTypeGroups
		{
			get { return AlertTypeGroups; }
			set { AlertTypeGroups = (AlertTypeGroupInfo[])value; }
		}
	}
}
