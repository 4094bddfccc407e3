/*
 * Turns exceptions raised by map web service commands into WCF faults of two contract shapes:
 * MapServiceFault, whose reason is a MapFaultType value, and MapServiceFault2, whose reason comes
 * from the common and map error-reason constants. Each handler logs the exception and builds a
 * fault whose description doubles as the invariant-culture SOAP reason text, with the Sender fault
 * code. Common command faults are mapped onto MapFaultType by exception type, and MapFaultType
 * reasons are mapped onto reason constants for the second shape. Exceptions that are not command
 * faults are logged at error level and returned with an Unknown reason.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.EventServer.WebService.Map
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class MapCommandBase : Event.Server.WebService.SessionAwareWebServiceCommandBase
    {
        protected MapCommandBase(ISessionCacheManager sessionCacheManager) : base(sessionCacheManager)
        {
        }

        /// <summary>
        /// Used when the fault already carries a MapFaultType: the reason and the description pass
        /// through unchanged, and the exception is logged at debug level.
        /// </summary>
        protected FaultException<MapServiceFault> HandleMapException(MapServiceFaultException error)
        {
            Log.Debug(this,
                string.Format(CultureInfo.InvariantCulture, "Exception in map web service with message: {0}",
                    error.Message), error);
            var fault = new MapServiceFault(error.ErrorDescription, error.ErrorReason);
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<MapServiceFault>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }

        /// <summary>
        /// Chooses the MapFaultType by testing the exception's runtime type in order, and the first
        /// test that matches wins; only the description is taken from the exception, not the common
        /// reason it carries.
        /// </summary>
        protected FaultException<MapServiceFault> HandleMapException(CommonCommandFaultException error, bool tokenBased)
        {
            Log.Debug(this,
                string.Format(CultureInfo.InvariantCulture, "Exception in map web service with message: {0}",
                    error.Message), error);
            MapFaultType errorReason;
            // tokenBased matters only here: an InvalidAuthenticationCommandFaultException becomes
            // InvalidToken when it is true and InvalidAuthentication when it is false.
            if (error is InvalidAuthenticationCommandFaultException)
                errorReason = tokenBased ? MapFaultType.InvalidToken : MapFaultType.InvalidAuthentication;
            else if (error is InvalidTimeoutCommandFaultException)
                errorReason = MapFaultType.InvalidTimeout;
            else if (error is ReloadRequiredCommandFaultException)
                errorReason = MapFaultType.ReloadRequired;
            else if (error is InsufficientRightsCommandFaultException)
                errorReason = MapFaultType.InsufficientRights;
            else if (error is InvalidBoundsCommandFaultException)
                errorReason = MapFaultType.InvalidBounds;
            else if (error is InvalidIdCommandFaultException)
                errorReason = MapFaultType.InvalidID;
            else if (error is InvalidServerIdCommandFaultException)
                errorReason = MapFaultType.InvalidServerID;
            else if (error is MarkedForDeletionCommandFaultException)
                errorReason = MapFaultType.MarkedForDeletion;
            else if (error is ReferenceExistsCommandFaultException)
                errorReason = MapFaultType.ReferenceExists;
            else if (error is TimestampCommandFaultException)
                errorReason = MapFaultType.Timestamp;
            else
                errorReason = MapFaultType.Unknown;

            // Because only the type is checked, an error whose type matches none of the tests
            // above yields Unknown, whatever reason it carries itself.
            var fault = new MapServiceFault(error.ErrorDescription, errorReason);
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<MapServiceFault>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }

        /// <summary>
        /// Second-shape counterpart of the first overload: the description is copied as is, and the
        /// MapFaultType is translated into a reason constant, common constants for session-level
        /// reasons and map constants for map-specific ones.
        /// </summary>
        protected FaultException<MapServiceFault2> HandleMapException2(MapServiceFaultException error)
        {
            Log.Debug(this,
                string.Format(CultureInfo.InvariantCulture, "Exception in map web service with message: {0}",
                    error.Message), error);
            string errorReason;
            switch (error.ErrorReason)
            {
                // InvalidToken and InvalidAuthentication both map to the common
                // InvalidAuthentication, so callers of the second shape cannot tell a rejected
                // token from rejected credentials.
                case MapFaultType.InvalidToken:
                case MapFaultType.InvalidAuthentication:
                    errorReason = CommonCommandFaultExceptionErrorReason.InvalidAuthentication;
                    break;
                case MapFaultType.InvalidTimeout:
                    errorReason = CommonCommandFaultExceptionErrorReason.InvalidTimeout;
                    break;
                case MapFaultType.ReloadRequired:
                    errorReason = CommonCommandFaultExceptionErrorReason.ReloadRequired;
                    break;
                case MapFaultType.InsufficientRights:
                    errorReason = MapCommandFaultExceptionErrorReason.InsufficientRights;
                    break;
                case MapFaultType.InvalidBounds:
                    errorReason = MapCommandFaultExceptionErrorReason.InvalidBounds;
                    break;
                case MapFaultType.InvalidID:
                    errorReason = MapCommandFaultExceptionErrorReason.InvalidId;
                    break;
                case MapFaultType.InvalidServerID:
                    errorReason = MapCommandFaultExceptionErrorReason.InvalidServerId;
                    break;
                case MapFaultType.MarkedForDeletion:
                    errorReason = MapCommandFaultExceptionErrorReason.MarkedForDeletion;
                    break;
                case MapFaultType.ReferenceExists:
                    errorReason = MapCommandFaultExceptionErrorReason.ReferenceExists;
                    break;
                case MapFaultType.Timestamp:
                    errorReason = MapCommandFaultExceptionErrorReason.Timestamp;
                    break;
                // Any value not listed, including MapFaultType.Unknown, ends as the common Unknown
                // constant.
                default:
                    errorReason = CommonCommandFaultExceptionErrorReason.Unknown;
                    break;
            }

            var fault = new MapServiceFault2(error.ErrorDescription, errorReason);
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<MapServiceFault2>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }

        /// <summary>
        /// Common faults already carry a reason from the shared constants, so it is passed through
        /// with no mapping, unlike the first-shape overload, which maps by exception type.
        /// </summary>
        protected FaultException<MapServiceFault2> HandleMapException2(CommonCommandFaultException error)
        {
            Log.Debug(this,
                string.Format(CultureInfo.InvariantCulture, "Exception in map web service with message: {0}",
                    error.Message), error);

            var fault = new MapServiceFault2(error.ErrorDescription, error.ErrorReason);
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<MapServiceFault2>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }


        protected FaultException<MapServiceFault> HandleUnknownException(Exception error)
        {
            var st = new StackTrace(error, true);
            // Frame 0 of the exception's own trace is the method that threw, so frame 1 is the
            // method that called it; it is named in the error log only when the trace has more
            // than one frame.
            if (st.GetFrames().Length > 1)
            {
                var callingMethod = st.GetFrame(1).GetMethod().Name;
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Unhandled exception in map web service [{0}] with message: {1}", callingMethod, error.Message),
                    error);
            }
            else
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Unhandled exception in map web service with message: {0}", error.Message), error);
            }

            // Only the message is sent back to the caller; the exception type, the inner
            // exceptions and the stack trace are in the log.
            var fault = new MapServiceFault(
                string.Format(CultureInfo.InvariantCulture, "Unhandled exception: {0}", error.Message),
                MapFaultType.Unknown);
            // The description embeds the message, so an exception with message "Timeout" yields
            // "Unhandled exception: Timeout" as both the fault description and the SOAP reason
            // text.
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);

            return new FaultException<MapServiceFault>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }

        /// <summary>
        /// Logs exactly as HandleUnknownException does; only the fault shape differs, with the
        /// reason given as the common Unknown constant instead of MapFaultType.Unknown.
        /// </summary>
        protected FaultException<MapServiceFault2> HandleUnknownException2(Exception error)
        {
            var st = new StackTrace(error, true);
            if (st.GetFrames().Length > 1)
            {
                var callingMethod = st.GetFrame(1).GetMethod().Name;
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Unhandled exception in map web service [{0}] with message: {1}", callingMethod, error.Message),
                    error);
            }
            else
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Unhandled exception in map web service with message: {0}", error.Message), error);
            }

            // As in the older handler, only the message goes into the fault sent to the caller.
            var fault = new MapServiceFault2(
                string.Format(CultureInfo.InvariantCulture, "Unhandled exception: {0}", error.Message),
                CommonCommandFaultExceptionErrorReason.Unknown);
            var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            return new FaultException<MapServiceFault2>(
                fault,
                new FaultReason(faultReason),
                new FaultCode("Sender"));
        }
    }
}
