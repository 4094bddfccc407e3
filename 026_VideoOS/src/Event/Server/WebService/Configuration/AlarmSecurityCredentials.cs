using System.Globalization;
using System.ServiceModel;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.WebService.Configuration
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Implements the web service interface for authenticated access to the alarm security configuration
    /// </summary>
    /// <remarks>Implementation based on the identity of the calling service user</remarks>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false)]
    public class AlarmSecurityCredentials : AlarmSecurityBase, IAlarmSecurityCredentials
    {
        /// <summary>
        /// The service is a single instance serving concurrent calls, so these fields are shared by
        /// every request and are only assigned in the constructor.
        /// </summary>
        private AlarmSecurityManagerBase _alarmSecurityManager;
        private CredentialValidation _credentialValidation;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSecurityCredentials"/> class.
        /// </summary>
        /// <param name="alarmSecurityManager">The alarm security manager.</param>
		/// <param name="credentialValidation">The credential validation</param>
        public AlarmSecurityCredentials(AlarmSecurityManagerBase alarmSecurityManager, CredentialValidation credentialValidation)
        {
            _alarmSecurityManager = alarmSecurityManager;
		    _credentialValidation = credentialValidation;
        }

        /// <summary>
        /// Return all Identities with permission to Alarms related to an object
        /// The object can be Source (Camera), Equipment (Video Encoder etc.), EventType or EventCategory.
        /// </summary>
        /// <param name="objectId">Id of the object to return permissions to.</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByObject(string objectId)
        {
            try
            {
                // The caller's address is attached before validation runs, so the validator sees
                // where the request came from.
                var userId = UserId.CurrentServiceIdentityUserId;
				userId.Location = GetIPAddress();
                // A null result means the caller was rejected. Any non-null result lets the
                // request through to the manager.
                if (_credentialValidation.Validate(userId) != null)
                {
                    return ToIdentites(_alarmSecurityManager.GetUsersPermittedByObject(objectId));
                }

                // This is thrown inside the try on purpose, so the first catch turns it into a
                // typed fault with the InvalidAuthentication reason.
                throw new AlarmSecurityServiceFaultException(@"Invalid authentication", AlarmSecurityFaultType.InvalidAuthentication);
            }
            catch (AlarmSecurityServiceFaultException e)
            {
                // This catch must stay ahead of the System.Exception catch. If it came second,
                // authentication failures would be logged and reported with the Unknown reason
                // instead.
                var fault = new AlarmSecurityServiceFault(e.ErrorDescription, e.ErrorReason);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                // A typed FaultException lets WCF clients catch AlarmSecurityServiceFault with its
                // reason intact. The reason text uses the invariant culture so it does not depend
                // on the server locale.
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
            catch (System.Exception e)
            {
                // Only unexpected exceptions are logged here. Authentication faults above reach
                // the caller without a log entry.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmSecurityServiceFault("Unhandled exception: " + e, AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Return all Identities with permission to Alarms related to all objects in a list
        /// The object can be Source (Camera), Equipment (Video Encoder etc.), EventType or EventCategory.
        /// </summary>
        /// <param name="objectIdList">List of ids of the objects to return permissions to.</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByObjectList(string[] objectIdList)
        {
            try
            {
                // The same check as in GetUsersPermittedByObject applies: attach the address, then
                // validate the current service identity.
                var userId = UserId.CurrentServiceIdentityUserId;
				userId.Location = GetIPAddress();
                if (_credentialValidation.Validate(userId) != null)
                {
                    // Each id in the list is passed to the manager unchanged. How duplicates or an
                    // empty list are treated is left to the manager.
                    return ToIdentites(_alarmSecurityManager.GetUsersPermittedByObjectList(objectIdList));
                }

                // This goes through the same conversion as the first catch, so the caller gets
                // InvalidAuthentication.
                throw new AlarmSecurityServiceFaultException(@"Invalid authentication", AlarmSecurityFaultType.InvalidAuthentication);
            }
            catch (AlarmSecurityServiceFaultException e)
            {
                // The description and reason are copied from the internal exception, so the caller
                // sees exactly what was thrown inside the try.
                var fault = new AlarmSecurityServiceFault(e.ErrorDescription, e.ErrorReason);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
            catch (System.Exception e)
            {
                // The full exception is passed to the logger, while the fault carries its own text
                // for the caller.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmSecurityServiceFault("Unhandled exception: " + e, AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Return all Identities with permission to a type of Alarm
        /// </summary>
        /// <param name="type">Type of alarm.</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByKind(System.Guid type)
        {
            var fault = new AlarmSecurityServiceFault("Not implemented", AlarmSecurityFaultType.Unknown);
            var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
        }

        /// <summary>
        /// Return all Identities with permission to a type of Alarm, which can have source on one of the selected servers
        /// </summary>
        /// <param name="type">Type of alarm.</param>
        /// <param name="serverIds">List of servers with cameras (different types of alarms can come from the cameras)</param>
        /// <returns>List of the user identities found</returns>
        public Identity[] GetUsersPermittedByKindOnServer(System.Guid type, string[] serverIds)
        {
            var fault = new AlarmSecurityServiceFault("Not implemented", AlarmSecurityFaultType.Unknown);
            var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
        }

        /// <summary>
        /// Return all users defined on the system
        /// </summary>
        /// <returns>List of users (identities)</returns>
        public Identity[] GetAllUsers()
        {
            try
            {
                // No token is involved here. The identity comes from the WCF security context of
                // the current call.
                var userId = UserId.CurrentServiceIdentityUserId;
				userId.Location = GetIPAddress();
                if (_credentialValidation.Validate(userId) != null)
                {
                    // The manager result is converted to Identity values only after validation has
                    // succeeded.
                    return ToIdentites(_alarmSecurityManager.GetAllUsers());
                }

                // Rejected callers always end here, never with an empty list.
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
                var fault = new AlarmSecurityServiceFault("Unhandled exception: " + e, AlarmSecurityFaultType.Unknown);
                var reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmSecurityServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
            }
        }
    }
}
