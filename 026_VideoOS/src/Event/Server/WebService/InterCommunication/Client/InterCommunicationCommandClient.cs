namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
	using System.Diagnostics;
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System;
	using System.Xml.Serialization;
	using VideoOS.Management.Common;
	using System.ServiceModel;
	
	[System.Diagnostics.DebuggerStepThrough]
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	public class InterCommunicationCommandClient : System.ServiceModel.ClientBase<IInterCommunicationCommand>, IInterCommunicationCommand
	{
	
		public InterCommunicationCommandClient()
		{
		}
		
		public InterCommunicationCommandClient(string endpointConfigurationName) : 
				base(endpointConfigurationName)
		{
		}
		
		public InterCommunicationCommandClient(string endpointConfigurationName, string remoteAddress) : 
				base(endpointConfigurationName, remoteAddress)
		{
		}
		
		public InterCommunicationCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
				base(endpointConfigurationName, remoteAddress)
		{
		}
		
		public InterCommunicationCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
				base(binding, remoteAddress)
		{
		}
		
		public MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID)
		{
			return base.Channel.GetStatus(userIDs, ID);
		}

        public void ReloadConfiguration()
		{
			base.Channel.ReloadConfiguration();
		}

        public System.Boolean IsReloadConfigurationStarted()
		{
			return base.Channel.IsReloadConfigurationStarted();
		}

        public System.Boolean IsReloadConfigurationDone()
		{
			return base.Channel.IsReloadConfigurationDone();
		}

        public int ReloadConfigurationProgress()
		{
			return base.Channel.ReloadConfigurationProgress();
		}

        public InterCommunicationUserID GetServiceAccount()
		{
			return base.Channel.GetServiceAccount();
		}
		
		public IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout)
		{
			return base.Channel.GenerateReportToken(token, culture, timeZoneId, request, timeout);
		}
		
		public IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, System.Guid[] serverIds, int timeout)
		{
			return base.Channel.GenerateReportUserId(userId, culture, timeZoneId, request, serverIds, timeout);
		}
	}
}
