using System;
using System.ServiceModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using VideoOS.Management.Common.Intercommunication;

namespace VideoOS.Management.Common.Intercommunication
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0"), DebuggerStepThrough]
	public class InterCommunicationCommandClient : ClientBase<IInterCommunicationCommand>, IInterCommunicationCommand
	{
		public InterCommunicationCommandClient()
		{
		}

		public InterCommunicationCommandClient(string endpointConfigurationName) : base(endpointConfigurationName)
		{
		}

		public InterCommunicationCommandClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
		{
		}

		public InterCommunicationCommandClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
		{
		}

		public InterCommunicationCommandClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
		{
		}

		public MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID)
		{
			return Channel.GetStatus(userIDs, ID);
		}

		public void ReloadConfiguration()
		{
			Channel.ReloadConfiguration();
		}

		public bool IsReloadConfigurationStarted()
		{
			return Channel.IsReloadConfigurationStarted();
		}

		public bool IsReloadConfigurationDone()
		{
			return Channel.IsReloadConfigurationDone();
		}

		public int ReloadConfigurationProgress()
		{
			return Channel.ReloadConfigurationProgress();
		}

		public InterCommunicationUserID GetServiceAccount()
		{
			return Channel.GetServiceAccount();
		}

		public IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout)
		{
			return Channel.GenerateReportToken(token, culture, timeZoneId, request, timeout);
		}

		public IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout)
		{
			return base.Channel.GenerateReportUserId(userId, culture, timeZoneId, request, serverIds, timeout);
		}
	}
}
