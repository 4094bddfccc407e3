/*
 * Keeps one session's subscribed device, hardware and event ids and a queue of status records that
 * a poller drains. The subscribe methods replace a whole set and queue the current state of each
 * known device or hardware as a non-change record. The Add methods receive change notifications
 * and queue only those whose id or event type is subscribed. Every queued record gets the next
 * sequence number and wakes pollers blocked in GetStatus on the shared lock. Device and hardware
 * records are remembered per id so that later changes can be filtered against them, and Dispose
 * stops queuing and releases waiting pollers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Rules.Interfaces;
using DeviceState = VideoOS.Recorder.ObjectModel.DeviceState;
using RegisteredDeviceType = VideoOS.Common.Integration.Configuration.RegisteredDeviceType;

namespace VideoOS.Recorder
{
    /// <summary>
    /// One status session of the <see cref="StatusManager"/>: keeps the devices, hardware and events
    /// that its client subscribed to, queues their changes (a device or hardware change only when
    /// the consumer finds it relevant against the last state sent) and hands the queue out on each
    /// poll, waiting up to the poll's timeout for something to report.
    /// </summary>
    internal sealed class StatusHandler : IDisposable
    {
        /// <summary>
        /// Guards every collection and flag below, and is also the monitor that GetStatus waits on
        /// and Enqueue pulses, so waits and pulses must use this same object.
        /// </summary>
        private readonly object _lock = new object();
        private readonly DriverManager _driverManager;
        private readonly IStatusConsumer _statusConsumer;
        private readonly StatusManager _statusManager;
        private readonly HashSet<Guid> _deviceIds = new HashSet<Guid>();
        private readonly HashSet<Guid> _hardwareIds = new HashSet<Guid>();
        private readonly HashSet<Guid> _eventIds = new HashSet<Guid>();
        /// <summary>
        /// Holds the last record queued per device or hardware id, which EnqueueIfRelevant compares
        /// against; event and configuration records are queued with Guid.Empty and never enter it.
        /// </summary>
        private readonly Dictionary<Guid, StatusBase> _lastStatus = new Dictionary<Guid, StatusBase>();
        /// <summary>
        /// Holds the records waiting for the next poll, in sequence order; GetStatus drains all of
        /// them at once.
        /// </summary>
        private readonly List<StatusBase> _pending = new List<StatusBase>();
        private bool _configurationSubscribed;
        /// <summary>
        /// Incremented before use, so the first record gets 1; one counter is shared by every
        /// record kind of the session.
        /// </summary>
        private int _sequenceNo;
        private bool _disposed;

        public StatusHandler(Guid statusHandleId, DriverManager driverManager, IStatusConsumer statusConsumer, StatusManager statusManager)
        {
            StatusHandleId = statusHandleId;
            _driverManager = driverManager;
            _statusConsumer = statusConsumer;
            _statusManager = statusManager;
            // Starts the idle clock at creation, so a session that is never polled still has a
            // time to age from.
            LastRequestTime = DateTime.UtcNow;
        }

        public Guid StatusHandleId { get; }

        /// <summary>
        /// The time (UTC) of the session's last poll or subscription; the manager ends sessions that
        /// have not been polled for a while.
        /// </summary>
        public DateTime LastRequestTime { get; private set; }

        /// <summary>
        /// True while the session subscribes to at least one event.
        /// </summary>
        public bool SubscribedEvents { get; private set; }

        /// <summary>
        /// Maps the registry's device type to the matching status record; any other type yields
        /// null, and callers then skip the device. isChange is false for a snapshot taken on
        /// subscribing and true for a change notification.
        /// </summary>
        public static DeviceStatusBase CreateDeviceStatus(DeviceTypeEnum deviceType, DeviceState deviceState, Guid deviceId, bool isChange)
        {
            switch (deviceType)
            {
                case DeviceTypeEnum.Camera: return new CameraDeviceStatus(deviceState, deviceId, isChange);
                case DeviceTypeEnum.Microphone: return new MicrophoneDeviceStatus(deviceState, deviceId, isChange);
                case DeviceTypeEnum.Speaker: return new SpeakerDeviceStatus(deviceState, deviceId, isChange);
                case DeviceTypeEnum.Metadata: return new MetadataDeviceStatus(deviceState, deviceId, isChange);
                case DeviceTypeEnum.Input: return new InputDeviceStatus(deviceState, deviceId, isChange);
                case DeviceTypeEnum.Output: return new OutputDeviceStatus(deviceState, deviceId, isChange);
                default: return null;
            }
        }

        public static HardwareStatus CreateHardwareStatus(HardwareState hardwareState, Guid hardwareId, bool isChange)
        {
            return new HardwareStatus(hardwareState, hardwareId, isChange);
        }

        public void SubscribeDeviceStatus(Guid[] deviceIds)
        {
            // States are read from the driver manager before the lock is taken, so device queries
            // don't run while pollers and change notifications wait on it.
            var states = new List<StatusBase>();
            // A null array counts as empty, which clears the subscription.
            foreach (Guid deviceId in deviceIds ?? Array.Empty<Guid>())
            {
                // Ids with no device instance or with an unmapped type are still subscribed below,
                // but they get no initial record.
                Device device = _driverManager.GetDeviceInstance(deviceId);
                if (device != null)
                {
                    DeviceStatusBase status = CreateDeviceStatus(RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType), device.GetState(), deviceId, false);
                    if (status != null)
                    {
                        states.Add(status);
                    }
                }
            }
            lock (_lock)
            {
                // Replaces rather than adds, so the new array is the whole subscription; ids
                // dropped here stop receiving changes but keep their entry in _lastStatus.
                _deviceIds.Clear();
                _deviceIds.UnionWith(deviceIds ?? Array.Empty<Guid>());
                foreach (StatusBase status in states)
                {
                    // Enqueue rather than EnqueueIfRelevant: the snapshot is always sent and
                    // becomes the baseline for later changes, even when it equals the previous
                    // one.
                    Enqueue(((DeviceStatusBase)status).DeviceId, status);
                }
                LastRequestTime = DateTime.UtcNow;
            }
        }

        public void SubscribeHardwareStatus(Guid[] hardwareIds)
        {
            // Follows the device pattern: states are read outside the lock, and the set is
            // replaced and the snapshots queued unfiltered inside it.
            var states = new List<HardwareStatus>();
            foreach (Guid hardwareId in hardwareIds ?? Array.Empty<Guid>())
            {
                IHardware hardware = _driverManager.GetHardware(hardwareId);
                if (hardware != null)
                {
                    states.Add(CreateHardwareStatus(hardware.RetrieveState(), hardwareId, false));
                }
            }
            lock (_lock)
            {
                _hardwareIds.Clear();
                _hardwareIds.UnionWith(hardwareIds ?? Array.Empty<Guid>());
                foreach (HardwareStatus status in states)
                {
                    Enqueue(status.HardwareId, status);
                }
                LastRequestTime = DateTime.UtcNow;
            }
        }

        public void SubscribeEventStatus(Guid[] eventIds)
        {
            lock (_lock)
            {
                _eventIds.Clear();
                _eventIds.UnionWith(eventIds ?? Array.Empty<Guid>());
                LastRequestTime = DateTime.UtcNow;
            }
            // Refreshes SubscribedEvents from the new set, so an empty or null array makes it
            // false.
            CalculateSubscriptionState();
        }

        public void SubscribeConfigurationStatus(bool subscribe)
        {
            lock (_lock)
            {
                // Subscribing queues nothing itself; only later AddConfigChanged calls produce
                // records while this is true.
                _configurationSubscribed = subscribe;
                LastRequestTime = DateTime.UtcNow;
            }
        }

        public void CalculateSubscriptionState()
        {
            lock (_lock)
            {
                SubscribedEvents = _eventIds.Count > 0;
            }
        }

        public void AddDeviceState(DeviceStateChangedEventArgs e)
        {
            lock (_lock)
            {
                // Notifications for unsubscribed devices or without a state are ignored; the
                // device type comes from the notification, not from the driver manager.
                if (_deviceIds.Contains(e.DeviceID) && e.State != null)
                {
                    DeviceStatusBase status = CreateDeviceStatus(RegisteredDeviceType.GetDeviceTypeEnum(e.DeviceType), e.State, e.DeviceID, true);
                    if (status != null)
                    {
                        // Queued only when there is no baseline yet or when the consumer judges
                        // the change relevant against the last record queued for this device.
                        EnqueueIfRelevant(e.DeviceID, status);
                    }
                }
            }
        }

        public void AddHardwareState(HardwareStateChangedEventArgs e)
        {
            lock (_lock)
            {
                if (_hardwareIds.Contains(e.HardwareId) && e.State != null)
                {
                    EnqueueIfRelevant(e.HardwareId, CreateHardwareStatus(e.State, e.HardwareId, true));
                }
            }
        }

        public void AddEvent(TriggerEventEventArgs e)
        {
            TriggerEvent triggerEvent = e.TriggerEvent;
            lock (_lock)
            {
                // Events are matched by their event type id, not by their source; a null trigger
                // event is ignored.
                if (triggerEvent == null || !_eventIds.Contains(triggerEvent.EventTypeId))
                {
                    return;
                }
                // Each metadata value is flattened to its inner Value, so a null value becomes a
                // null string; missing metadata becomes an empty array rather than null.
                KeyValue[] metadata = triggerEvent.MetaData == null
                    ? Array.Empty<KeyValue>()
                    : triggerEvent.MetaData.Select(m => new KeyValue { Key = m.Key, Value = m.Value?.Value }).ToArray();
                // Guid.Empty keeps events out of _lastStatus, so every matching event is queued
                // with no relevance filter.
                Enqueue(Guid.Empty, new EventStatus { Time = triggerEvent.Time, EventId = triggerEvent.EventTypeId, SourceId = triggerEvent.SourceId, Metadata = metadata });
            }
        }

        public void AddConfigChanged(DateTime time)
        {
            lock (_lock)
            {
                if (_configurationSubscribed)
                {
                    Enqueue(Guid.Empty, new ConfigurationChangedStatus { Time = time });
                }
            }
        }

        /// <summary>
        /// Returns what was queued since the last poll; with nothing queued, waits up to timeoutMs
        /// for a change and returns an empty status if none comes.
        /// </summary>
        public Status GetStatus(int timeoutMs)
        {
            var status = new Status();
            lock (_lock)
            {
                LastRequestTime = DateTime.UtcNow;
                // A negative timeout counts as zero, so the call then returns at once with
                // whatever is queued; a timeoutMs of 5000 puts the deadline five seconds after
                // now.
                DateTime end = DateTime.UtcNow.AddMilliseconds(Math.Max(0, timeoutMs));
                // Loops because another poller of the same session may drain the queue first after
                // a pulse. The remaining time is recomputed from the fixed deadline each round:
                // with 5000 ms set and 1200 already spent, it waits at most 3800 more. Disposal
                // ends the wait at once.
                while (_pending.Count == 0 && !_disposed)
                {
                    int wait = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    // Monitor.Wait releases the lock while waiting so that Enqueue can add
                    // records; false means the time ran out, and the possibly empty status is
                    // returned.
                    if (wait <= 0 || !Monitor.Wait(_lock, wait))
                    {
                        break;
                    }
                }
                foreach (StatusBase item in _pending)
                {
                    status.AddStatus(item);
                }
                _pending.Clear();
                // Set again after the wait, so idle time counts from the end of a long poll rather
                // than from its start.
                LastRequestTime = DateTime.UtcNow;
            }
            return status;
        }

        public void Dispose()
        {
            lock (_lock)
            {
                // From here on Enqueue drops every record, and waiting pollers wake and return
                // empty.
                _disposed = true;
                _pending.Clear();
                Monitor.PulseAll(_lock);
            }
        }

        private void EnqueueIfRelevant(Guid id, StatusBase status)
        {
            // The first record for an id is always queued; later ones go through the consumer's
            // comparison with the last record queued, whether or not a poll has collected it yet.
            if (!_lastStatus.TryGetValue(id, out StatusBase last) || _statusConsumer.IsChangesRelevant(last, status))
            {
                Enqueue(id, status);
            }
        }

        private void Enqueue(Guid id, StatusBase status)
        {
            if (_disposed)
            {
                return;
            }
            // Numbers are assigned under the lock, so they rise strictly in queue order within the
            // session.
            status.SequenceNo = ++_sequenceNo;
            if (id != Guid.Empty)
            {
                _lastStatus[id] = status;
            }
            _pending.Add(status);
            // Wakes every poller blocked in GetStatus, though only the first to run will find the
            // records.
            Monitor.PulseAll(_lock);
        }
    }
}
