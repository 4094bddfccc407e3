/*
 * Creates one edge retrieval per selected camera through the application's
 * EdgeRetrievalTaskManager, and keeps each returned RetrievalTaskAggregation in a TaskInfo. Only
 * when every creation succeeds does StartAsync add a RetrievalClientMessage. The job then listens
 * to each aggregation's PropertyChanged and keeps the message's averaged Progress and resolved
 * State current. Stop and Close are separate steps. StopAsync asks the manager to stop the
 * aggregations, while Close unhooks the handlers, unsubscribes each TaskInfo and removes the
 * message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.UI.Notification;

namespace VideoOS.RemoteClient.Application.Data.Retrievals
{
    /// <summary>
    /// A collection of retrieval tasks that are used to collect video from Edge devices.
    /// </summary>
    internal class RetrievalJob
    {
        private readonly RetrievalData _retrievalData;
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Stays null until StartAsync succeeds. UpdateProgress and UpdateState do nothing while it
        /// is null, so events that arrive earlier are ignored.
        /// </summary>
        private RetrievalClientMessage _message;
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Holds one entry per retrieval that was created successfully. Close and StopAsync both
        /// walk this list.
        /// </summary>
        private List<TaskInfo> _tasks = new List<TaskInfo>();

        /// <summary>
        /// The TaskInfo instance itself is the subscriber passed to CreateAndSubscribeAsync. The
        /// same instance must later be passed to Unsubscribe.
        /// </summary>
        private class TaskInfo : IEdgeRetrievalTaskSubscriber
        {
            public RetrievalTaskAggregation TaskAggregation { get; set; }
        }

        /// <summary>
        /// Instanciates a new instance with the supplied information.
        /// </summary>
        /// <param name="retrievalData">Contains data that is used to create retrieval which are to be created.</param>
        /// <param name="controllerManager">The the controller manager.</param>
        public RetrievalJob(RetrievalData retrievalData, IControllerManager controllerManager)
        {
            _retrievalData = retrievalData;
            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Start all the retrievals.
        /// </summary>
        public async Task StartAsync()
        {
            // One timestamp is shared by every camera, so all retrievals of this job carry the
            // same creation time.
            DateTime created = DateTime.Now;
            List<Task<bool>> tasks = new List<Task<bool>>();
            foreach (Camera camera in _retrievalData.SelectedItems)
            {
                tasks.Add(CreateAndStartRetrievalAsync(camera.DeviceId, created));
            }

            // All creations run at once and are awaited together. A failure shows up as false
            // here, because CreateAndStartRetrievalAsync catches every Exception.
            bool[] results = await Task.WhenAll(tasks);
            bool success = results.All(x => x);

            // If any camera fails, no message is added. Retrievals already created for the other
            // cameras remain in _tasks with their handlers attached.
            if (success)
            {
                _message = new RetrievalClientMessage(this);
                _controllerManager.ClientMessageController.AddMessage(_message);

                // Pushes the current values into the new message, since changes raised before it
                // existed were ignored.
                UpdateProgress();
                UpdateState();
            }
        }

        private async Task<bool> CreateAndStartRetrievalAsync(Guid deviceId, DateTime created)
        {
            try
            {
                // Create and store task info.
                TaskInfo taskInfo = new TaskInfo();
                // Every camera uses the same TimeInterval from the retrieval data.
                taskInfo.TaskAggregation = await ((ApplicationController)_controllerManager.ApplicationController).
                    EdgeRetrievalTaskManager.CreateAndSubscribeAsync(taskInfo, deviceId, created, _retrievalData.TimeInterval.StartTime, _retrievalData.TimeInterval.EndTime);
                // Attaching through the aggregation's custom add accessor also hooks its
                // decorators. Their Progress and State changes are then forwarded here.
                taskInfo.TaskAggregation.PropertyChanged += task_PropertyChanged;
                _tasks.Add(taskInfo);
                return true;
            }
            catch (VideoOS.Common.CommandApi.CommandAPIUnauthorizedException e)
            {
                // This clause sits before the general Exception clause because a more specific
                // catch must come first. The general clause would otherwise handle it.
                _logger.LogError("Task for device with id: {DeviceId} could not be created because of rights. Error: {Exception}", deviceId, e);
                Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
                if (device != null)
                {
                    // The text joins the unauthorized string and the device name with a space. The
                    // tag is "Retrieval" followed by the device id. If the device is unknown, the
                    // failure is only logged.
                    _controllerManager.ClientMessageController.AddMessage(string.Format(CultureInfo.CurrentCulture, "{0} {1}", Strings.CreateTaskErrorUnauthorized, device.Name),
                        ClientMessagePriority.Normal,
                        "Retrieval" + deviceId.ToString(),
                        MessageType.Error);
                }
            }
            catch (Exception e)
            {
                _logger.LogError("Task for device with id: {DeviceId} could not be created. Error: {Exception}", deviceId, e);
                Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
                if (device != null)
                {
                    // CreateTaskError is used as a format string with the device name as {0}.
                    _controllerManager.ClientMessageController.AddMessage(string.Format(CultureInfo.CurrentCulture, Strings.CreateTaskError, device.Name),
                        ClientMessagePriority.Normal,
                        "Retrieval" + deviceId.ToString(),
                        MessageType.Error);
                }
            }

            // Reached only after one of the catch blocks.
            return false;
        }

        /// <summary>
        /// Close this job. The data retrieved is not removed.
        /// </summary>
        public void Close()
        {
            foreach (TaskInfo taskInfo in _tasks)
            {
                // Removing the handler through the aggregation's accessor also detaches its
                // forwarding from the decorators.
                taskInfo.TaskAggregation.PropertyChanged -= task_PropertyChanged;
                ((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.Unsubscribe(taskInfo);
            }

            if (_message != null)
            {
                // This is how RetrievalClientMessage.Close makes the message disappear.
                _controllerManager.ClientMessageController.RemoveMessage(_message);
            }
        }

        /// <summary>
        /// Stops all the retrieval and removes all the retrieved data. 
        /// Call <see cref="Close"/> to close this job.
        /// </summary>
        public async Task StopAsync(CancellationToken cancellationToken)
        {
            List<RetrievalTaskAggregation> taskAggregations = new List<RetrievalTaskAggregation>();
            foreach (TaskInfo taskInfo in _tasks)
            {
                taskAggregations.Add(taskInfo.TaskAggregation);
            }

            // Stops every aggregation in one call. Handlers stay attached and the message stays,
            // so state changes from the stop still reach the message.
            await ((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.StopRetrievalAsync(taskAggregations, cancellationToken); ;
        }

        /// <summary>
        /// Averages the aggregations, each of which is itself an average, so every aggregation
        /// weighs the same whatever its task count. For example, one aggregation at 100 and one at
        /// 0 give 50.
        /// </summary>
        private void UpdateProgress()
        {
            if (_message != null)
            {
                int progress = 0;
                foreach (TaskInfo taskInfo in _tasks)
                {
                    progress += taskInfo.TaskAggregation.Progress;
                }
                // Integer division truncates, so 100 + 33 over 2 gives 66.
                progress = progress / _tasks.Count;
                _message.Progress = progress;
            }
        }

        private void UpdateState()
        {
            if (_message != null)
            {
                // Flattens the decorators of all aggregations. StateResolver therefore judges
                // individual tasks rather than per-aggregation states.
                List<RetrievalTaskDecorator> tasks = new List<RetrievalTaskDecorator>();
                foreach (TaskInfo taskInfo in _tasks)
                {
                    tasks.AddRange(taskInfo.TaskAggregation.Tasks);
                }

                _message.State = StateResolver.ResolveState(tasks);
            }
        }

        /// <summary>
        /// An aggregation raises both Progress and State for any decorator change, so both updates
        /// normally run together.
        /// </summary>
        private void task_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RetrievalTaskAggregation.Progress)))
            {
                UpdateProgress();
            }

            if (e.PropertyName.Equals(nameof(RetrievalTaskAggregation.State)))
            {
                UpdateState();
            }
        }
    }

}
