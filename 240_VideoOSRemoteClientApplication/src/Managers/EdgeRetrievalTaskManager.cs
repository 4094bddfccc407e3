/*
 * Creates, tracks and stops edge retrieval tasks on the recording servers, and lets several
 * subscribers share one decorated task object per server task. CreateAndSubscribeAsync asks the
 * server for one task for a device and one for each related device the user may retrieve from. It
 * links them through XML metadata, in which the main task lists the identifiers of the related
 * tasks. GetAndSubscribeAllTasksAsync reads all server tasks back and uses those identifiers to
 * regroup them into aggregations. The _tasks registry, guarded by _lockObject, is shared by
 * subscribing, unsubscribing, disposal and service-channel change notifications; a notification
 * for a registered task triggers a fresh fetch of that task from the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Data.EdgeRetrieval;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.RemoteClient.Application.UI.Notification;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Managers
{
    internal class EdgeRetrievalTaskManager : IDisposable
    {
        /// <summary>
        /// Guards _tasks. Monitor locks are re-entrant, so Subscribe can take this lock again while
        /// GetAndSubscribeAllTasksAsync already holds it.
        /// </summary>
        private readonly object _lockObject = new object();
        private IApplicationController _applicationController;
        private IEdgeRetrievalServerCommunication _edgeRetrievalServerCommunication;
        private IServerConfiguration _serverConfiguration;
        private IEdgeRetrievalServiceChannel _edgeRetrievalServiceChannel;
        /// <summary>
        /// Registry of decorated tasks keyed by server TaskId, so each server task has one
        /// decorator shared by all its subscribers. An entry is removed only when its last
        /// subscriber unsubscribes, or when the manager is disposed.
        /// </summary>
        private Dictionary<long, RetrievalTaskDecorator> _tasks;

        public event EventHandler<AllTasksEventArgs> AllTasksRetrieved;

        public EdgeRetrievalTaskManager(IApplicationController applicationController,
            IEdgeRetrievalServerCommunication edgeRetrievalServerCommunication,
            IServerConfiguration serverConfiguration, 
            IEdgeRetrievalServiceChannel edgeRetrievalServiceChannel)
        {
            _applicationController = applicationController;
            _tasks = new Dictionary<long, RetrievalTaskDecorator>();
            _edgeRetrievalServerCommunication = edgeRetrievalServerCommunication;
            _serverConfiguration = serverConfiguration;
            _edgeRetrievalServiceChannel = edgeRetrievalServiceChannel;
            _applicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
            SetupServiceChannelEvent();
        }

        /// <summary>
        /// Keeps the configuration used by every GetDevice lookup current, so devices and
        /// permissions are resolved against the latest server configuration.
        /// </summary>
        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            _serverConfiguration = _applicationController.SystemInformation.ServerConfiguration;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Detaches from both event sources first, so no handler reaches _tasks while it is
            // cleared and then set to null.
            _applicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
            ShutdownServiceChannelEvent();
            lock (_lockObject)
            {
                _tasks.Clear();
            }
            _tasks = null;
        }

        /// <summary>
        /// Creates the task and subscribe for it.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="created">The created.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <returns></returns>
        public async Task<RetrievalTaskAggregation> CreateAndSubscribeAsync(IEdgeRetrievalTaskSubscriber subscriber, Guid deviceId, DateTime created, DateTime startTime, DateTime endTime)
        {
            // Returns null without contacting the server if the device is unknown or retrieval is
            // not allowed for it. It also returns null if the server creates no task at all.
            var device = _serverConfiguration.GetDevice(deviceId);
            if (device != null && device.IsRetrievalAllowed)
            {
                var tasks = new List<RetrievalTaskDecorator>();

                // Metadata for each related device is built first, so that its identifier is known
                // before the main task's metadata is built. For example, related devices R1 and R2
                // yield identifiers g1 and g2, and the main task's metadata then lists [g1, g2].
                // Related devices that are null or not allowed are skipped and get no task.
                var relateDevices = new List<TaskInfo>();
                var relatedTaskIdentifiers = new List<Guid>();
                if (device.RelatedDevices != null)
                {
                    foreach (var relatedDevice in device.RelatedDevices)
                    {
                        if (relatedDevice != null && relatedDevice.IsRetrievalAllowed)
                        {
                            var taskInfo = new TaskInfo();
                            taskInfo.Metadata = CreateMetaData(created, null, out Guid t);
                            taskInfo.Device = relatedDevice;
                            relateDevices.Add(taskInfo);
                            relatedTaskIdentifiers.Add(t);
                        }
                    }
                }

                // The main task is created first, and then the related tasks one after another.
                // The list is filled only inside this single sequential lambda and read only after
                // it is awaited. A null result from the server skips that device, so the
                // aggregation may hold fewer tasks than devices.
                await Task.Run(async () =>
                {
                    // The main task's own identifier is discarded; only the related identifiers
                    // matter for grouping.
                    string metadata = CreateMetaData(created, relatedTaskIdentifiers, out Guid _);

                    IEdgeRetrievalTask task = await _edgeRetrievalServerCommunication.CreateEdgeRetrievalTaskAsync(
                        deviceId,
                        device.Recorder.RecorderId,
                        device.ServerId, 
                        startTime,
                        endTime,
                        metadata,
                        false,
                        CancellationToken.None);

                    if (task != null)
                    {
                        tasks.Add(Subscribe(subscriber, task, _edgeRetrievalServerCommunication.VMODomainAndUser));
                    }

                    foreach (var relatedDeviceTaskInfo in relateDevices)
                    { 
                        var relatedDevice = relatedDeviceTaskInfo.Device;
                        task = await _edgeRetrievalServerCommunication.CreateEdgeRetrievalTaskAsync(
                            relatedDevice.DeviceId,
                            relatedDevice.Recorder.RecorderId,
                            relatedDevice.ServerId, 
                            startTime,
                            endTime,
                            relatedDeviceTaskInfo.Metadata,
                            false,
                            CancellationToken.None);

                        if (task != null)
                        {
                            tasks.Add(Subscribe(subscriber, task, _edgeRetrievalServerCommunication.VMODomainAndUser));
                        }
                    }
                });

                if (tasks.Count > 0)
                {
                    return new RetrievalTaskAggregation(tasks, _serverConfiguration);
                }
            }
            return null;
        }

        /// <summary>
        /// When a decorator for this TaskId already exists, the subscriber is added to it and the
        /// new server object is ignored. Otherwise a new decorator is created and registered with
        /// this subscriber. Both creation and bulk retrieval go through here, so repeated calls
        /// never duplicate registry entries.
        /// </summary>
        private RetrievalTaskDecorator Subscribe(IEdgeRetrievalTaskSubscriber subscriber, IEdgeRetrievalTask task, string currentUser)
        {
            lock (_lockObject)
            {
                if (_tasks.ContainsKey(task.TaskId))
                {
                    var existingTask = _tasks[task.TaskId];
                    existingTask.Subscribers.Add(subscriber);
                    return existingTask;
                }

                var newTask = new RetrievalTaskDecorator(task, currentUser);
                newTask.Subscribers.Add(subscriber);
                _tasks.Add(task.TaskId, newTask);

                return newTask;
            }
        }

        /// <summary>
        /// Gets the and subscribe all tasks async.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task<ReadOnlyCollection<RetrievalTaskAggregation>> GetAndSubscribeAllTasksAsync(IEdgeRetrievalTaskSubscriber subscriber, CancellationToken cancellationToken)
        {
            var retVal = new List<RetrievalTaskAggregation>();
            // The server call runs outside the lock, and only the registry updates below hold it.
            // The dictionary is keyed by metadata identifier, which lets related tasks be looked
            // up by the identifiers stored in a main task.
            var edgeRetrievalTasks = await GetAllTasksAsync(cancellationToken);

            lock (_lockObject)
            {
                foreach (var edgeRetrievalTask in edgeRetrievalTasks.Values)
                {
                    // Only tasks whose device resolves to a Camera produce an aggregation; all
                    // other tasks are skipped as entries of their own. A related task is also
                    // visited as an entry in its own right, so it gets its own aggregation too if
                    // its device is a Camera.
                    var device = _serverConfiguration.GetDevice(edgeRetrievalTask.DeviceId);
                    if (device is Camera)
                    {
                        var tasks = new List<RetrievalTaskDecorator>();
                        // Tasks in NoAccess, Failed or Stopped state are wrapped in a fresh
                        // decorator that is not registered. They get no subscription and no change
                        // updates, and their related tasks are not gathered.
                        if (edgeRetrievalTask.State == EdgeRetrievalTaskStates.NoAccess ||
                            edgeRetrievalTask.State == EdgeRetrievalTaskStates.Failed ||
                            edgeRetrievalTask.State == EdgeRetrievalTaskStates.Stopped)
                        {
                            var failedTask = new RetrievalTaskDecorator(edgeRetrievalTask, _edgeRetrievalServerCommunication.VMODomainAndUser);
                            tasks.Add(failedTask);
                        }
                        else
                        {
                            var mainTask = Subscribe(subscriber, edgeRetrievalTask, _edgeRetrievalServerCommunication.VMODomainAndUser);
                            tasks.Add(mainTask);
                            // Related identifiers that have no matching entry in the fetched
                            // dictionary are skipped.
                            foreach (var relatedTaskId in mainTask.Metadata.RelatedTaskIdentifiers)
                            {
                                if (edgeRetrievalTasks.ContainsKey(relatedTaskId))
                                {
                                    tasks.Add(Subscribe(subscriber, edgeRetrievalTasks[relatedTaskId], _edgeRetrievalServerCommunication.VMODomainAndUser));
                                }
                            }
                        }

                        retVal.Add(new RetrievalTaskAggregation(tasks, _serverConfiguration));
                    }
                }
            }

            return new ReadOnlyCollection<RetrievalTaskAggregation>(retVal);
        }

        //call this method when you are a subscriber and you need all available tasks to show a list where you can pick from.
        //this will run async and once task is done will send the result back in the event.
        public void GetAndSubscribeAllTasksAsync(IEdgeRetrievalTaskSubscriber subscriber)
        {
            try
            {
                Task.Run(async () =>
                {
                    var tasks = await GetAndSubscribeAllTasksAsync(subscriber, CancellationToken.None);

                    AllTasksRetrieved?.Invoke(this, new AllTasksEventArgs(tasks));
                });
            }
            catch (AggregateException)
            {
                //task manager is disposed_Completed..so nothing to worry about.
            }
        }

        /// <summary>
        /// Unsubscribes the specified subscriber.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        public void Unsubscribe(IEdgeRetrievalTaskSubscriber subscriber)
        {
            // Tasks to drop are first collected and then removed in a second pass, because
            // removing from a Dictionary while enumerating its Values throws.
            var tasksToRemove = new List<RetrievalTaskDecorator>();
            lock (_lockObject)
            {
                foreach (var task in _tasks.Values)
                {
                    task.Subscribers.Remove(subscriber);
                    // A task with no subscribers left is dropped from the registry, so later
                    // service-channel notifications for it are ignored.
                    if (task.Subscribers.Count == 0)
                    {
                        tasksToRemove.Add(task);
                    }
                }

                foreach (var recorderTask in tasksToRemove)
                {
                    _tasks.Remove(recorderTask.TaskId);
                }
            }
        }

        /// <summary>
        /// Every task of every aggregation is handled on its own. A task whose device is not found
        /// is skipped silently. A failure on one task does not stop the others.
        /// </summary>
        internal async Task StopRetrievalAsync(List<RetrievalTaskAggregation> tasks, CancellationToken cancellationToken)
        {
            var unauthorizedDevices = new List<Device>();
            foreach (var retrievalTask in tasks)
            {
                foreach (var task in retrievalTask.Tasks)
                {
                    var device = _serverConfiguration.GetDevice(task.DeviceId);
                    if (device != null)
                    {
                        try
                        {
                            // Devices the user may no longer retrieve from are not sent a stop
                            // request. They are gathered for the summary message instead.
                            if (!device.IsRetrievalAllowed)
                            {
                                unauthorizedDevices.Add(device);
                            }
                            else
                            {
                                // user can't stop expired or cancelled
                                if (task.State != EdgeRetrievalTaskStates.Expired && task.State != EdgeRetrievalTaskStates.Stopped)
                                {
                                    await _edgeRetrievalServerCommunication.StopEdgeRetrievalTaskAsync(task.TaskId, device.ServerId, false, cancellationToken);
                                }
                            }
                        }
                        catch (VideoOS.Common.CommandApi.CommandAPIUnauthorizedException) //catch it here - this is just for sending another user friendly message.
                        {
                            // An unauthorized response from the server is gathered in the same
                            // way, so it appears in the combined message rather than as a separate
                            // error.
                            unauthorizedDevices.Add(device);
                        }
                        catch (Exception ex)
                        {
                            _edgeRetrievalServerCommunication.HandleCommandExceptionIfNessesary(ex, true, device.ServerId, new RetrievalErrorInformation("The retrieval could not be stopped."));
                        }
                    }
                }
            }

            //show a message with a list of devices for which user access has changed
            if (unauthorizedDevices.Count > 0)
            {
                // The message is built as a header line followed by one "- Name" line per device.
                // For example, cameras named Lobby and Gate give the header, then "- Lobby", then
                // "- Gate". The box is shown on the UI dispatcher.
                var sb = new StringBuilder();
                sb.AppendLine(Strings.EdgeRetirevalUnauthorizedStopText);
                foreach (var device in unauthorizedDevices)
                {
                    sb.AppendFormat(CultureInfo.CurrentCulture, "- {0}", device.Name).AppendLine();
                }

                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() => WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, sb.ToString(), Strings.EdgeRetirevalUnauthorizedStopTitle, WpfMessageBoxButton.OK));
            }
        }

        private async Task<Dictionary<Guid, IEdgeRetrievalTask>> GetAllTasksAsync(CancellationToken cancellationToken)
        {
            // Tasks whose metadata cannot be read are left out, so tasks without this metadata
            // never appear. Any exception, including cancellation or a duplicate identifier
            // rejected by Dictionary.Add, ends the loop. In that case the dictionary is returned
            // as far as it was filled.
            var allTasks = new Dictionary<Guid, IEdgeRetrievalTask>();
            try
            {
                var edgeRetrievalTasks = await _edgeRetrievalServerCommunication.GetAllEdgeRetrievalTasksAsync(false, cancellationToken);
                foreach (var edgeRetrievalTask in edgeRetrievalTasks)
                {
                    var metadata = RetrievalTaskDecorator.ReadMetadata(edgeRetrievalTask);
                    if (metadata != null)
                    {
                        allTasks.Add(metadata.Identifier, edgeRetrievalTask);
                    }
                }
                return allTasks;
            }
            catch
            {
                /*Expected exception when canceled.*/
            }
            return allTasks;
        }

        /// <summary>
        /// Looks up the task's device to get its server id, fetches the current server state of the
        /// task and applies it to the decorator. Any exception, including cancellation, is
        /// swallowed. Because the method is async void, the caller continues as soon as the first
        /// await is reached.
        /// </summary>
        private async void UpdateTaskAsync(RetrievalTaskDecorator task, CancellationToken cancellationToken)
        {
            try
            {
                var device = _serverConfiguration.GetDevice(task.DeviceId);
                var edgeRetrievalTask = await _edgeRetrievalServerCommunication.GetEdgeRetrievalTaskAsync(task.TaskId, device.ServerId, false, cancellationToken);
                task.Update(edgeRetrievalTask);
            }
            catch
            {
                /*Expected exception when canceled.*/
            }
        }

        /// <summary>
        /// A null service channel is allowed; in that case tasks receive no change notifications
        /// from it.
        /// </summary>
        private void SetupServiceChannelEvent()
        {
            if (_edgeRetrievalServiceChannel != null)
            {
                _edgeRetrievalServiceChannel.RetrievalTaskChanged += TaskUpdatedEventHandler;
            }
        }

        private void ShutdownServiceChannelEvent()
        {
            if (_edgeRetrievalServiceChannel != null)
            {
                _edgeRetrievalServiceChannel.RetrievalTaskChanged -= TaskUpdatedEventHandler;
            }
        }

        /// <summary>
        /// The identifier handed back is read from the metadata object before serialization, so it
        /// matches the identifier inside the XML. The XML has no declaration header and is produced
        /// through a StringBuilder. It is stored as the task's metadata string on the server and is
        /// read back later by RetrievalTaskDecorator.ReadMetadata.
        /// </summary>
        private string CreateMetaData(DateTime created, List<Guid> relatedTaskIdentifiers, out Guid identifier)
        {
            var metadata = new RetrievalMetadata();
            metadata.CreationDate = created;
            metadata.UserName = _edgeRetrievalServerCommunication.VMODomainAndUser;
            identifier = metadata.Identifier;
            if (relatedTaskIdentifiers != null)
            {
                foreach (var identity in relatedTaskIdentifiers)
                {
                    metadata.RelatedTaskIdentifiers.Add(identity);
                }
            }

            var serializer = new XmlSerializer(typeof(RetrievalMetadata));
            var strBuilder = new StringBuilder();
            var setting = new XmlWriterSettings();
            setting.OmitXmlDeclaration = true;
            using (var xmlWriter = XmlWriter.Create(strBuilder, setting))
            {
                serializer.Serialize(xmlWriter, metadata);

                return strBuilder.ToString();
            }
        }

        /// <summary>
        /// Runs on the service channel's thread. The registry is checked under the lock, and only
        /// tasks that someone still subscribes to are refreshed. The refresh runs in the background
        /// without cancellation.
        /// </summary>
        private void TaskUpdatedEventHandler(object sender, RetrievalTaskChangedEventArgs e)
        {
            lock (_lockObject)
            {
                if (_tasks.TryGetValue(e.Data.Id, out RetrievalTaskDecorator task))
                {
                    UpdateTaskAsync(task, CancellationToken.None);
                }
            }
        }

        /// <summary>
        /// Holds a related device together with the metadata prepared for it, so that metadata
        /// identifiers and tasks line up when the tasks are created later.
        /// </summary>
        private sealed class TaskInfo
        {
            public Device Device;
            public string Metadata;
        }
    }

}
