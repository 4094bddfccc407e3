/*
 * Turns the error kind carried by a CommunicationServiceException into a message from the Strings
 * resources, so callers get a readable, localized description of why a log server call failed.
 */
using VideoOS.LogServer.Communication;

namespace VideoOS.LogViewer.Communication
{
    /// <summary>
    /// Extensions to the <see cref="CommunicationServiceException"/> class
    /// </summary>
    internal static class CommunicationServiceExceptionExtension
    {

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <param name="cse">The cse.</param>
        /// <returns>Localized string describing the error. </returns>
        public static string LookupLocalizedErrorMessage(this CommunicationServiceException cse)
        {
            // Switches on the kind stored in the exception; each recognized kind has its own
            // resource entry.
            switch (cse.CommunicationExceptionMessage)
            {
                // The communication, fault and timeout kinds each get a distinct connection
                // message rather than one shared text.
                case CommunicationExceptionMessage.CommunicationError:
                    return Resources.Strings.CommunicationExceptionMessage_ConnectionCommunicationError;

                case CommunicationExceptionMessage.FaultError:
                    return Resources.Strings.CommunicationExceptionMessage_ConnectionFaultError;

                case CommunicationExceptionMessage.TimeoutError:
                    return Resources.Strings.CommunicationExceptionMessage_ConnectionTimeoutError;

                case CommunicationExceptionMessage.FailedToObtainRegisteredServices:
                    return Resources.Strings.CommunicationExceptionMessage_FailedToObtainRegisteredServices;

                case CommunicationExceptionMessage.InvalidLogServerAddress:
                    return Resources.Strings.CommunicationExceptionMessage_InvalidLogServerAddress;

                case CommunicationExceptionMessage.LogServerNotRegistered:
                    return Resources.Strings.CommunicationExceptionMessage_LogServerNotRegistered;

                case CommunicationExceptionMessage.UserValidationError:
                    return Resources.Strings.CommunicationExceptionMessage_UserValidationError;

                // UnknownSessionError is reported with the session-expired text; here the resource
                // name does not follow the enum name.
                case CommunicationExceptionMessage.UnknownSessionError:
                    return Resources.Strings.CommunicationExceptionMessage_SessionExpiredError;

                case CommunicationExceptionMessage.QueryTimeoutError:
                    return Resources.Strings.CommunicationExceptionMessage_QueryTimeoutError;

                // Any value not listed above, including kinds added to the enumeration later, gets
                // the generic unknown-error text, so every value maps to some resource entry.
                default:
                    return Resources.Strings.CommunicationExceptionMessage_UnknownErrorMessage;
            }
        }
    }
}
