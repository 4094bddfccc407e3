/*
 * Queues view group configurations for saving to the server one at a time, and reloads
 * configuration view groups from it. SaveViewGroup adds a group to a FIFO queue, and
 * StartViewGroupSaveIfPossible sends the head asynchronously. The result callback passes the
 * outcome to the UI dispatcher, whose handlers report errors, clear the in-progress slot and start
 * the next save. _viewGroupSaveInProgress is the shared state that keeps requests one at a time,
 * while Flush drains the queue synchronously instead. Each group is serialized to XML and sent
 * with its data version plus one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml;
using VideoOS.Common.CommandApi;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.Managers
{    
    /// <summary>
    /// Class for handling communication with the server component when it comes to 
    /// storing and retrieving ViewGroup objects 
    /// </summary>
    public class ViewGroupServerCommunication : IViewGroupServerCommunication
    {
        /// <summary>
        /// The group whose asynchronous save is awaiting a result; while it is non-null no further
        /// request is sent.
        /// </summary>
        protected ViewGroup _viewGroupSaveInProgress = null;
        /// <summary>
        /// Pending groups in FIFO order; because serialization happens only when a group is sent,
        /// repeated saves before sending produce one request carrying the latest state.
        /// </summary>
        protected ArrayList _viewGroupsSaveQueue = new ArrayList();

        protected ServerCommandController _serverCommandController;

        /// <summary>
        /// Fixed id shared by ShowError and RemoveError, so a successful save can remove the
        /// message shown by an earlier failure.
        /// </summary>
        protected readonly string _errorMessageId = "FA77C6D3-07E9-4021-9653-2E9E12597FF6";

        internal ViewGroupServerCommunication(ServerCommandController serverCommandController)
        {
            _serverCommandController = serverCommandController;
        }

        /// <summary>
        /// Store a viewgroup configuration on the server
        /// </summary>
        /// <param name="viewGroup"></param>
        public void SaveViewGroup(ViewGroup viewGroup)
        {
            // Without a controller nothing is queued or sent.
            if (_serverCommandController == null)
                return;

            // SmartWall ViewGroups are not saved to server.
            if (viewGroup.ViewGroupType == ViewGroup.ViewGroupTypes.SmartWall)
                return;

            // Read-only groups are rejected locally with the same text the server's ReadOnly
            // result produces, and no request is made.
            if (viewGroup.ReadOnly)
            {
                string message = String.Format(Strings.SaveViewGroupErrorReadOnly, viewGroup.DisplayName);
                ShowError(message);
                return;
            }

            // A group already waiting is not added twice; the group currently in progress is no
            // longer in the queue, so it can be queued again and is resent after the current
            // result.
            if (!_viewGroupsSaveQueue.Contains(viewGroup))
                _viewGroupsSaveQueue.Add(viewGroup);
            StartViewGroupSaveIfPossible();
        }

        /// <summary>
        /// Save all pending/queued ViewGroups and complete only when the last one is saved
        /// </summary>
        internal void Flush()
        {
            // Sends each queued group with the blocking SetViewGroupData; an exception stops the
            // drain, leaving the remaining groups queued.
            try
            {
                // In case a save operation is in progress, just let it complete. Anyway, there's no reason why the
                // task which is about to be completed would be of any interest.
                if (_viewGroupSaveInProgress != null)
                {
                    // A pending asynchronous save is abandoned with its version bumped as if it
                    // succeeded; clearing the slot makes the handlers ignore its later result.
                    _viewGroupSaveInProgress.DataVersion++;
                    _viewGroupSaveInProgress = null;
                }
                while (_viewGroupsSaveQueue.Count > 0)
                {
                    _viewGroupSaveInProgress = (ViewGroup)_viewGroupsSaveQueue[0];
                    _viewGroupsSaveQueue.RemoveAt(0);
                    ViewGroupData viewGroupData = GenerateViewGroupData(_viewGroupSaveInProgress);
                    _serverCommandController.SetViewGroupData(_viewGroupSaveInProgress.Id, viewGroupData);
                    // Bumped without checking a result, matching the version GenerateViewGroupData
                    // just sent.
                    _viewGroupSaveInProgress.DataVersion++;
                    _viewGroupSaveInProgress = null;
                }
            }
            catch (Exception)
            {
                // just ignore any error
            }
        }

        /// <summary>
        /// Forgets the queue and any pending request; a result arriving afterwards finds the slot
        /// null, is ignored and starts no next save.
        /// </summary>
        internal void Reset()
        {
            _viewGroupSaveInProgress = null;
            _viewGroupsSaveQueue.Clear();
        }

        /// <summary>
        /// Reload the ViewGroups from the server.
        /// </summary>
        public List<ServerViewGroup> ReloadViewGroupsFromServer(FetchType fetchType)
        {
            List<ServerViewGroup> viewGroups = new List<ServerViewGroup>();
            // A null array or null entries give an empty or shorter list rather than an error;
            // only Configuration-type entries are fetched.
            ViewGroupInfo[] configViewGroupInfos = _serverCommandController.GetUpdatedViewGroups();
            if (configViewGroupInfos != null)
                foreach (ViewGroupInfo viewGroupInfo in configViewGroupInfos)
                {
                    if (viewGroupInfo != null)
                    {
                        if (viewGroupInfo.ViewGroupType == ViewGroupType.Configuration)
                        {
                            // Each group is fetched on its own with the current login settings and
                            // the caller's fetch type; groups that come back null are skipped.
                            LoginSettings loginSettings = Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings;
                            ServerViewGroup serverViewGroup = _serverCommandController.GetViewGroupData(viewGroupInfo.Id, loginSettings, fetchType);
                            if (serverViewGroup != null)
                                viewGroups.Add(serverViewGroup);
                        }
                    }
                }
            return viewGroups;
        }

        /// <summary>
        /// Called after queueing and after each result handler, which is what keeps the queue
        /// moving one request at a time.
        /// </summary>
        private void StartViewGroupSaveIfPossible()
        {
            // Only support one concurrent request at a time.

            if (_viewGroupSaveInProgress != null)
            {
                return;
            }

            if (_viewGroupsSaveQueue.Count == 0)
            {
                return;
            }

            // The group leaves the queue before sending, so a SaveViewGroup call during the
            // request queues it again.
            _viewGroupSaveInProgress = (ViewGroup)_viewGroupsSaveQueue[0];
            _viewGroupsSaveQueue.RemoveAt(0);

            //Convert the ViewGroup into XML format
            ViewGroupData viewGroupData = GenerateViewGroupData(_viewGroupSaveInProgress);
            // The result arrives in ServerCommandController_ResultCallback, which hands the
            // handling to the WPF dispatcher.
            _serverCommandController.AsyncSetViewGroupData(_viewGroupSaveInProgress.Id, viewGroupData, ServerCommandController_ResultCallback);
        }

        private static ViewGroupData GenerateViewGroupData(ViewGroup viewGroup)
        {
            OfflineSerializationData serializationData = null;
            // When offline, serialization gets the offline manager's data directory as its export
            // target; online it gets null.
            if (Application.ControllerManager.ApplicationController.IsOffline)
            {
                serializationData = new OfflineSerializationData();
                serializationData.ExportDataDirectory = Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory;
            }
            
            // Writes the group inside a viewgroupdata wrapper into memory, then reloads it as a
            // DOM so the single group node can be selected.
            XmlDocument xmlDocument = new XmlDocument();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(memoryStream, Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("viewgroupdata");
                viewGroup.Serialize(writer, serializationData);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // Rewind so Load reads from the start of what was written.
                memoryStream.Position = 0;
                xmlDocument.Load(memoryStream);
            }

            ViewGroupData viewGroupData = new ViewGroupData();
            // For example, a group at DataVersion 4 is sent as 5; on success the handler raises
            // the local version to 5, so the next save sends 6.
            viewGroupData.DataVersion = viewGroup.DataVersion + 1;
            viewGroupData.XmlVersion = ViewGroup.ViewGroupXmlVersion;
            // Only the viewgroup element that Serialize writes under the wrapper is sent; if none
            // is written this is null.
            viewGroupData.ViewGroupDataXml = xmlDocument.SelectSingleNode("/viewgroupdata/viewgroup");
            return viewGroupData;
        }

        void ServerCommandController_ResultCallback(object sender, AsyncResultEventArgs args)
        {
            try
            {
                // Extra data is gathered here, before dispatching: the last modifier's name for
                // ModifiedByOtherUser, fetched from the server only, and a connectivity check for
                // RequestFailed.
                if (args.Result is VideoOS.Shared.ServerAPI.SetViewGroupDataResultType)
                {
                    VideoOS.Shared.ServerAPI.SetViewGroupDataResultType setViewGroupDataResultType = (VideoOS.Shared.ServerAPI.SetViewGroupDataResultType)args.Result;
                    object data = null;
                    if (setViewGroupDataResultType == VideoOS.Shared.ServerAPI.SetViewGroupDataResultType.ModifiedByOtherUser)
                    {
                        // Kept when the slot is empty or the server fetch returns null.
                        string user = "unknown user";
                        ViewGroup viewGroup = _viewGroupSaveInProgress;
                        if (viewGroup != null)
                        {
                            ServerViewGroup serverViewGroup = _serverCommandController.GetViewGroupData(viewGroup.Id, null, FetchType.OnlyServer);
                            if (serverViewGroup != null)
                                user = serverViewGroup.ViewGroupInfo.LastModifiedUser;
                        }
                        data = user;
                    }
                    else if (setViewGroupDataResultType == VideoOS.Shared.ServerAPI.SetViewGroupDataResultType.RequestFailed)
                    {
                        bool hasConnectionToServer = _serverCommandController.HasConnectionToServer(_serverCommandController.MasterServerInfo.Id);
                        data = hasConnectionToServer;
                    }

                    // Handling moves to the UI dispatcher, and returning here keeps the fail path
                    // below from also running.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new HandleCommandServiceAsyncResultDelegate(HandleCommandServiceAsyncResult), (VideoOS.Shared.ServerAPI.SetViewGroupDataResultType)args.Result, data);
                    return;
                }
            }
            catch (Exception)
            {
                LogManager.GetLogger("ClientLogger").LogDebug("ServerCommandController_ResultCallback EXCEPTION");
            }

            // Reached for results that are not a SetViewGroupDataResultType, or when gathering the
            // extra data threw.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new HandleCommandServiceAsyncResultFailDelegate(HandleCommandServiceAsyncResultFail), args);
        }

        private delegate void HandleCommandServiceAsyncResultDelegate(VideoOS.Common.Proxy.Server.SetViewGroupDataResultType setViewGroupDataResultType, object data);
        /// <summary>
        /// Runs on the UI thread; a null slot means Flush or Reset abandoned this request, so the
        /// result is ignored and no next save starts.
        /// </summary>
        private void HandleCommandServiceAsyncResult(VideoOS.Common.Proxy.Server.SetViewGroupDataResultType setViewGroupDataResultType, object data)
        {
            // Make sure that the _viewGroupSaveInProgress is set in order to handle server response correctly.
            if (_viewGroupSaveInProgress == null)
                return;
            
            string message;
            switch (setViewGroupDataResultType)
            {
                case VideoOS.Common.Proxy.Server.SetViewGroupDataResultType.Successful:
                    // Update viewGroup with new DataVersion so that we can save the viewGroup again without 
                    // having to retrieve the viewGroup data from the server.
                    _viewGroupSaveInProgress.DataVersion++;
                    // Clears any error left by an earlier failed save.
                    RemoveError();
                    break;

                case VideoOS.Common.Proxy.Server.SetViewGroupDataResultType.ModifiedByOtherUser:
                    string user = data as string;
                    message = String.Format(Strings.SaveViewGroupErrorModifiedByUser, _viewGroupSaveInProgress.DisplayName, user);
                    ShowError(message);
                    break;

                case VideoOS.Common.Proxy.Server.SetViewGroupDataResultType.ReadOnly:
                    message = string.Format(Strings.SaveViewGroupErrorReadOnly, _viewGroupSaveInProgress.DisplayName);
                    ShowError(message);
                    break;

                case VideoOS.Common.Proxy.Server.SetViewGroupDataResultType.RequestFailed:
                    // The bool from the callback's connection check against the master server.
                    bool hasConnection = (bool)data;
                    if (hasConnection)
                    {
                        message = string.Format(Strings.SaveViewGroupErrorUnspecified, _viewGroupSaveInProgress.DisplayName);
                    }
                    else
                    {
                        // Without a connection, a generic server-failure text from the
                        // controllers' string resources replaces the per-group message.
                        ResourceManager
                          _resourceManager =
                            new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name +
                                                ".Controllers.resources.Strings", Assembly.GetExecutingAssembly());

                        message = _resourceManager.GetString("ServerRequestFailedTextDefault");
                    }
                    ShowError(message);
                    break;

                default:
                    message = string.Format(Strings.SaveViewGroupErrorUnspecified, _viewGroupSaveInProgress.DisplayName);
                    ShowError(message);
                    break;
            }

            // Every outcome frees the slot and moves on to the next queued group; failed groups
            // are not queued again.
            _viewGroupSaveInProgress = null;
            StartViewGroupSaveIfPossible();
        }

        private void RemoveError()
        {
            // Both message helpers do nothing when the controller manager or its message
            // controller is absent.
            if (Application.ControllerManager != null && Application.ControllerManager.ClientMessageController != null)
            {
                Application.ControllerManager.ClientMessageController.RemoveMessage(_errorMessageId);
            }
        }
        private void ShowError(string message)
        {
            if (Application.ControllerManager != null && Application.ControllerManager.ClientMessageController != null)
            {
                Application.ControllerManager.ClientMessageController.AddMessage(message, 
                    ClientMessagePriority.Normal, _errorMessageId, MessageType.Error);
            }
        }

        private delegate void HandleCommandServiceAsyncResultFailDelegate(AsyncResultEventArgs args);
        private void HandleCommandServiceAsyncResultFail(AsyncResultEventArgs args)
        {
            // Make sure that the _viewGroupSaveInProgress is set in order to handle server response correctly.
            if (_viewGroupSaveInProgress == null)
                return;
            
            // Exceptions go to the controller's shared handling for the master server; other
            // results are dropped without a message.
            if (args.Result is Exception)
                _serverCommandController.DoHandleCommandException((Exception)args.Result, _serverCommandController.MasterServerInfo.Id);

            _viewGroupSaveInProgress = null;
            StartViewGroupSaveIfPossible();
        }
    }
}
