using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    /// <summary>
    /// All access control commands must inherit from this. Defines basic structure and redirects validation
    /// </summary>
    /// <seealso cref="VideoOS.EventServer.Common.SoapApi.SessionAwareWebServiceCommandBaseFramework" />
    internal abstract class AccessControlCommandBase : SessionAwareWebServiceCommandBaseFramework
    {
        private AccessControlCredentialValidation _accessControlCredentialValidation;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCommandBase" /> class.
        /// </summary>
        /// <param name="accessControlCredentialValidation">The access control credential validation.</param>
        /// <param name="sessionCacheManager">The session cache manager.</param>
        /// <param name="logger">The logger.</param>
        protected AccessControlCommandBase(AccessControlCredentialValidation accessControlCredentialValidation,
            ISessionCacheManager sessionCacheManager,
            ILogger logger) : base(sessionCacheManager, logger)
        {
            _accessControlCredentialValidation = accessControlCredentialValidation;
        }

        /// <summary>
        /// Handles an access control exception
        /// </summary>
        /// <param name="error">The error.</param>
        /// <returns></returns>
        protected FaultException<AccessControlServiceFault> HandleAccessControlException(
            CommonCommandFaultException error)
        {
            // Expected command failures log at debug level only; their description and reason go
            // to the client as a sender fault.
            Logger.LogDebug("Exception in access control web service with message: {Message}", error.Message);
            AccessControlServiceFault detail =
                new AccessControlServiceFault(error.ErrorDescription, error.ErrorReason);
            FaultReasonText faultReasonText =
                new FaultReasonText(detail.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<AccessControlServiceFault>(detail, new FaultReason(faultReasonText),
                new FaultCode("Sender"));
        }

        /// <summary>
        /// Handles a whole range of uncaught exceptions
        /// </summary>
        /// <param name="error">The error.</param>
        /// <returns></returns>
        protected FaultException<AccessControlServiceFault> HandleUnknownException(System.Exception error)
        {
            //We need to get the stack trace for the SOAP service call from here
            StackTrace trace = new StackTrace(error, true);
            
            // Frame 1 of the exception's stack trace names the method to log; a trace of one frame
            // or fewer carries no such name.
            if (trace.GetFrames().Length > 1)
            {
                //The name of the failing method is only available from the stack trace - therefore we need to produce the log output here
                string methodName = trace.GetFrame(1).GetMethod().Name;
                Logger.LogError("Unhandled exception in access control web service [{MethodName}] with message: {Message}", methodName, error.Message);
            }
            else
            {
                Logger.LogError("Unhandled exception in access control web service with message: {Message}", error.Message);
            }

            // A generic description is sent to the client as the fault description, with reason
            // Unknown; the message is logged above.
            AccessControlServiceFault detail =
                new AccessControlServiceFault("Unhandled exception in access control web service.",
                    CommonCommandFaultExceptionErrorReason.Unknown);
            FaultReasonText faultReasonText =
                new FaultReasonText(detail.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<AccessControlServiceFault>(detail, new FaultReason(faultReasonText),
                new FaultCode("Sender"));
        }

       
        /// <summary>
        /// Gets the access control credential validation.
        /// </summary>
        /// <value>
        /// The access control credential validation.
        /// </value>
        protected AccessControlCredentialValidation AccessControlCredentialValidation
        {
            get
            {
                return _accessControlCredentialValidation;
            }
        }
    }
}
