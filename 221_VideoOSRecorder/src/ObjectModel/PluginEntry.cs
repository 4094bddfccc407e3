/*
 * Wraps one plugin for one device. It keeps its own IsEnabled and IsPaused flags and turns the
 * plugin on only while it is enabled and not paused. State changes, configuration and frame calls
 * all take syncObj, so they never overlap inside the plugin. Plugin events are wrapped with the
 * device and plugin ids, queued, and raised as PluginEvent from a background task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Plugins;
using PluginEventArgs = VideoOS.Common.Plugins.PluginEventArgs;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class PluginEntry
    {
        /// <summary>
        /// Guards IsEnabled and IsPaused and every call into the plugin.
        /// </summary>
        private readonly object syncObj = new object();
        /// <summary>
        /// Allows one drain at a time. Because each drain empties the queue before firing, events
        /// are raised in the order the plugin raised them.
        /// </summary>
        private readonly object fireEventObj = new object();

        private readonly Queue<PipelinePluginEventArgs> eventQueue = new Queue<PipelinePluginEventArgs>();

        public event EventHandler<PipelinePluginEventArgs> PluginEvent;

        private Guid deviceId;
        private IPlugin plugin;

        public Guid PluginId { get; private set; }
        public int ProcessOrder { get; set; }
        public bool IsEnabled { get; private set; }
        public bool IsPaused { get; private set; }

        public bool IsRunning
        {
            [DebuggerStepThrough]
            get { lock (syncObj) return IsEnabled && !IsPaused; }
        }

        public PluginEntry(Guid deviceId, Guid pluginId, IPlugin plugin)
        {
            this.deviceId = deviceId;
            this.plugin = plugin;
            IsEnabled = false;
            IsPaused = false;
            PluginId = pluginId;
            ProcessOrder = 0;
            // Subscribed once here, so plugin events are forwarded even while the entry is
            // disabled or paused.
            this.plugin.PluginEvent += OnPluginEvent;
        }

        /// <summary>
        /// Events are queued and fired on a task, so the plugin's own thread is never blocked by
        /// handlers. This enqueue and the drain below both lock eventQueue.
        /// </summary>
        private void OnPluginEvent(object sender, PluginEventArgs e)
        {
            lock (eventQueue)
                eventQueue.Enqueue(new PipelinePluginEventArgs(deviceId, PluginId, e));
            // One task is started per event, but the first task to get fireEventObj fires
            // everything queued so far. Later tasks may find the queue empty and fire nothing.
            Task.Factory.StartNew(() =>
            {
                lock (fireEventObj)
                {
                    // Create a copy of the queue inside the one thread lock outside sync-object
                    List<PipelinePluginEventArgs> list = new List<PipelinePluginEventArgs>();
                    lock (eventQueue)
                    {
                        while (eventQueue.Count > 0)
                            list.Add(eventQueue.Dequeue());
                    }
                    // Now fire the events
                    for (int i = 0; i < list.Count; i++)
                    {
                        var pluginEvent = list[i];
                        // An exception from a handler other than OutOfMemoryException is
                        // swallowed, so the remaining events in the batch still fire.
                        try
                        {
                            PluginEvent?.Invoke(this, pluginEvent);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Repeated calls return early and do not touch the plugin; Disable, Pause and Resume
        /// behave the same way.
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
        /// Runs with syncObj held and writes plugin.IsEnabled only when it differs. For example,
        /// enabled then paused writes false, and resuming writes true again.
        /// </summary>
        private void UpdatePluginState()
        {
            if (IsEnabled && !IsPaused)
            {
                if (!plugin.IsEnabled)
                    plugin.IsEnabled = true;
            }
            else
            {
                if (plugin.IsEnabled)
                    plugin.IsEnabled = false;
            }
        }

        public void SetConfiguration(string xmlConfig)
        {
            lock (syncObj)
            {
                plugin.SetConfiguration(xmlConfig);
            }
        }

        /// <summary>
        /// Runs under syncObj, so a slow plugin here also delays Enable, Pause and SetConfiguration
        /// calls on this entry.
        /// </summary>
        public void ProcessFrame(IFrame frame)
        {
            lock (syncObj)
            {
                plugin.ProcessFrame(frame);
            }
        }

        public void AddMetadataDelayed(IFrame[] frames)
        {
            lock (syncObj)
            {
                plugin.AddMetadataDelayed(frames);
            }
        }
    }
}
