/*
 * Turns exceptions raised by access control web service commands into WCF
 * FaultException<AccessControlServiceFault> replies, and holds the credential validator that
 * derived commands read through a property. Known command faults keep their own description and
 * reason and are logged at debug level. Any other exception is logged at error level and reported
 * with a fixed generic text. Both paths use the fault description as the SOAP reason text, with
 * the Sender fault code.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.EventServer.UserValidation;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.EventServer.WebService.AccessControl
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class AccessControlCommandBase : Event.Server.WebService.SessionAwareWebServiceCommandBase
    {
        /// <summary>
        /// Set once by the constructor and exposed read-only to subclasses; nothing in this class
        /// calls it.
        /// </summary>
        private readonly AccessControlCredentialValidation _accessControlCredentialValidation;

        protected AccessControlCommandBase(AccessControlCredentialValidation accessControlCredentialValidation,
            ISessionCacheManager sessionCacheManager) : base(sessionCacheManager)
        {
            _accessControlCredentialValidation = accessControlCredentialValidation;
        }

        protected FaultException<AccessControlServiceFault> HandleAccessControlException(
            CommonCommandFaultException error)
        {
            Log.Debug(this,
                string.Format(CultureInfo.InvariantCulture, "Exception in access control web service with message: {0}",
                    error.Message), error);

            // Description and reason are copied from the command fault unchanged, and the
            // description also becomes the SOAP reason text, tagged with the invariant culture so
            // it does not depend on the server's locale.
            var fault = new AccessControlServiceFault(error.ErrorDescription, error.ErrorReason);
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            // The Sender fault code marks the fault, in SOAP terms, as caused by the request
            // rather than by the receiving service.
            return new FaultException<AccessControlServiceFault>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }

        protected FaultException<AccessControlServiceFault> HandleUnknownException(Exception error)
        {
            // A StackTrace built from the exception walks the stack the exception was thrown
            // through, with file information. Frame 0 is the method that threw, so frame 1, when
            // present, is the method that called it and is named in the log; otherwise the message
            // is logged alone.
            var st = new StackTrace(error, true);
            if (st.GetFrames().Length > 1)
            {
                var callingMethod = st.GetFrame(1).GetMethod().Name;
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Unhandled exception in access control web service [{0}] with message: {1}", callingMethod,
                        error.Message), error);
            }
            else
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Unhandled exception in access control web service with message: {0}", error.Message), error);
            }

            // The reply to the caller contains a generic description only, and the reason is always
            // the common Unknown.
            var fault = new AccessControlServiceFault(
                "Unhandled exception in access control web service.",
                CommonCommandFaultExceptionErrorReason.Unknown);
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);

            return new FaultException<AccessControlServiceFault>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }

        protected AccessControlCredentialValidation AccessControlCredentialValidation
        {
            get { return _accessControlCredentialValidation; }
        }
    }
}
