/*
 * Routes the service host's log calls into the platform log under one fixed source name and
 * ignores the service argument; only Error marks its entry as an error.
 */
using System;
using VideoOS.Platform;
using VideoOS.ServiceHost.Common;

namespace VideoOS.LPR.Common.WCF
{
    public sealed class CommunicationServiceHostLog : ICommunicationServiceHostLog
    {
        //-------------------------------------------------------ICommunicationServiceHostLog implementation--------------------------------------------------------------
        public void Debug(string service, string message)
        {
            EnvironmentManager.Instance.Log(false, "LPRPluginWebService", message);
        }

        public void Info(object service, string message)
        {
            EnvironmentManager.Instance.Log(false, "LPRPluginWebService", message);
        }

        public void Error(object service, string message, Exception logError)
        {
            // The exception's message is appended with no separator, so "Failed" plus "Timeout"
            // logs "FailedTimeout"; a null exception appends nothing.
            EnvironmentManager.Instance.Log(true, "LPRPluginWebService", message + logError?.Message);
        }
    }
}
