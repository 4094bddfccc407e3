/*
 * Sends video wall commands that place devices on a monitor view, batching them through a shared
 * background worker. Each Execute merges the configured device ids with the camera and microphone
 * targets and, if any exist, enqueues one change on the single static manager. The manager starts
 * a background thread on demand. On every pass the thread takes everything queued, groups the
 * changes by wall, monitor, layout and view position, merges their device ids, and sends one
 * command per group before sleeping for the configured delay. The queue and the start check are
 * guarded by one lock that is shared with the worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Microsoft.Extensions.Logging;

using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RuleActions
{
    internal sealed class SetMonitorCamerasRuleAction : RuleActionBase
    {
        /// <summary>
        /// One manager serves every instance of this action, so changes from different rules for
        /// the same monitor view can be merged into one command.
        /// </summary>
        private readonly static SmartWallCmdCommandManager _smartWallCmdCommandManager = new SmartWallCmdCommandManager();

        private Guid videoWallId;
        private Guid monitorId;
        private Guid layoutId;
        private int viewPosition;
        private Guid[] deviceIds;

        public SetMonitorCamerasRuleAction(
            IRuleEngine ruleEngine,
            Guid videoWallId,
            Guid monitorId,
            Guid layoutId,
            int viewPosition,
            Guid[] siteDeviceIds,
            TimeSpan delay) : base(ruleEngine, delay)
        {
            this.videoWallId = videoWallId;
            this.monitorId = monitorId;
            this.layoutId = layoutId;
            this.deviceIds = siteDeviceIds;
            this.viewPosition = viewPosition;
        }

        public override bool HandlesAllActionTargets => true;

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            // A copy of the configured ids plus the camera and microphone target items. An empty
            // result sends nothing and starts no worker.
            List<Guid> allDeviceIds = new List<Guid>(deviceIds);
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.CameraOrMicrophone)
                {
                    allDeviceIds.AddRange(actionTarget.TargetItems);
                }
            }
            if (allDeviceIds.Count > 0)
            {
                Server.Instance.Logger.LogInformation("SmartWallAction processed. WallId={WallId}, MonitorId={MonitorId}, ViewPosition={ViewPosition}, LayoutId={LayoutId}, Devices={Devices}", videoWallId, monitorId, viewPosition, layoutId, string.Join("|", deviceIds));
                // The group id array is always empty when this caller enqueues a change.
                _smartWallCmdCommandManager.EnqueueChange(videoWallId, monitorId, allDeviceIds.ToArray(), new Guid[0], viewPosition, layoutId);
            }
        }

        private sealed class SmartWallCmdCommandManager
        {
            private class SmartWallCmdData
            {
                public Guid[] DeviceIds;
                public Guid[] DeviceGroupIds;
                public Guid MonitorId;
                public Guid VideoWallId;
                public int ViewPosition;
                public Guid LayoutId;
            }

            /// <summary>
            /// Passed to ProcessAsync as the response sink instead of a callback method.
            /// </summary>
            private static readonly IResponseSink _nullResponse = new NullResponseSink();
            private static readonly object _syncLock = new object();
            /// <summary>
            /// Set to true when the worker starts and cleared when it leaves its loop.
            /// EnqueueChange reads it to decide whether to start a new thread.
            /// </summary>
            private bool _isWorking;
            private Thread _smartWallCommandThreadThread;
            private Queue<SmartWallCmdData> _smartWallDatas = new Queue<SmartWallCmdData>();
            /// <summary>
            /// Milliseconds between passes, read from the server configuration each time a worker
            /// is started.
            /// </summary>
            private int _processingDelay;

            public void EnqueueChange(Guid videoWallId, Guid monitorId, Guid[] deviceIds, Guid[] deviceGroupIds, int viewPosition, Guid layoutId)
            {
                lock (_syncLock)
                {
                    Server.Instance.Logger.LogInformation("SmartWallAction Command Added. WallId={WallId}, MonitorId={MonitorId}, ViewPosition={ViewPosition}, LayoutId={LayoutId}, Devices={Devices}", videoWallId, monitorId, viewPosition, layoutId, string.Join("|", deviceIds));
                    // A thread is started only when no worker is running. The change is queued
                    // below in either case, so a new worker picks it up on its first pass.
                    if (!_isWorking)
                    {
                        _processingDelay = ServerConfig.Instance.SmartWallProcessDelay;
                        _smartWallCommandThreadThread = new Thread(SmartWallCommandProcessor);
                        _smartWallCommandThreadThread.Name = "SmartWallCmdCommandThread";
                        // A background thread, so it does not keep the process alive at shutdown.
                        _smartWallCommandThreadThread.IsBackground = true;
                        _smartWallCommandThreadThread.Start();
                        Server.Instance.Logger.LogInformation("SmartWallCmdCommandManager: SmartWallAction Thread Started! ProcessingDelay: {ProcessingDelay} ms", _processingDelay);
                    }
                    var e = new SmartWallCmdData()
                    {
                        VideoWallId = videoWallId,
                        MonitorId = monitorId,
                        DeviceIds = deviceIds,
                        DeviceGroupIds = deviceGroupIds,
                        ViewPosition = viewPosition,
                        LayoutId = layoutId
                    };
                    _smartWallDatas.Enqueue(e);
                }
            }

            public void SmartWallCommandProcessor()
            {
                try
                {
                    _isWorking = true;
                    // Runs until the server reports that it is closing. Changes still in the queue
                    // at that point are not sent.
                    while (!Server.Instance.IsClosing)
                    {
                        SmartWallCmdData[] peeks = null;
                        lock (_syncLock)
                        {
                            // Taking a snapshot and clearing the queue under the lock lets
                            // EnqueueChange keep adding changes while this pass sends commands
                            // outside the lock.
                            peeks = _smartWallDatas.ToArray();
                            _smartWallDatas.Clear();
                        }
                        if (peeks != null
                            && peeks.Length > 0)
                        {
                            // split the peeks to groups with same VideoWallId, MonitorId, LayoutId, and ViewPosition
                            var groups = peeks.GroupBy(d => new Tuple<Guid, Guid, Guid, int>(d.VideoWallId, d.MonitorId, d.LayoutId, d.ViewPosition));
                            // Tuple compares its items by value, so changes with an equal wall,
                            // monitor, layout and position land in one group.
                            foreach (var group in groups)
                            {
                                // merge all device ids
                                var groupDatas = group.ToArray();
                                if (groupDatas == null
                                    || groupDatas.Length == 0)
                                    continue;

                                // Merges the ids across the group and drops duplicates, keeping
                                // first-seen order. Example: changes for {A,B} and {B,C} queued
                                // for the same view within one delay give one command with A, B
                                // and C.
                                var groupDeviceIds = groupDatas.SelectMany(d => d.DeviceIds).Distinct().ToArray();
                                var groupDeviceGroupIds = groupDatas.SelectMany(d => d.DeviceGroupIds).Distinct().ToArray();
                                // Every element of a group shares the key values, so the first
                                // element's wall, layout and position stand for the whole group.
                                var SmartWallCmdDatas = groupDatas.FirstOrDefault();
                                var viewPosition = SmartWallCmdDatas.ViewPosition;
                                var monitorId = group.Key.Item2;
                                var layoutId = SmartWallCmdDatas.LayoutId;
                                Server.Instance.Logger.LogInformation("SmartWallAction Processed: WallId={WallId}, MonitorId={MonitorId}, ViewPosition={ViewPosition}, LayoutId={LayoutId}, Devices={Devices}", group.Key.Item1, monitorId, viewPosition, layoutId, string.Join("|", groupDeviceIds));

                                var callContext = Server.Instance.CreateServerServiceCallContextUserInfo();
                                var command = new VideoWallCommand(SmartWallCmdDatas.VideoWallId, monitorId, layoutId, viewPosition, groupDeviceIds.ToArray(), groupDeviceGroupIds);
                                CommandProcessor.ProcessAsync(command, callContext, _nullResponse);
                            }
                        }

                        // The delay sets the batching window: changes that arrive during the sleep
                        // are merged on the next pass.
                        Thread.Sleep(_processingDelay);
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                    // The exception is not rethrown, so only this worker ends. The finally block
                    // clears _isWorking, and the next EnqueueChange starts a new worker.
                    Server.Instance.Logger.LogError(e, "SmartWallCmdCommandManager: SmartWallAction pass failed.");
                }
                finally
                {
                    _isWorking = false;
                }
            }
        }
    }
}
