using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Event.Server.DB;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// The base class to manage UserValidation for Alarm Database.
    /// It supports inherit from and implements different way to manager user validation.
    /// </summary>
    public abstract class AlarmSecurityManagerBase
    {
        public abstract void Close();

        /// <summary>
        /// Get users that are assigned the right for the specified object. 
        /// </summary>
        /// <param name="objectId">object in the camera system</param>
        /// <returns>a list of UserId objects that can access this object.</returns>
        public abstract ReadOnlyCollection<UserId> GetUsersPermittedByObject(string objectId);

        /// <summary>
        /// Get users that are assigned the right for any of the specified objects. 
        /// </summary>
        /// <param name="objectIdList">objects in the camera system</param>
        /// <returns>a list of UserId objects that can access at least one of the objects.</returns>
        public abstract ReadOnlyCollection<UserId> GetUsersPermittedByObjectList(string[] objectIdList);

        /// <summary>
        /// Get users that are assigned the right for any object of the specified kind. 
        /// </summary>
        /// <param name="type">kind in the camera system</param>
        /// <returns>a list of UserId objects that can access at least one object with the specified kind.</returns>
        public abstract ReadOnlyCollection<UserId> GetUsersPermittedByKind(Guid type);

        /// <summary>
        /// Get users that are assigned the right for any object of the specified kind on specified servers. 
        /// </summary>
        /// <param name="type">kind in the camera system</param>
        /// <param name="serverIds">all servers getting Alarms from</param>
        /// <returns>a list of UserId objects that can access at least one object with the specified kind on the specified servers.</returns>
        public abstract ReadOnlyCollection<UserId> GetUsersPermittedByKind(Guid type, string[] serverIds);

        /// <summary>
        /// Get all users in the camera system.
        /// </summary>
        /// <returns>a list of UserId objects for all users in the camera system.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public abstract ReadOnlyCollection<UserId> GetAllUsers();
    }

    /// <summary>
    /// Answers every permission query from AlarmDbManager. For access control kinds, permission is
    /// granted to all users instead of being checked per object.
    /// </summary>
    class AlarmSecurityManagerDB : AlarmSecurityManagerBase
    {
        private readonly AlarmDbManager _alarmDbManager;

        /// <summary>
        /// A null manager fails here, so no later query has to check it.
        /// </summary>
        public AlarmSecurityManagerDB(AlarmDbManager alarmDbManager)
        {
            if (alarmDbManager == null)
            {
                throw new ArgumentNullException("alarmDbManager");
            }
            _alarmDbManager = alarmDbManager;
        }

        /// <summary>
        /// The database manager is passed in, not created here, so this class does not close it.
        /// </summary>
        public override void Close()
        {
            // Nothing to close
        }

        /// <summary>
        /// If the id does not parse to an FQID, or its kind is not access control, the normal
        /// per-object lookup runs on a one-element list.
        /// </summary>
        public override ReadOnlyCollection<UserId> GetUsersPermittedByObject(string objectId)
        {
            FQID fqid = TypeConverter.GetFQID(objectId);
            if (fqid != null && EventServerTypes.IsAccessControlType(fqid.Kind))
            {
                // Use same implementation for Access Control Alarm as for Management Alarms - this make the access pattern more similar - avoid special route branches
                return _alarmDbManager.GetAllUsers().ToList().AsReadOnly();
            }
            return _alarmDbManager.GetUsersPermittedByObjectList(new string[] { objectId }).AsReadOnly();
        }

        /// <summary>
        /// Throws on a null list. An empty list skips the loop and goes straight to the per-object
        /// lookup.
        /// </summary>
        public override ReadOnlyCollection<UserId> GetUsersPermittedByObjectList(string[] objectIdList)
        {
            if (objectIdList == null)
            {
                throw new ArgumentNullException("objectIdList");
            }
            // One access control object anywhere in the list is enough for all users to be
            // returned for the whole list; the other ids are not checked.
            foreach (string objectId in objectIdList)
            {
                FQID fqid = TypeConverter.GetFQID(objectId);
                if (fqid != null && EventServerTypes.IsAccessControlType(fqid.Kind))
                {
                    // Use same implementation for Access Control Alarm as for Management Alarms - this make the access pattern more similar - avoid special route branches
                    return _alarmDbManager.GetAllUsers();
                }
            }
            return _alarmDbManager.GetUsersPermittedByObjectList(objectIdList).AsReadOnly();
        }

        /// <summary>
        /// Access control kinds skip the per-kind lookup and return all users.
        /// </summary>
        public override ReadOnlyCollection<UserId> GetUsersPermittedByKind(Guid type)
        {
            if (EventServerTypes.IsAccessControlType(type))
            {
                // Use same implementation for Access Control Alarm as for Management Alarms - this make the access pattern more similar - avoid special route branches
                return _alarmDbManager.GetAllUsers();
            }
            return _alarmDbManager.GetUsersPermittedByType(type).AsReadOnly();
        }

        public override ReadOnlyCollection<UserId> GetUsersPermittedByKind(Guid type, string[] serverIds)
        {
            // For access control kinds the result is limited to the given servers, but it is not
            // narrowed by kind.
            if (EventServerTypes.IsAccessControlType(type))
            {
                // Use same implementation for Access Control Alarm as for Management Alarms - this make the access pattern more similar - avoid special route branches
                return _alarmDbManager.GetAllUsersOnServer(serverIds);
            }
            return _alarmDbManager.GetUsersPermittedByType(type, serverIds).AsReadOnly();
        }

        /// <summary>
        /// Get all users on the server.
        /// </summary>
        /// <returns>a list of UserId objects for all users on the server.</returns>
        public override ReadOnlyCollection<UserId> GetAllUsers()
        {
            return _alarmDbManager.GetAllUsers();
        }

    }
}
