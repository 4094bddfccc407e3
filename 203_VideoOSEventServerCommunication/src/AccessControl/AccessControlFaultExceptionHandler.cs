/*
 * Turns a WCF fault that carries an AccessControlServiceFault detail into a typed command fault
 * exception. The static entry point builds a handler and passes the fault's description and reason
 * to FindCorrectException. That method handles the access-control reason itself and otherwise
 * falls back to the shared base mapping.
 */
using System;
using System.ServiceModel;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl;

namespace VideoOS.EventServer.Communication.AccessControl
{
    public class AccessControlFaultExceptionHandler : CommonFaultExceptionHandler
    {
        private AccessControlFaultExceptionHandler()
        {
        }

        public static CommonCommandFaultException HandleException(FaultException<AccessControlServiceFault> error)
        {
            if(error == null)
                throw new ArgumentException("Argument is null", "error");

            var handler = new AccessControlFaultExceptionHandler();
            return handler.FindCorrectException(error.Detail.ErrorDescription, error.Detail.ErrorReason);
        }

        protected override CommonCommandFaultException FindCorrectException(string description, string reason)
        {
            // Reasons are compared with string ==, which is ordinal and case-sensitive; any other
            // reason goes to the base mapping.
            if(reason == AccessControlCommandFaultExceptionErrorReason.PersonalizedConfigurationLoadError)
                return new PersonalizedConfigurationLoadErrorCommandFaultException(description);

            return base.FindCorrectException(description, reason);
        }
    }
}
