using System.Globalization;
using System.ServiceModel;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Management.Common;
using Log = VideoOS.Event.Server.Utils.Loggers.Log;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Implements the web service interface for authenticated access to the alarm security configuration
    /// </summary>
    /// <remarks>Implementation based on token</remarks>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false)]
    public class AlarmSecurityToken : AlarmSecurityBase, IAlarmSecurityToken
    {
        /// <summary>
        /// The service is a single instance under concurrent calls, so these fields are shared and
        /// must not change per request.
        /// </summary>
        private AlarmSecurityManagerBase _alarmSecurityManager;
        private TokenValidation _tokenValidation;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSecurityToken"/> class.
        /// </summary>
        /// <param name="alarmSecurityManager">The alarm security manager.</param>
        /// <param name="tokenValidation">The token validation.</param>
        public AlarmSecurityToken(AlarmSecurityManagerBase alarmSecurityManager, TokenValidation tokenValidation)
        {
            _alarmSecurityManager = alarmSecurityManager;
		    _tokenValidation = tokenValidation;
        }

        /// <summary>
        /// Return all Identities with permission to Alarms related to an object
        /// The object can be Source (Camera), Equipment (Video Encoder etc.), EventType or EventCategory.
        /// </summary>
        /// <param name="token">The authentication token.</param>
        /// <param name="objectId">Id of the object to return permissions to.</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByObject(string token, string objectId)
        {
            try
            {
                // The token is the only proof of identity here. A null user id means the token was
                // not accepted.
                var userId = _tokenValidation.Validate(token);
                if (userId != null) 
                {
				    // The address is set on the user id returned by validation, after the token
				    // check has already been decided.
				    userId.Location = GetIPAddress();
                    return ToIdentites(_alarmSecurityManager.GetUsersPermittedByObject(objectId));
                }

                // Any caller whose token does not validate gets the InvalidAuthentication fault,
                // whatever the object id.
                throw new AlarmSecurityServiceFaultException(@"Invalid authentication", AlarmSecurityFaultType.InvalidAuthentication);
            }
            catch (AlarmSecurityServiceFaultException e)
            {
                // This catch must precede the System.Exception catch so that the authentication
                // reason is not replaced by Unknown.
                var fault = new AlarmSecurityServiceFault(e.ErrorDescription, e.ErrorReason);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                // The fault code "Sender" is used for every failure path in this service,
                // including unexpected server exceptions.
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
            catch (System.Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmSecurityServiceFault("Unhandled exception", AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Return all Identities with permission to Alarms related to all objects in a list
        /// The object can be Source (Camera), Equipment (Video Encoder etc.), EventType or EventCategory.
        /// </summary>
        /// <param name="token">The authentication token.</param>
        /// <param name="objectIdList">List of ids of the objects to return permissions to.</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByObjectList(string token, string[] objectIdList)
        {
            try
            {
                // The token is validated first on each call. Nothing is cached between calls.
                var userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
				    userId.Location = GetIPAddress();
                    // The object id list is handed to the manager as given.
                    return ToIdentites(_alarmSecurityManager.GetUsersPermittedByObjectList(objectIdList));
                }

                throw new AlarmSecurityServiceFaultException(@"Invalid authentication", AlarmSecurityFaultType.InvalidAuthentication);
            }
            catch (AlarmSecurityServiceFaultException e)
            {
                var fault = new AlarmSecurityServiceFault(e.ErrorDescription, e.ErrorReason);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
            catch (System.Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmSecurityServiceFault("Unhandled exception", AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Return all Identities with permission to a type of Alarm
        /// </summary>
        /// <param name="token">The authentication token.</param>
        /// <param name="type">Type of alarm.</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByKind(string token, System.Guid type)
        {
            try
            {
                // Unlike the credential-based service, this variant queries the manager by alarm
                // kind.
                var userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
				    userId.Location = GetIPAddress();
                    // The type GUID is passed straight through to the manager.
                    return ToIdentites(_alarmSecurityManager.GetUsersPermittedByKind(type));
                }

                throw new AlarmSecurityServiceFaultException(@"Invalid authentication", AlarmSecurityFaultType.InvalidAuthentication);
            }
            catch (AlarmSecurityServiceFaultException e)
            {
                var fault = new AlarmSecurityServiceFault(e.ErrorDescription, e.ErrorReason);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
            catch (System.Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmSecurityServiceFault("Unhandled exception", AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Return all Identities with permission to a type of Alarm, which can have source on one of the selected servers
        /// </summary>
        /// <param name="token">The authentication token.</param>
        /// <param name="type">Type of alarm.</param>
        /// <param name="serverIds">List of servers with cameras (different types of alarms can come from the cameras)</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByKindOnServer(string token, System.Guid type, string[] serverIds)
        {
            try
            {
                // Validation comes before any use of serverIds.
                var userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
				    userId.Location = GetIPAddress();
                    // This calls the manager overload that narrows the kind lookup to the given
                    // server ids.
                    return ToIdentites(_alarmSecurityManager.GetUsersPermittedByKind(type, serverIds));
                }

                throw new AlarmSecurityServiceFaultException(@"Invalid authentication", AlarmSecurityFaultType.InvalidAuthentication);
            }
            catch (AlarmSecurityServiceFaultException e)
            {
                var fault = new AlarmSecurityServiceFault(e.ErrorDescription, e.ErrorReason);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                // The conversion is the same as in the other methods, so clients see one fault
                // contract for every operation.
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
            catch (System.Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmSecurityServiceFault("Unhandled exception", AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Return all users defined on the system
        /// </summary>
        /// <param name="token">The authentication token.</param>
        /// <returns>List of users (identities)</returns>
        public Identity[] GetAllUsers(string token)
        {
            try
            {
                // Listing all users needs the same token check as the narrower queries.
                var userId = _tokenValidation.Validate(token);
                if (userId != null) 
                {
				    userId.Location = GetIPAddress();
                    // The manager result is mapped to Identity values for the wire.
                    return ToIdentites(_alarmSecurityManager.GetAllUsers());
                }

                throw new AlarmSecurityServiceFaultException(@"Invalid authentication", AlarmSecurityFaultType.InvalidAuthentication);
            }
            catch (AlarmSecurityServiceFaultException e)
            {
                var fault = new AlarmSecurityServiceFault(e.ErrorDescription, e.ErrorReason);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
            catch (System.Exception e)
            {
                // Unexpected exceptions are logged with the exception object before being wrapped
                // as an Unknown fault.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmSecurityServiceFault("Unhandled exception", AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }
    }
}
