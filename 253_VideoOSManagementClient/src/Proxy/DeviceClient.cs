/*
 * Wraps a generated WCF device service client so the rest of the management client can query
 * hardware, devices and device groups, switch recording and storage settings, and read or change
 * bookmarks on the server. Initialize creates ServiceClient, and every operation below calls
 * through it. Each operation follows one pattern. The service call is wrapped in a lambda and
 * handed to the base class's CallWithRetry. An OutOfMemoryException is rethrown as is, and any
 * other exception goes to HandleException, whose returned exception is thrown in its place.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

using VideoOS.Management.Client;
using VideoOS.Management.Common;


namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// Connection settings, binding, endpoint and credential setup, CallWithRetry and
    /// HandleException all come from the base class; this class adds only the service name, the
    /// address and the device-specific calls.
    /// </summary>
    internal sealed class DeviceClient : ProxyClientServiceBase<DeviceServiceClient>
    {
        public override string ServiceName { get { return "DeviceService.svc"; } }
        /// <summary>
        /// A new Uri is built on every read, so compare addresses by value, not by reference.
        /// </summary>
        public override Uri ServiceAddress { get { return new System.Uri("urn:videoos:management:server:deviceservice"); } }

        public override ICommunicationObject CommunicationObject
        {
            // Exposes the channel factory rather than the client itself, and returns null until
            // Initialize has created a ServiceClient.
            get { return ServiceClient != null ? this.ServiceClient.ChannelFactory : null; }
        }

        /// <summary>
        /// Only hands the settings to the base class; no service client exists until Initialize is
        /// called.
        /// </summary>
        internal DeviceClient(ConnectionSettings connectionSettings)
            : base(connectionSettings)
        {
        }

        /// <summary>
        /// Can be called again to rebuild the client, for example after the old one has failed; any
        /// previous instance is shut down before it is replaced.
        /// </summary>
        public override void Initialize()
        {
            if (ServiceClient != null)
            {
                try
                {
                    // A graceful Close is tried first; if it throws, as WCF does for a faulted
                    // channel, Abort tears the client down so the replacement can still be
                    // created.
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // An out-of-memory failure skips Abort and leaves the method, so the old
                    // client stays in place and IsInitialized is not set.
                    throw;
                }
                catch
                {
                    ServiceClient.Abort();
                }
            }

            // Endpoint and credential configuration follow construction directly, before any call
            // opens the channel, because WCF does not accept credential changes once a client is
            // open.
            ServiceClient = new DeviceServiceClient(GetBinding(), GetEndpointAddress());
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            // Set only after creation and both configuration steps succeed, so a failure in any of
            // them leaves the flag as it was.
            IsInitialized = true;
        }

        internal HardwareInfo[] QueryHardware(string recordingServerId)
        {
            try
            {
                // The lambda reads the ServiceClient property each time it runs, so if the client
                // is replaced between attempts, the new instance is used.
                return CallWithRetry(() => ServiceClient.QueryHardware(recordingServerId));
            }
            catch (OutOfMemoryException)
            {
                // Rethrown ahead of the general catch so it never reaches HandleException.
                throw;
            }
            catch (Exception e)
            {
                // HandleException returns the exception to raise rather than throwing it; throwing
                // it here ends the method with the translated error.
                throw HandleException(e);
            }
        }

        internal HardwareInfo QueryHardwareById(string recordingServerId, string hardwareId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryHardwareById(recordingServerId, hardwareId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }
        internal HardwareInfo QueryHardwareByName(string recordingServerId, string hardwareId)
        {
            try
            {
                // The second argument is passed as the name to look up.
                return CallWithRetry(() => ServiceClient.QueryHardwareByName(recordingServerId, hardwareId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal DeviceInfo[] QueryDevices(string hardwareId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryDevices(hardwareId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal DeviceInfo[] QueryDevicesByType(string hardwareId, DeviceTypes deviceType)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryDevicesByType(hardwareId, deviceType));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Keyed by a device group id instead of a hardware id, with the same device type argument
        /// as QueryDevicesByType.
        /// </summary>
        internal DeviceInfo[] QueryDevicesByGroup(string deviceGroupId, DeviceTypes deviceType)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryDevicesByGroup(deviceGroupId, deviceType));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal DeviceInfo QueryDeviceById(string hardwareId, string deviceId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryDeviceById(hardwareId, deviceId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal DeviceInfo UpdateDevice(DeviceInfo deviceInfo)
        {
            try
            {
                // Only Id, Name, Description and DeviceOptions are sent; any other property of
                // deviceInfo is neither sent nor refreshed from the server.
                CallWithRetry(() => ServiceClient.UpdateDevice(deviceInfo.Id, deviceInfo.Name, deviceInfo.Description, deviceInfo.DeviceOptions));
                // Returns the caller's own object, not a server response, so it shows only what
                // was sent.
                return deviceInfo;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal DeviceGroupInfo[] QueryDeviceGroups(string parentGroupId, DeviceTypes deviceType)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryDeviceGroups(parentGroupId, deviceType));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void EnableRecording(string deviceId, bool enable)
        {
            try
            {
                // Nothing is returned; success shows only as the absence of an exception.
                CallWithRetry(() => ServiceClient.EnableRecording(deviceId, enable));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void EnablePrebuffer(string deviceId, bool enable)
        {
            try
            {
                CallWithRetry(() => ServiceClient.EnablePrebuffer(deviceId, enable));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void EnableEdgeStorage(string deviceId, bool enable)
        {
            try
            {
                CallWithRetry(() => ServiceClient.EnableEdgeStorage(deviceId, enable));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void EdgeStoragePlayback(string deviceId, bool playback)
        {
            try
            {
                CallWithRetry(() => ServiceClient.EdgeStoragePlayback(deviceId, playback));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal BookmarkReferenceInfo QueryBookmarkReference(string deviceId, bool realTime)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryBookmarkReference(deviceId, realTime));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal BookmarkInfo QueryBookmark(string bookmarkId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryBookmark(bookmarkId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal BookmarkInfo[] QueryBookmarksSearch(DateTime centerTime, DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId)
        {
            try
            {
                // Every argument is forwarded unchanged, including any null ones, so how the
                // filters combine is up to the service.
                return CallWithRetry(() => ServiceClient.QueryBookmarksSearch(centerTime, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, optFromBookmarkId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal BookmarkInfo[] QueryBookmarks()
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryBookmarks());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal BookmarkInfo CreateBookmark(BookmarkInfo bookmarkInfo)
        {
            try
            {
                // A new bookmark is tied to bookmarkInfo.DeviceId and its Id is not sent; the
                // caller should keep the BookmarkInfo the service returns rather than the one
                // passed in.
                return CallWithRetry(() => ServiceClient.CreateBookmark(bookmarkInfo.DeviceId, bookmarkInfo.Reference, bookmarkInfo.Header, bookmarkInfo.Description, bookmarkInfo.TimeBegin, bookmarkInfo.TimeTrigged, bookmarkInfo.TimeEnd));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal BookmarkInfo UpdateBookmark(BookmarkInfo bookmarkInfo)
        {
            try
            {
                // The bookmark is found by Id and gets the same content fields as CreateBookmark,
                // but DeviceId is not sent, so this call cannot change which device a bookmark
                // belongs to.
                return CallWithRetry(() => ServiceClient.UpdateBookmark(bookmarkInfo.Id, bookmarkInfo.Reference, bookmarkInfo.Header, bookmarkInfo.Description, bookmarkInfo.TimeBegin, bookmarkInfo.TimeTrigged, bookmarkInfo.TimeEnd));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void DeleteBookmark(string bookmarkId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.DeleteBookmark(bookmarkId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void DeleteBookmarksByDevice(string deviceId)
        {
            try
            {
                // The client method name differs from this wrapper's name: it is the service's
                // DeleteBookmarksByDeviceId operation, which takes only the device id and no time
                // limit.
                CallWithRetry(() => ServiceClient.DeleteBookmarksByDeviceId(deviceId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void DeleteBookmarksByDeviceBeforeTime(string deviceId, DateTime time)
        {
            try
            {
                // The DateTime is passed exactly as given; this method does not convert it to
                // another time zone.
                CallWithRetry(() => ServiceClient.DeleteBookmarksByDeviceIdBeforeTime(deviceId, time));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void DeleteServerTasksByDeviceBeforeTime(string deviceId, DateTime time)
        {
            try
            {
                // Uses the same device id and cutoff time arguments as the bookmark delete above,
                // but calls a different service operation, so the two must be called separately.
                CallWithRetry(() => ServiceClient.DeleteServerTasksByDeviceIdBeforeTime(deviceId, time));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }
    }
}
