/*
 * Adapts the host's ICommunicationServiceHostLog interface to the static Log class, forwarding
 * each debug, info and error call with its arguments unchanged.
 */
using System;
using VideoOS.ServiceHost.Common;

namespace VideoOS.EventServer.Common.Infrastructure.Logging
{
	public sealed class EventServerCommunicationServiceHostLog : ICommunicationServiceHostLog
	{
		/// <summary>
		/// The format string goes to Log.Debug as it is, with no formatting arguments applied here.
		/// </summary>
		public void Debug(string webservice, string format)
		{
			Log.Debug(webservice, format);
		}

		public void Info(object eventServerService, string successMessage)
		{
			Log.Info(eventServerService, successMessage);
		}

		public void Error(object eventServerService, string getLogErrorMessage, Exception error)
		{
			Log.Error(eventServerService, getLogErrorMessage, error);
		}
	}
}
