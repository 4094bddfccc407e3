extern alias Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Central.Util;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi;

using BuiltInEventTypes = Integration::VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes;

namespace VideoOS.Event.Server.Communication.Corporate
{
    using Event = VideoOS.EventServer.Events.Domain.Entity.Event;

    /// <summary>
    /// Class that is responsible for pushing the initial state for device and hardware onto the corporate event bus.
    /// </summary>
    internal sealed class InitialItemStatusPusher : IEventPusher, IDisposable
    {
        /// <summary>
        /// Raises InitialStatusReceived; the handler is attached in the constructor and detached
        /// again in Dispose.
        /// </summary>
        private readonly IInitialStatusNotifier _initialStatusNotifier;
        private readonly ITypeConverter _typeConverter;

        private readonly SubscribersHandler<IEventReceiver> _subscribersHandler = new SubscribersHandler<IEventReceiver>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="initialStatusNotifier">The initial status notifier.</param>
        /// <param name="typeConverter">The type converter upon which the FQIDs shall be resolved.</param>
        public InitialItemStatusPusher(IInitialStatusNotifier initialStatusNotifier, ITypeConverter typeConverter)
        {
            _initialStatusNotifier = initialStatusNotifier ?? throw new ArgumentNullException(nameof(initialStatusNotifier));
            _typeConverter = typeConverter ?? throw new ArgumentNullException(nameof(typeConverter));

            // Subscribing here means statuses can arrive as soon as construction ends, before any
            // receiver has subscribed; a batch with no subscribers is not kept for later.
            _initialStatusNotifier.InitialStatusReceived += OnInitialStatusReceived;
        }

        /// <summary>
        /// Every accepted status goes out as one Push call per subscriber, not one call per item.
        /// </summary>
        private void OnInitialStatusReceived(object sender, Status status)
        {
            //Combine normal and hardware status into one object type
            Event[] events = GetInitialStatusItems(status).Select(GetCommunicationEvent).Where(e => e != null).ToArray();
            //And send an event with every attribute in the batch, so the receiver only gets a single event containing the batch
            if (events.Length != 0)
            {
                // Skipped for an empty array, so subscribers never get an empty push.
                _subscribersHandler.Notify(subscriber => { subscriber.Push(events); });
            }
        }
        /// <summary>
        /// Device statuses come first in a fixed order (camera, input, metadata, microphone,
        /// output, speaker) and hardware statuses last; this order is kept in the pushed array.
        /// </summary>
        private static List<ItemStatusContainer> GetInitialStatusItems(Status status)
        {
            List<DeviceStatusBase> devices = new List<DeviceStatusBase>();
            // AddRange throws on a null array, so every status array must be present, even if
            // empty.
            devices.AddRange(status.CameraDeviceStatusArray);
            devices.AddRange(status.InputDeviceStatusArray);
            devices.AddRange(status.MetadataDeviceStatusArray);
            devices.AddRange(status.MicrophoneDeviceStatusArray);
            devices.AddRange(status.OutputDeviceStatusArray);
            devices.AddRange(status.SpeakerDeviceStatusArray);

            List<ItemStatusContainer> items = new List<ItemStatusContainer>();
            // only add statuses where IsChange == false, since client expect initial state (IsChange == true are only changes that has happened since last messages)
            items.AddRange(devices.Where(device => !device.IsChange).Select(device => new ItemStatusContainer
            {
                Source = device.DeviceId,
                Enabled = device.Enabled,
                NotLicensed = device.ErrorNotLicensed,
                Error = device.Error,
                Started = device.Started,
                Time = device.Time, // Not really correct to set event time, but accepted by clients.
                IsHardware = false
            }));

            // only add statuses where IsChange == false, since client expect initial state (IsChange == true are only changes that has happened since last messages)
            items.AddRange(status.HardwareStatusArray.Where(hardware => !hardware.IsChange).Select(hardware => new ItemStatusContainer
            {
                Source = hardware.HardwareId,
                Enabled = hardware.Enabled,
                NotLicensed = hardware.ErrorNotLicensed,
                Error = hardware.Error,
                Started = hardware.Started,
                Time = hardware.Time, // Not really correct to set event time, but accepted by clients.
                IsHardware = true
            }));

            // Enabled is copied but never read when the event is built, so it has no effect on the
            // event type.
            return items;
        }

        /// <summary>
        /// Returns null when the source id cannot be resolved to an FQID. The caller drops these
        /// nulls, so the pushed array holds no null entries.
        /// </summary>
        private Event GetCommunicationEvent(ItemStatusContainer itemStatus)
        {
            VideoOS.Platform.FQID fqid = _typeConverter.GetFQID(itemStatus.Source);
            if (fqid == null)
            {
                return null;
            }
            // Guid.Empty is used as the event id, so these events carry no unique id.
            return new Event
            {
                Id = Guid.Empty,
                EventSource = fqid,
                EventType = new EventType
                {
                    Id = GetEventType(itemStatus),
                    StateGroupId = GetStateGroup(itemStatus),
                },
                Timestamp = itemStatus.Time
            };
        }

        /// <summary>
        /// The checks run in priority order: not licensed, then error, then started, else stopped.
        /// For example, an item that is both in error and started maps to a communication error.
        /// </summary>
        private static Guid GetEventType(ItemStatusContainer itemStatus)
        {
            // License removal wins for both devices and hardware; there is no hardware-specific
            // license event.
            if (itemStatus.NotLicensed)
            {
                return BuiltInEventTypes.EventIDs.DeviceLicenseRemoved;
            }
            if (itemStatus.Error)
            {
                if (!itemStatus.IsHardware)
                {
                    return BuiltInEventTypes.EventIDs.CommunicationError;
                }
                return BuiltInEventTypes.EventIDs.HardwareCommunicationError;
            }
            if (itemStatus.Started)
            {
                if (!itemStatus.IsHardware)
                {
                    return BuiltInEventTypes.EventIDs.CommunicationStarted;
                }
                return BuiltInEventTypes.EventIDs.HardwareCommunicationStarted;
            }

            if (!itemStatus.IsHardware)
            {
                return BuiltInEventTypes.EventIDs.CommunicationStopped;
            }
            return BuiltInEventTypes.EventIDs.HardwareCommunicationStopped;
        }

        /// <summary>
        /// The state group only depends on whether the item is hardware, so every event for the
        /// same item shares one group.
        /// </summary>
        private static Guid GetStateGroup(ItemStatusContainer itemStatus)
        {
            if (!itemStatus.IsHardware)
            {
                return BuiltInEventTypes.StateGroupIDs.DeviceCommunicationStateGroup;
            }
            return BuiltInEventTypes.StateGroupIDs.HardwareCommunicationStateGroup;
        }

        /// <summary> Subscribes an event receiver.</summary>
        /// <param name="eventReceiver">The event receiver.</param>
        /// <returns>
        /// Returns true if subscription was successful. Returns false if the <paramref name="eventReceiver"/> was already subscribed.
        /// </returns>
        public bool SubscribeEventReceiver(IEventReceiver eventReceiver)
            => _subscribersHandler.Subscribe(eventReceiver);

        /// <summary> Unsubscribes an event receiver.</summary>
        /// <param name="eventReceiver">The event receiver.</param>
        /// <returns>
        /// Returns true if unsubscription was successful. Returns false if the <paramref name="eventReceiver"/> was not subscribed.
        /// </returns>
        public bool UnsubscribeEventReceiver(IEventReceiver eventReceiver)
            => _subscribersHandler.Unsubscribe(eventReceiver);

        public void Dispose()
        {
            _initialStatusNotifier.InitialStatusReceived -= OnInitialStatusReceived;
            // Detaching the handler first stops new pushes from arriving while the subscriber list
            // is being disposed.
            _subscribersHandler?.Dispose();
        }

        private class ItemStatusContainer
        {
            public Guid Source { get; set; }
            public bool Started { get; set; }
            public bool NotLicensed { get; set; }
            public bool Error { get; set; }
            public bool Enabled { get; set; }
            public DateTime Time { get; set; }
            public bool IsHardware { get; set; }
        }
    }
}
