/*
 * Defines an exception for a pipeline that is not running, event argument types for received
 * media, overflow and plugin events, and PluginEntry, which wraps one IPlugin for one device.
 * PluginEntry keeps its own enabled and paused flags under syncObj and changes the plugin's
 * IsEnabled only when the combined state differs from it. Plugin events are queued under syncObj
 * and drained on background tasks that hold fireEventObj, so handlers run one batch at a time and
 * in the order the events arrived. Configuration, frame and delayed metadata calls go to the
 * plugin under the same lock as the state changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Plugins;
using PluginEventArgs = VideoOS.Common.Plugins.PluginEventArgs;

namespace VideoOS.Recorder.ObjectModel.Processors
{
    /// <summary>
    /// The protected constructor below is the one the runtime uses to deserialize this exception.
    /// </summary>
    [Serializable]
    public class Pipeline2NotRunningException : Exception
    {
        public Pipeline2NotRunningException()
        {
        }
        public Pipeline2NotRunningException(string message) : base(message)
        {
        }
        public Pipeline2NotRunningException(string message, Exception inner) : base(message, inner)
        {
        }
        protected Pipeline2NotRunningException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// All properties have private setters and are set only by the constructor, so an instance does
    /// not change after it is created.
    /// </summary>
    public class MediaReceivedEventArgs : EventArgs
    {
        public Guid DeviceId { get; private set; }
        public StreamHwid StreamHwid { get; private set; }
        public GenericFrame Frame { get; private set; }
        public UInt64 AverageFrameSize { get; private set; }
        public double ActualFps { get; private set; }
        public bool LivePipe { get; private set; }
        public bool RecPipe { get; private set; }

        public MediaReceivedEventArgs(Guid deviceId, StreamHwid streamHwid, GenericFrame frame, UInt64 averageFrameSize, double actualFps, bool livePipe, bool recPipe)
        {
            DeviceId = deviceId;
            StreamHwid = streamHwid;
            Frame = frame;
            AverageFrameSize = averageFrameSize;
            ActualFps = actualFps;
            LivePipe = livePipe;
            RecPipe = recPipe;
        }
    }

    public class OverflowEventArgs : EventArgs
    {
        public bool Overflow { get; private set; }
        public StreamHwid StreamHwid { get; private set; }

        public OverflowEventArgs(StreamHwid streamHwid, bool overflow)
        {
            StreamHwid = streamHwid;
            Overflow = overflow;
        }
    }

    public class PipelinePluginEventArgs : EventArgs
    {
        public Guid DeviceId { get; private set; }
        public Guid PluginId { get; private set; }
        public PluginEventArgs PluginEventArgs { get; private set; }

        /// <summary>
        /// Leaves PluginEventArgs null, so handlers must allow for a null value.
        /// </summary>
        public PipelinePluginEventArgs(Guid deviceId, Guid pluginId)
            : this(deviceId, pluginId, null)
        {
        }

        public PipelinePluginEventArgs(Guid deviceId, Guid pluginId, PluginEventArgs pluginEventArgs)
        {
            DeviceId = deviceId;
            PluginId = pluginId;
            PluginEventArgs = pluginEventArgs;
        }
    }

    internal class PluginEntry
    {
        private Guid deviceId;
        private IPlugin plugin;

        /// <summary>
        /// Plugin identifier.
        /// </summary>
        public Guid PluginId { get; private set; }

        /// <summary>
        /// Processing order.
        /// </summary>
        public int ProcessOrder { get; set; }

        /// <summary>
        /// The plugin has been enabled.
        /// </summary>
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// The plugin has been paused.
        /// </summary>
        public bool IsPaused { get; private set; }

        /// <summary>
        /// Reads both flags inside one lock, so the result never mixes an old flag with a new one
        /// from a concurrent Enable or Pause.
        /// </summary>
        public bool IsRunning
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                lock (syncObj)
                    return IsEnabled && !IsPaused;
            }
        }

        public event EventHandler<PipelinePluginEventArgs> PluginEvent;
        private object syncObj = new object();
        /// <summary>
        /// Kept apart from syncObj so that handlers run without syncObj held, and ProcessFrame or
        /// state changes can proceed while events are delivered.
        /// </summary>
        private object fireEventObj = new object();
        /// <summary>
        /// Touched only while syncObj is held.
        /// </summary>
        private Queue<PipelinePluginEventArgs> eventQueue = new Queue<PipelinePluginEventArgs>();

        public PluginEntry(Guid deviceId, Guid pluginId, IPlugin plugin)
        {
            this.deviceId = deviceId;
            this.plugin = plugin;
            IsEnabled = false;
            IsPaused = false;
            PluginId = pluginId;
            ProcessOrder = 0;

            this.plugin.PluginEvent += OnPluginEvent;
        }

        private void OnPluginEvent(object sender, PluginEventArgs e)
        {
            // syncObj is re-entrant, so a plugin that raises an event on the same thread inside
            // ProcessFrame can still enqueue it without deadlock.
            lock (syncObj)
                eventQueue.Enqueue(new PipelinePluginEventArgs(deviceId, PluginId, e));
            // Each event starts a task, but any task drains everything queued so far. If events A
            // and B are queued before the first task runs, that task fires both and the second
            // finds the queue empty. Because draining happens while fireEventObj is held, the
            // overall firing order matches the queue order.
            Task.Factory.StartNew(() =>
                {
                    lock (fireEventObj)
                    {
                        List<PipelinePluginEventArgs> list = new List<PipelinePluginEventArgs>();
                        // Copies the events out and releases syncObj before any handler is
                        // invoked.
                        lock (syncObj)
                        {
                            while (eventQueue.Count > 0)
                                list.Add(eventQueue.Dequeue());
                        }

                        for (int i = 0; i < list.Count; i++)
                        {
                            PipelinePluginEventArgs pipelinePluginEventArgs = list[i];
                            try
                            {
                                // Copying the delegate to a local prevents an unsubscribe between
                                // the null check and the call from causing a
                                // NullReferenceException.
                                var handler = PluginEvent;
                                handler?.Invoke(this, pipelinePluginEventArgs);
                            }
                            catch (OutOfMemoryException)
                            {
                                // Rethrowing ends the loop, so events later in this batch are not
                                // delivered. Other exceptions are swallowed so that the remaining
                                // events still fire.
                                throw;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Returns early on a repeated call, so the plugin is not touched again.
        /// </summary>
        public void Enable()
        {
            lock (syncObj)
            {
                if (IsEnabled)
                    return;
                IsEnabled = true;

                UpdatePluginState();
            }
        }

        public void Disable()
        {
            lock (syncObj)
            {
                if (!IsEnabled)
                    return;

                IsEnabled = false;

                UpdatePluginState();
            }
        }

        /// <summary>
        /// Pause is independent of Enable. For example, if the entry is disabled and then paused, a
        /// later Enable still leaves the plugin off until Resume is called.
        /// </summary>
        public void Pause()
        {
            lock (syncObj)
            {
                if (IsPaused)
                    return;
                IsPaused = true;

                UpdatePluginState();
            }
        }

        public void Resume()
        {
            lock (syncObj)
            {
                if (!IsPaused)
                    return;
                IsPaused = false;
                UpdatePluginState();
            }
        }

        /// <summary>
        /// Callers hold syncObj. The plugin is on only when the entry is enabled and not paused.
        /// For example, enabled with paused set turns the plugin off.
        /// </summary>
        private void UpdatePluginState()
        {
            if (IsEnabled && !IsPaused)
            {
                // Only enable if not already enabled
                if (plugin.IsEnabled == false)
                {
                    plugin.IsEnabled = true;
                }
            }
            else
            {
                // Only disable if not already disabled.
                if (plugin.IsEnabled)
                {
                    plugin.IsEnabled = false;
                }
            }
        }

        public void SetConfiguration(string xmlConfig)
        {
            // Sharing syncObj with ProcessFrame keeps a new configuration from being applied in
            // the middle of a frame.
            lock (syncObj)
                plugin.SetConfiguration(xmlConfig);
        }

        public void ProcessFrame(IFrame frame)
        {
            // Calls are serialized with state changes and configuration. A slow plugin therefore
            // blocks Enable, Pause and IsRunning until it returns.
            lock (syncObj)
                plugin.ProcessFrame(frame);
        }

        public void AddMetadataDelayed(IFrame[] frames)
        {
            lock (syncObj)
                plugin.AddMetadataDelayed(frames);
        }
    }
}
