/*
 * Wraps a generated WCF client for the management server service and exposes its operations as
 * thin methods: generic objects, server groups, custom properties, user-defined events, sites,
 * storage tasks, basic users and licensing. Initialize must run before any operation. It closes or
 * aborts any previous ServiceClient, builds a new one from the base class's binding and endpoint
 * address, applies endpoint and credential settings, and then sets IsInitialized. Every operation
 * puts its service call in a lambda and passes it to CallWithRetry, or to Call for the three
 * licensing methods; OutOfMemoryException is rethrown unchanged, and any other exception is
 * replaced by whatever HandleException returns. GetCustomProperties is the one departure from that
 * pattern: it swallows failures and returns an empty array.
 */
using System;
using System.ServiceModel;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// Sealed proxy bound to ManagementServerServiceClient through the generic base. ServiceClient,
    /// IsInitialized, Call, CallWithRetry, HandleException, GetBinding, GetEndpointAddress and the
    /// Configure helpers are not declared here, so they come from the base class.
    /// </summary>
    internal sealed class ManagementServerClient : ProxyClientServiceBase<ManagementServerServiceClient>
	{
		/// <summary>
		/// Overrides the base member with a fixed service file name; every read returns the same
		/// string.
		/// </summary>
		public override string ServiceName
		{
			get { return "ManagementServerService.svc"; }
		}

        /// <summary>
        /// A new Uri instance is built on every read, so two reads give equal but distinct objects;
        /// the urn text itself never changes.
        /// </summary>
        public override Uri ServiceAddress
        {
            get { return new Uri("urn:videoos:management:server:managementserverservice"); }
        }

        /// <summary>
        /// Exposes the client's channel factory, not the client, as the communication object.
        /// Before the first Initialize, ServiceClient is null and this returns null, so callers
        /// must check the result before using it.
        /// </summary>
        public override ICommunicationObject CommunicationObject 
		{ 
			get	{	return ServiceClient != null ? ServiceClient.ChannelFactory : null; }	
		}

		/// <summary>
		/// Only hands the settings to the base constructor; no ServiceClient exists until
		/// Initialize runs, so Initialize has to be called before any operation below.
		/// </summary>
		internal ManagementServerClient(ConnectionSettings connectionSettings)
            : base(connectionSettings)
		{ }

		/// <summary>
		/// Can be called again to rebuild the connection; each call replaces ServiceClient with a
		/// new instance instead of reopening the old one.
		/// </summary>
		public override void Initialize()
		{
			// On the first call there is no previous client, so the teardown block is skipped.
			if(ServiceClient != null)
			{
                try
                {
                    // Close is the graceful shutdown path; it can throw, for example when the old
                    // channel is already faulted.
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown before the catch-all below, so it is not hidden by
                    // the Abort fallback.
                    throw;
                }
                catch
                {
                    // Any other failure from Close falls back to Abort, which tears the channel
                    // down without a graceful handshake, so a broken old client never stops the
                    // new one from being created.
                    ServiceClient.Abort();
                }
			}

			// GetBinding and GetEndpointAddress are evaluated again on every Initialize, so each
			// rebuilt client gets a fresh binding and address object.
			ServiceClient = new ManagementServerServiceClient(GetBinding(), GetEndpointAddress());

			// Endpoint and credential setup run before IsInitialized is set and before any
			// operation opens the channel. WCF rejects credential changes once a channel factory
			// is open, so these two steps must stay ahead of the first service call.
			ConfigureEndpoint(ServiceClient.Endpoint);
			ConfigureCredentials(ServiceClient.ClientCredentials);
			// Set last, so the flag turns true only after the new client is fully configured; if
			// construction or configuration throws, the flag keeps whatever value it had before.
			IsInitialized = true;
		}

        #region Public API

        /// <summary>
        /// Fetches one generic object of the type named by objectName, limited to the listed
        /// property names. Most methods below share this pattern: the service call sits in a
        /// lambda, so CallWithRetry rather than this method decides when it is invoked.
        /// </summary>
        internal GenericObjectInfo QueryObject(string objectName, GenericObjectKey key, string[] properties)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryObject(objectName, key, properties));
            }
            catch (OutOfMemoryException)
            {
                // This catch must come before the general catch, which would otherwise also
                // receive out-of-memory and pass it to HandleException.
                throw;
            }
            catch (Exception ex)
            {
                // HandleException returns the exception instead of throwing it, so this throw is
                // what actually leaves the method; it also lets the compiler accept that every
                // path returns or throws.
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Takes the same arguments as QueryObject but returns an array of GenericObjectInfo
        /// instead of a single object.
        /// </summary>
        internal GenericObjectInfo[] QueryObjectCollection(string objectName, GenericObjectKey key, string[] properties)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryObjectCollection(objectName, key, properties));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Creates an object of type objectName from the property list and returns the object info
        /// the service sends back, not an echo of the input.
        /// </summary>
        internal GenericObjectInfo CreateObject(string objectName, ObjectPropertyInfo[] properties)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.CreateObject(objectName, properties));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Unlike the other generic-object methods, the key and properties are packed into a
        /// GenericObjectInfo request before the call, because the service operation takes one
        /// object instead of separate arguments.
        /// </summary>
        internal GenericObjectInfo UpdateObject(string objectName, GenericObjectKey key, ObjectPropertyInfo[] properties)
        {
            var genericObject = new GenericObjectInfo();
            genericObject.Key = key;
            // KeyType is always set to this fixed string, whatever kind of key the caller passes
            // in.
            genericObject.KeyType = "NamedObjectKey";
            genericObject.Properties = properties;

            try
            {
                // The lambda captures the variable genericObject, not a copy of it. The result is
                // only assigned after CallWithRetry returns, so every invocation of the lambda
                // sends the request object built above.
                genericObject = CallWithRetry(() => ServiceClient.UpdateObject(objectName, genericObject));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            // On success this holds the service's response, which replaces the request object
            // built at the top of the method.
            return genericObject;
        }


        /// <summary>
        /// Returns nothing, so any failure reported by the service reaches the caller only as the
        /// exception produced by HandleException.
        /// </summary>
        internal void DeleteObject(string objectName, GenericObjectKey objectKey)
        {
            try
            {
                CallWithRetry(() => ServiceClient.DeleteObject(objectName, objectKey));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Retrieves information about a ServerGroup.
        /// </summary>
        /// <param name="parentGroupId">ParentId of the ServerGroup to retrieve the information about.</param>
        /// <param name="serverGroupId">Id of the ServerGroup to retrieve the information about.</param>
        /// <returns>Information about the group.</returns>
        internal ServerGroupInfo QueryServerGroupById(string parentGroupId, string serverGroupId)
        {
            try
            {
                // Both ids are passed on unchanged; no local check is made for null or empty
                // values.
                return CallWithRetry(() => ServiceClient.QueryServerGroupById(parentGroupId, serverGroupId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Retrieves information about a ServerGroup.
        /// </summary>
        /// <param name="parentGroupId">ParentId of the ServerGroup to retrieve the information about.</param>
        /// <param name="name">Name of the ServerGroup to retrieve the information about.</param>
        /// <returns>Information about the group.</returns>
        internal ServerGroupInfo QueryServerGroupByName(string parentGroupId, string name)
        {
            try
            {
                // Looks the group up by name within the parent group instead of by id; otherwise
                // the call is the same as QueryServerGroupById.
                return CallWithRetry(() => ServiceClient.QueryServerGroupByName(parentGroupId, name));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Queries the Server Groups for all sub server groups of the specified parent group.
        /// </summary>
        /// <param name="groupStructureType">Structure type of the groups.</param>
        /// <param name="parentGroupId">Group Id to return sub groups for.</param>
        /// <returns>Array of Sub Groups.</returns>
        internal ServerGroupInfo[] QueryServerGroups(string groupStructureType, string parentGroupId)
        {
            try
            {
                // The service takes the structure type before the parent id, in the same order as
                // this method's parameters.
                return CallWithRetry(() => ServiceClient.QueryServerGroups(groupStructureType, parentGroupId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Creates a ServerGroup.
        /// </summary>
        /// <param name="serverGroupInfo">Information about the group.</param>
        /// <param name="structureType">Structure type of the group.</param>
        /// <returns>Information about the created group.</returns>
        internal ServerGroupInfo CreateServerGroup(ServerGroupInfo serverGroupInfo, string structureType)
        {
            // Every failure path throws, so this null initial value is never returned because of
            // an error; a null result can only come from the service.
            ServerGroupInfo updatedServerGroupInfo = null;

            try
            {
                // Only Name, Description, ParentId and ServerGroupOptions are read from
                // serverGroupInfo, and its Id is ignored, so the caller should use the returned
                // info afterwards. A null serverGroupInfo throws inside the lambda, and if that
                // exception leaves CallWithRetry it goes through HandleException like a service
                // error.
                updatedServerGroupInfo = CallWithRetry(() => ServiceClient.CreateServerGroup(serverGroupInfo.Name,
                                                                               serverGroupInfo.Description,
                                                                               structureType,
                                                                               serverGroupInfo.ParentId,
                                                                               serverGroupInfo.ServerGroupOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return updatedServerGroupInfo;
        }

        /// <summary>
        /// Updates the information about a ServerGroup.
        /// </summary>
        /// <param name="serverGroupInfo">Information about the group.</param>
        /// <returns>Updated information about the group.</returns>
        internal ServerGroupInfo UpdateServerGroup(ServerGroupInfo serverGroupInfo)
        {
            ServerGroupInfo updatedServerGroupInfo = null;

            try
            {
                // The group is identified by Id. Apart from the id, only name, description and
                // options are sent; ParentId is not part of this call.
                updatedServerGroupInfo = CallWithRetry(() => ServiceClient.UpdateServerGroup(serverGroupInfo.Id,
                                                                               serverGroupInfo.Name,
                                                                               serverGroupInfo.Description,
                                                                               serverGroupInfo.ServerGroupOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return updatedServerGroupInfo;
        }

        /// <summary>
        /// Deletes the specified Server Group
        /// </summary>
        /// <param name="serverGroupId">Id of the server group</param>
        internal void DeleteServerGroup(string serverGroupId)
        {
            try
            {
                // Deletes by group id only; no parent or structure type is needed.
                CallWithRetry(() => ServiceClient.DeleteServerGroup(serverGroupId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal CustomPropertyInfo[] GetCustomProperties(string objectId)
        {
            // Starts as an empty array, so a failed call returns an empty array rather than null.
            CustomPropertyInfo[] properties = new CustomPropertyInfo[0];
            try
            {
                // If the service itself returns null, that null is returned, because this
                // assignment replaces the empty default.
                properties = CallWithRetry(() => ServiceClient.GetCustomProperties(objectId));
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is the only exception that can leave this method; the catch-all
                // below discards every other exception.
                throw;
            }
            catch
            {
            }

            // Callers cannot tell a failed call from an object with no custom properties, since
            // both give an empty array.
            return properties;
        }

        internal CustomPropertyInfo GetCustomProperty(string objectId, string name)
        {
            try
            {
                // Reads a single property by name; unlike GetCustomProperties, a failure here does
                // throw through HandleException.
                return CallWithRetry(() => ServiceClient.GetCustomProperty(objectId, name));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void UpdateCustomProperty(string objectId, CustomPropertyInfo[] customPropertyArray)
        {
            try
            {
                // Despite the singular method name, the whole array goes to the plural
                // UpdateCustomProperties operation in one call.
                CallWithRetry(() => ServiceClient.UpdateCustomProperties(objectId, customPropertyArray));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void DeleteCustomProperty(string objectId, string name)
        {
            try
            {
                // Deletes by object id and property name together.
                CallWithRetry(() => ServiceClient.DeleteCustomProperty(objectId, name));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal UserDefinedEventInfo[] QueryUserDefinedEvents(string parentId)
        {
            try
            {
                // Returns every user-defined event under parentId as an array.
                return CallWithRetry(() => ServiceClient.QueryUserDefinedEvents(parentId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal UserDefinedEventInfo QueryUserDefinedEvent(string parentId, string name)
        {
            UserDefinedEventInfo userDefinedEventInf = null;

            try
            {
                // Looks up one event by parent id and name; the result is held in a local and
                // returned after the try block.
                userDefinedEventInf = CallWithRetry(() => ServiceClient.QueryUserDefinedEvent(parentId, name));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return userDefinedEventInf;
        }

        internal UserDefinedEventInfo CreateUserDefinedEvent(string parentId,
                                                         UserDefinedEventInfo userDefinedEventInfo)
        {
            UserDefinedEventInfo newUserDefinedEvent = null;

            try
            {
                // Only Name and Subtype are read from userDefinedEventInfo. Its Id is ignored, and
                // the parent comes from the separate parentId argument. The returned object is the
                // service's result, not the input.
                newUserDefinedEvent = CallWithRetry(() => ServiceClient.CreateUserDefinedEvent(parentId,
                                                                               userDefinedEventInfo.Name ,
                                                                               userDefinedEventInfo.Subtype));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return newUserDefinedEvent;
        }

        internal UserDefinedEventInfo UpdateUserDefinedEvent(UserDefinedEventInfo userDefinedEventInfo)
        {
            UserDefinedEventInfo updatedUserDefinedEvent = null;

            try
            {
                // Only Id and Name are sent, so Subtype cannot be changed through this method.
                updatedUserDefinedEvent = CallWithRetry(() => ServiceClient.UpdateUserDefinedEvent(userDefinedEventInfo.Id,
                                                                         userDefinedEventInfo.Name));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return updatedUserDefinedEvent;
        }

        internal void DeleteUserDefinedEvent(string userDefinedEventId)
        {
            try
            {
                // Deletes by event id only.
                CallWithRetry(() => ServiceClient.DeleteUserDefinedEvent(userDefinedEventId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void TriggerUserDefinedEvent(string userDefinedEventId)
        {
            try
            {
                // Triggers by event id and returns nothing; the caller learns of success only
                // because no exception is thrown.
                CallWithRetry(() => ServiceClient.TriggerUserDefinedEvent(userDefinedEventId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal SiteInfo[] QueryAllSlaveSites()
        {
            try
            {
                // Takes no site id, unlike QuerySlaveSites below, which is scoped to the given
                // siteId.
                return CallWithRetry(() => ServiceClient.QueryAllSlaveSites());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal SiteInfo[] QuerySlaveSites(string siteId)
        {
            try
            {
                // Returns the slave sites for the given site id as an array.
                return CallWithRetry(() => ServiceClient.QuerySlaveSites(siteId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal SiteInfo QuerySlaveSite(string siteId)
        {
            try
            {
                // Returns a single slave site by id instead of an array.
                return CallWithRetry(() => ServiceClient.QuerySlaveSite(siteId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal SiteInfo QueryHomeSite()
        {
            try
            {
                // Takes no arguments; the service decides which site counts as home.
                return CallWithRetry(() => ServiceClient.QueryHomeSite());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal SiteInfo QueryMasterSite()
        {
            try
            {
                // Takes no arguments, like QueryHomeSite, and returns a single SiteInfo.
                return CallWithRetry(() => ServiceClient.QueryMasterSite());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal SiteInfo CreateSlaveSite(string slaveSiteId, ServerAddress[] addresses)
        {
            SiteInfo siteInfo = null;

            try
            {
                // The slave site id and its address array are forwarded unchanged; the SiteInfo
                // returned is the service's result.
                siteInfo = CallWithRetry(() => ServiceClient.CreateSlaveSite(slaveSiteId, addresses));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return siteInfo;
        }

        internal SiteInfo CreateMasterSite(string masterSiteId, ServerAddress[] addresses)
        {
            SiteInfo siteInfo = null;

            try
            {
                // Counterpart of CreateSlaveSite for the master side, with the same argument
                // shape.
                siteInfo = CallWithRetry(() => ServiceClient.CreateMasterSite(masterSiteId, addresses));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return siteInfo;
        }

        internal SiteInfo UpdateHomeSite(SiteInfo siteInfo)
        {
            SiteInfo updatedSiteInfo = null;

            try
            {
                // Calls the service's UpdateSite with Name, Description and Addresses only. No
                // site id is sent, so the target site is not taken from siteInfo.Id.
                updatedSiteInfo = CallWithRetry(() => ServiceClient.UpdateSite(siteInfo.Name, siteInfo.Description,
                                                                    siteInfo.Addresses));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return updatedSiteInfo;
        }

        internal void DeleteSite(string siteId)
        {
            try
            {
                // Deletes by site id only.
                CallWithRetry(() => ServiceClient.DeleteSite(siteId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void MarkInconsistent(string siteId)
        {
            try
            {
                // Takes only a site id and returns nothing.
                CallWithRetry(() => ServiceClient.MarkInconsistent(siteId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal SiteInfo AuthorizeMaster()
        {
            SiteInfo masterSiteInfo = null;

            try
            {
                // Takes no arguments and returns the SiteInfo given by the service; every failure
                // throws instead of returning the null default.
                masterSiteInfo = CallWithRetry(() => ServiceClient.AuthorizeMaster());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return masterSiteInfo;
        }

        internal void SynchronizeSite(Guid siteId)
        {
            try
            {
                // The Guid is converted to its default hyphenated 36-character form and
                // upper-cased before sending, so 1f2e3d4c-0000-0000-0000-00000000abcd is sent as
                // 1F2E3D4C-0000-0000-0000-00000000ABCD. The service operation is spelled
                // SyncronizeSite.
                CallWithRetry(() => ServiceClient.SyncronizeSite(siteId.ToString().ToUpper()));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void TriggerFullSiteSynchronization()
        {
            try
            {
                // Takes no site id, unlike SynchronizeSite, and returns nothing.
                CallWithRetry(() => ServiceClient.TriggerFullSiteSynchronization());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo[] QueryTasks()
        {
            try
            {
                // Returns all tasks. QueryTasksByRecordingServer narrows the list to one recording
                // server id, and QueryTask fetches one task by its id.
                return CallWithRetry(() => ServiceClient.QueryTasks());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo[] QueryTasksByRecordingServer(string recordingServerId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryTasksByRecordingServer(recordingServerId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo QueryTask(string taskId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryTask(taskId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo TruncateDeviceStorage(string deviceId)
        {
            try
            {
                // Returns a TaskInfo, the same type QueryTask returns, rather than any data about
                // the truncated storage.
                return CallWithRetry(() => ServiceClient.TruncateDeviceStorage(deviceId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo ChangeDeviceRecordingStorage(string deviceId, string targetRecordingStorageId, bool moveData)
        {
            try
            {
                // moveData is passed through unchanged; this method gives it no meaning of its
                // own.
                return CallWithRetry(() => ServiceClient.ChangeDeviceRecordingStorage(deviceId, targetRecordingStorageId, moveData));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }        

        internal TaskInfo MoveRecordingStorage(string recordingStorageId, string newPath)
        {
            try
            {
                // newPath is forwarded as given, with no local path check.
                return CallWithRetry(() => ServiceClient.MoveRecordingStorage(recordingStorageId, newPath));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo DeleteRecordingStorage(string recordingStorageId, bool deleteIfOffline)
        {
            try
            {
                // deleteIfOffline is forwarded as given, and the result is a single TaskInfo.
                return CallWithRetry(() => ServiceClient.DeleteRecordingStorage(recordingStorageId, deleteIfOffline));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo MoveArchiveStorage(string archiveStorageId, string newPath)
        {
            try
            {
                // Archive counterpart of MoveRecordingStorage, with the same argument shape.
                return CallWithRetry(() => ServiceClient.MoveArchiveStorage(archiveStorageId, newPath));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo DeleteArchiveStorage(string archiveStorageId, bool deleteIfOffline)
        {
            try
            {
                // Archive counterpart of DeleteRecordingStorage, with the same argument shape.
                return CallWithRetry(() => ServiceClient.DeleteArchiveStorage(archiveStorageId, deleteIfOffline));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo[] EnableRecordingStorageEncryption(string recordingStorageId, EncryptionMethod encryptionMethod, string password)
        {
            try
            {
                // Returns an array of TaskInfo, unlike the two Change methods below, which return
                // a single TaskInfo. The password goes to the service as a plain string argument.
                return CallWithRetry(() => ServiceClient.EnableRecordingStorageEncryption(recordingStorageId, encryptionMethod, password));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo[] DisableRecordingStorageEncryption(string recordingStorageId, string password)
        {
            try
            {
                // Also returns an array; takes the current password but no encryption method.
                return CallWithRetry(() => ServiceClient.DisableRecordingStorageEncryption(recordingStorageId, password));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo ChangeRecordingStorageEncryptionMethod(string recordingStorageId, EncryptionMethod encryptionMethod, string password)
        {
            try
            {
                // Takes the new method and a password and returns a single TaskInfo.
                return CallWithRetry(() => ServiceClient.ChangeRecordingStorageEncryptionMethod(recordingStorageId, encryptionMethod, password));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo ChangeRecordingStorageEncryptionPassword(string recordingStorageId, string oldPassword, string newPassword)
        {
            try
            {
                // Old and new passwords are forwarded in that order; swapping them at a call site
                // would not be detected here.
                return CallWithRetry(() => ServiceClient.ChangeRecordingStorageEncryptionPassword(recordingStorageId, oldPassword, newPassword));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal TaskInfo RequestEdgeStorageRetrieval(string deviceId, DateTime startTime, DateTime endTime, string metadata)
        {
            try
            {
                // The DateTime values are passed as they are; nothing here converts their Kind or
                // checks that startTime comes before endTime.
                return CallWithRetry(() => ServiceClient.RequestEdgeStorageRetrieval(deviceId, startTime, endTime, metadata));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void StopEdgeStorageRetrieval(string taskId)
        {
            try
            {
                // Takes a task id rather than a device id, so a caller stopping a retrieval needs
                // the task identity, for example from the TaskInfo returned by
                // RequestEdgeStorageRetrieval.
                CallWithRetry(() => ServiceClient.StopEdgeStorageRetrieval(taskId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal BasicUserInfo[] QueryBasicUsers()
        {
            try
            {
                // Returns all basic users as an array.
                return CallWithRetry(() => ServiceClient.QueryBasicUsers());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal BasicUserInfo QueryBasicUserById(string id)
        {
            try
            {
                // Looks up one user by id.
                return CallWithRetry(() => ServiceClient.QueryBasicUserById(id));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal BasicUserInfo QueryBasicUserBySid(string sid)
        {
            try
            {
                // Looks up by sid, a lookup key separate from the id used by QueryBasicUserById.
                return CallWithRetry(() => ServiceClient.QueryBasicUserBySid(sid));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal BasicUserInfo[] QueryBasicUsersByIds(string[] ids)
        {
            try
            {
                // Batch form of QueryBasicUserById that takes an array of ids in one call.
                return CallWithRetry(() => ServiceClient.QueryBasicUsersByIds(ids));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal BasicUserInfo CreateBasicUser(string id, string userName, string password, string description, bool canChangePassword)
        {
            try
            {
                // The caller supplies the id as well as the user name. Of the user methods, only
                // this one and ChangePasswordBasicUser carry a password.
                return CallWithRetry(() => ServiceClient.CreateBasicUser(id, userName, password, description, canChangePassword));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal BasicUserInfo UpdateBasicUser(string id, string userName, string description, bool canChangePassword)
        {
            try
            {
                // Has no password parameter; passwords change only through
                // ChangePasswordBasicUser.
                return CallWithRetry(() => ServiceClient.UpdateBasicUser(id, userName, description, canChangePassword));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void DeleteBasicUser(string id)
        {
            try
            {
                // Deletes by user id only.
                CallWithRetry(() => ServiceClient.DeleteBasicUser(id));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void ChangePasswordBasicUser(string id, string newPassword)
        {
            try
            {
                // Only the new password is sent; no old password is required by this call.
                CallWithRetry(() => ServiceClient.ChangePasswordBasicUser(id, newPassword));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        public bool IsFeatureLicensed(string featureName)
        {
            try
            {
                // Public, unlike the other operations, and goes through Call rather than
                // CallWithRetry; failures are still mapped through HandleException.
                return Call(() => ServiceClient.IsFeatureLicensed(featureName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            try
            {
                // Same Call-based path as IsFeatureLicensed; returns the parameter value string
                // from the service as given.
                return Call(() => ServiceClient.GetFeatureParameterValue(featureName, parameterName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void UpdateLicense(byte[] license)
        {
            try
            {
                // The raw license bytes are forwarded as-is through Call, and nothing is returned
                // to the caller.
                Call(() => ServiceClient.UpdateLicense(license));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion
	}
}
