/*
 * Connects the platform's message bus to the plugin's server calls and dialogs. Init stores the
 * calling thread's synchronization context, adds each message ID to the environment's list if it
 * is missing, registers one receiver per ID, and then announces that it is ready. Each handler
 * reads its parameters from the message's XML string in message.Data. It then either returns a
 * serialized XML reply, or returns null after posting a dialog or a search-filter change. Close
 * hands every saved receiver handle back to the environment.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.LPRPlugin.Communication;
using VideoOS.LPR.Plugin.Client.Dialogs;
using VideoOS.LPR.Plugin.Client.LPRWorkspace;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// DRARIVEL Message communication
    /// </summary>
    public class MessageCommunication
    {
        /// <summary>
        /// MessageReceiver for GetSitesMessageId
        /// </summary>
        private object _getSitesReceiver = null;

        /// <summary>
        /// MessageReceiver for GetAllLPRSitesReceiver
        /// </summary>
        private object _getAllLPRSitesReceiver = null;

        /// <summary>
        /// MessageReceiver for GetVideoSourcesMessageId
        /// </summary>
        private object _getVideoSourceReceiver = null;

        /// <summary>
        /// MessageReceiver for AddToListMessageId
        /// </summary>
        private object _addToListMessageId = null;

        /// <summary>
        /// MessageReceiver for RemoveFromListMessageId
        /// </summary>
        private object _removeFromListMessageId = null;

        /// <summary>
        /// MessageReceiver for SetSearchFilterMessageId
        /// </summary>
        private object _setSearchFilterMessageId = null;

        /// <summary>
        /// MessageReceiver for GetLicensePlateListPropertiesMessageId
        /// </summary>
        private object _getLicensePlateListPropertiesMessageId = null;

        /// <summary>
        /// ServerCommunication
        /// </summary>
        private ServerCommunication _serverCommunication;

        /// <summary>
        /// SynchronizationContext
        /// </summary>
        private SynchronizationContext _syncContext;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverCommunication"></param>
        public MessageCommunication(ServerCommunication serverCommunication)
        {
            // Kept for the handlers that need a server instance: GetSites, both list dialogs and
            // the plate lookup.
            _serverCommunication = serverCommunication;
        }

        /// <summary>
        /// Init
        /// </summary>
        public void Init()
        {
            // Both dialog handlers post ShowDialog to this context, so the dialogs run on
            // whichever thread called Init. That is why Init is expected to run on the UI thread.
            _syncContext = SynchronizationContext.Current;
            // Message IDs are added to the environment's list first, and only then are receivers
            // registered for them.
            RegisterDRARIVELMessages();
            RegisterReceivers();
            // Tells the view items that the server communication is up.
            EnvironmentManager.Instance.PostMessage(new Message(MessageIds.MessageCommunicationInitialized));
        }

        /// <summary>
        /// Close everything down
        /// </summary>
        public void Close()
        {
            // Each field holds the handle that RegisterReceiver returned during Init. After these
            // seven calls, none of this class's handlers receive messages.
            EnvironmentManager.Instance.UnRegisterReceiver(_getSitesReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_getAllLPRSitesReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_getVideoSourceReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_addToListMessageId);
            EnvironmentManager.Instance.UnRegisterReceiver(_removeFromListMessageId);
            EnvironmentManager.Instance.UnRegisterReceiver(_setSearchFilterMessageId);
            EnvironmentManager.Instance.UnRegisterReceiver(_getLicensePlateListPropertiesMessageId);			
        }

        /// <summary>
        /// Register DRARIVEL messages
        /// </summary>
        private static void RegisterDRARIVELMessages()
        {
            // The Contains checks keep each ID in the list once, even if Init runs again or
            // another component already added it.
            if (!EnvironmentManager.Instance.MessageIdList.Contains(MessageIds.GetSitesMessageId))
                EnvironmentManager.Instance.MessageIdList.Add(MessageIds.GetSitesMessageId);
            if (!EnvironmentManager.Instance.MessageIdList.Contains(MessageIds.GetAllSitesMessageId))
                EnvironmentManager.Instance.MessageIdList.Add(MessageIds.GetAllSitesMessageId);
            if (!EnvironmentManager.Instance.MessageIdList.Contains(MessageIds.GetVideoSourcesMessageId))
                EnvironmentManager.Instance.MessageIdList.Add(MessageIds.GetVideoSourcesMessageId);
            if (!EnvironmentManager.Instance.MessageIdList.Contains(MessageIds.AddToListMessageId))
                EnvironmentManager.Instance.MessageIdList.Add(MessageIds.AddToListMessageId);
            if (!EnvironmentManager.Instance.MessageIdList.Contains(MessageIds.RemoveFromListMessageId))
                EnvironmentManager.Instance.MessageIdList.Add(MessageIds.RemoveFromListMessageId);
            if (!EnvironmentManager.Instance.MessageIdList.Contains(MessageIds.SetSearchFilterMessageId))
                EnvironmentManager.Instance.MessageIdList.Add(MessageIds.SetSearchFilterMessageId);
            if (!EnvironmentManager.Instance.MessageIdList.Contains(MessageIds.GetLicensePlateListPropertiesMessageId))
                EnvironmentManager.Instance.MessageIdList.Add(MessageIds.GetLicensePlateListPropertiesMessageId);
        }

        /// <summary>
        /// Register DRARIVEL message receivers
        /// </summary>
        private void RegisterReceivers()
        {
            // Each receiver is paired with a filter for exactly one message ID, so every handler
            // sees only its own message. The handler's return value, an XML string or null,
            // becomes the reply.
            _getSitesReceiver = EnvironmentManager.Instance.RegisterReceiver
                (new MessageReceiver(GetSites), new MessageIdFilter(MessageIds.GetSitesMessageId));
            _getAllLPRSitesReceiver = EnvironmentManager.Instance.RegisterReceiver
                (new MessageReceiver(GetAllLPRSites), new MessageIdFilter(MessageIds.GetAllSitesMessageId));
            _getVideoSourceReceiver = EnvironmentManager.Instance.RegisterReceiver
                (new MessageReceiver(GetVideoSources), new MessageIdFilter(MessageIds.GetVideoSourcesMessageId));
            _addToListMessageId = EnvironmentManager.Instance.RegisterReceiver
                (new MessageReceiver(AddToListMessageId), new MessageIdFilter(MessageIds.AddToListMessageId));
            _removeFromListMessageId = EnvironmentManager.Instance.RegisterReceiver
                (new MessageReceiver(RemoveFromListMessageId), new MessageIdFilter(MessageIds.RemoveFromListMessageId));
            _setSearchFilterMessageId = EnvironmentManager.Instance.RegisterReceiver
                (new MessageReceiver(SetSearchFilterMessageId), new MessageIdFilter(MessageIds.SetSearchFilterMessageId));
            _getLicensePlateListPropertiesMessageId = EnvironmentManager.Instance.RegisterReceiver
                (new MessageReceiver(GetLicensePlateListPropertiesMessageId), new MessageIdFilter(MessageIds.GetLicensePlateListPropertiesMessageId));
        }

        private object GetSites(Message message, FQID destination, FQID source)
        {
            // `message.Data as string` gives null when Data is not a string. The site parameters
            // are read from it, sent to the server, and the result is returned as XML.
            return _serverCommunication.GetSites(GetSitesParams.Deserialize(message.Data as string)).Serialize();
        }

        private object GetAllLPRSites(Message message, FQID destination, FQID source)
        {
            // Reads nothing from the message and calls the static site query directly.
            return ServerCommunication.GetAllSites().Serialize();
        }

        private object AddToListMessageId(Message message, FQID destination, FQID source)
        {
            AddToListParams parameters = AddToListParams.Deserialize(message.Data as string);
            AddToListWindow addWindow = new AddToListWindow(parameters.LicensePlate, _serverCommunication);
            // The window is created and themed on the thread that received the message, before it
            // is shown.
            ClientControl.Instance.RegisterUIControlForAutoTheming(addWindow);

            // Post queues ShowDialog on the UI context and returns at once. The handler therefore
            // returns null while the dialog is still open, and no dialog result reaches the
            // sender.
            _syncContext.Post(delegate
            {
                addWindow.ShowDialog();
            }, null);

            return null;
        }

        private object RemoveFromListMessageId(Message message, FQID destination, FQID source)
        {
            RemoveFromListParams parameters = RemoveFromListParams.Deserialize(message.Data as string);
            // Built from site, list name and plate, then shown through the UI context in the same
            // way as the add dialog.
            RemoveListWindow removeWindow = new RemoveListWindow(parameters.SiteId, parameters.ListName, parameters.LicensePlate, _serverCommunication, null);

            _syncContext.Post(delegate
            {
                removeWindow.ShowDialog();
            }, null);

            return null;
        }

        private object GetLicensePlateListPropertiesMessageId(Message message, FQID destination, FQID source)
        {
            GetLicensePlateListPropertiesParams parameters = GetLicensePlateListPropertiesParams.Deserialize(message.Data as string);

            List<PropertyInfo> infoList = new List<PropertyInfo>();

            // StartNew with an async lambda yields a task of a task, and Unwrap turns it into the
            // lookup's own task. Because the lookup starts on a thread-pool thread, its
            // continuations do not need the calling thread's context. So blocking on Result below
            // does not wait on the very thread that is blocked.
            var taskResult = System.Threading.Tasks.Task.Factory.StartNew<Task<List<KeyValuePair<string, string>>>>(async () =>
                {
                    return await _serverCommunication.LookupLicensePlatesAsync(parameters.SiteId, parameters.LicensePlate, parameters.ListId);

                }).Unwrap();

            // Blocks this handler until the lookup finishes. A failure in the lookup is thrown
            // here, wrapped in an AggregateException.
            var result = taskResult.Result;

            // A null lookup result leaves PropertyInfos as an empty list rather than null.
            if (result != null)
                infoList.AddRange(result.Select(x => new PropertyInfo { Key = x.Key, Value = x.Value }));

            GetLicensePlateListPropertiesResponse response = new GetLicensePlateListPropertiesResponse { PropertyInfos = infoList };

            return response.Serialize();
        }

        private object SetSearchFilterMessageId(Message message, FQID destination, FQID source)
        {
            SetSearchFilterParams setSearchFilterParams = SetSearchFilterParams.Deserialize(message.Data as string);
            // Applies plate and country code through the workspace control's static method. No
            // reply is returned.
            LPRWorkspaceViewItemUserControl.SetSearchFilter(setSearchFilterParams.LicensePlate, setSearchFilterParams.CountryCode);
            return null;
        }

        private object GetVideoSources(Message message, FQID destination, FQID source)
        {
            GetVideoSourcesParams parameters = GetVideoSourcesParams.Deserialize(message.Data as string);
            List<VideoSourceInfo> result = new List<VideoSourceInfo>();
            // With no cached sources the reply carries an empty list.
            if (ConfigurationSettingsCache.Instance.VideoSources != null)
            {
                foreach (VideoSourceInfo info in ConfigurationSettingsCache.Instance.VideoSources)
                {
                    if (info.SiteId == parameters.SiteId)
                        result.Add(info);
                }
            }

            // The flag tells the caller the site's sources are still loading. Example: three
            // cached sources, two from the requested site, and the site not yet complete give two
            // infos with RetrievalInProgress true.
            return new GetVideoSourcesResponse { VideoSourceInfos = result, RetrievalInProgress = !ConfigurationSettingsCache.Instance.IsVideoSourcesSiteComplete(parameters.SiteId) }.Serialize();
        }
    }
}
