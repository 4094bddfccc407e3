/*
 * Logs a failure from an access control client call, unwrapping an AggregateException into its
 * first inner exception, and returns true only when that exception is a TimeoutException, a
 * CommunicationException or a CommonCommandFaultException.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.Platform;

namespace VideoOS.AccessControl.Plugin
{
    internal static class AccessControlClientExceptionHandler
    {
        public static bool HandleException(Exception exception, string errorLogLocation, string errorLogMessagePrefix)
        {
            if (exception is AggregateException asyncException)
            {
                // Flatten merges nested aggregates, so the logged type is a real fault rather than
                // another AggregateException.
                exception = asyncException.Flatten().InnerException;
            }

            string errorMessage = string.Format(CultureInfo.InvariantCulture, "{0} Exception: {1}, Message: {2}", errorLogMessagePrefix, exception.GetType(), exception.Message);
            EnvironmentManager.Instance.Log(true, errorLogLocation, errorMessage);

            if (exception is TimeoutException || exception is CommunicationException || exception is CommonCommandFaultException)
            {
                return true;
            }
            return false;
        }
    }
}
