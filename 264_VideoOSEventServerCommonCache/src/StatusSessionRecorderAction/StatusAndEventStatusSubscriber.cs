/*
 * Keeps one status session subscribed to the device, event and hardware status of a recording
 * server, redoing all three subscriptions whenever the shared event id list reports a newer update
 * time than the last one handled. Device ids come from every device category of the recorder info
 * plus the disabled devices of this recorder. Hardware ids come from the recorder info plus the
 * disabled hardware of this recorder. The event subscription is sent even when the list is empty,
 * while the device and hardware subscriptions are skipped when no ids are found.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.ConfigRestApi.Client;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.EventServer.Common.Cache.StatusSessionRecorderAction
{
    internal sealed class StatusAndEventStatusSubscriber
    {
        #region members
        private readonly RecorderStatusService2Central _recorderStatusServiceCentral;
        private readonly IStatusSessionServer _statusSessionServer;
        private readonly Guid _sessionId;
        private readonly RecorderInfo _recorderInfo;
        private readonly Guid _recordingServerId;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first ShouldUpdate returns true as soon as the event
        /// list holds any later update time.
        /// </summary>
        private DateTime _lastEventIDsUpdate;
        private readonly IEventIdList _eventIds;
        #endregion

        public StatusAndEventStatusSubscriber(
            Guid sessionId,
            Guid recordingServerId,
            RecorderInfo recorderInfo,
            IEventIdList eventIds,
            RecorderStatusService2Central recorderStatusServiceCentral,
            IStatusSessionServer statusSessionServer)
        {
            _sessionId = sessionId;
            _recorderInfo = recorderInfo;
            _eventIds = eventIds;
            _recorderStatusServiceCentral = recorderStatusServiceCentral;
            _statusSessionServer = statusSessionServer;
            _recordingServerId = recordingServerId;
        }

        public bool ShouldUpdate()
        {
            // A strict comparison, so an unchanged LastEventIdsUpdate never triggers a second
            // resubscription.
            return _eventIds.LastEventIdsUpdate.CompareTo(_lastEventIDsUpdate) > 0;
        }

        /// <summary>
        /// Updates status subscription of event and devices of recording server.
        /// </summary>
        public void Update()
        {
            // The update time is recorded before subscribing, so if a subscribe call throws, the
            // same update time is not retried.
            _lastEventIDsUpdate = _eventIds.LastEventIdsUpdate;

            SubscribeRecorderDevicesStatus();
            SubscribeRecorderEventsStatus();
            SubscribeRecorderHardwareStatus();
        }

        /// <summary>
        /// Subscribe to hardware on recording server
        /// </summary>   
        private void SubscribeRecorderHardwareStatus()
        {
            Guid[] hardwareIds = GetAllRecorderHardwareIds().ToArray();
            if (hardwareIds.Length > 0)
                _recorderStatusServiceCentral.SubscribeHardwareStatus(_sessionId, hardwareIds);
        }

        /// <summary>
        /// Subscribe to events on recording server
        /// </summary>   
        private void SubscribeRecorderEventsStatus()
        {
            // The keys of the recorder event id dictionary are sent as is, even if the dictionary
            // is empty.
            _recorderStatusServiceCentral.SubscribeEventStatus(
                _sessionId,
                _eventIds.RecorderEventIds.Keys.ToArray());
        }

        /// <summary>
        /// Subscribe to devices on recording server
        /// </summary>   
        private void SubscribeRecorderDevicesStatus()
        {
            var deviceIds = GetAllRecorderDeviceIds();
            if (deviceIds.Length > 0)
                _recorderStatusServiceCentral.SubscribeDeviceStatus(_sessionId, deviceIds);
        }

        private Guid[] GetAllRecorderDeviceIds()
        {
            List<Guid> deviceIds = new List<Guid>();
            // With null recorder info, only disabled devices are subscribed. Ids are not
            // de-duplicated across categories.
            if (_recorderInfo != null)
            {
                foreach (CameraInfo device in _recorderInfo.Cameras)
                    deviceIds.Add(device.DeviceId);
                foreach (InputInfo device in _recorderInfo.Inputs)
                    deviceIds.Add(device.DeviceId);
                foreach (OutputInfo device in _recorderInfo.Outputs)
                    deviceIds.Add(device.DeviceId);
                foreach (MicrophoneInfo device in _recorderInfo.Microphones)
                    deviceIds.Add(device.DeviceId);
                foreach (SpeakerInfo device in _recorderInfo.Speakers)
                    deviceIds.Add(device.DeviceId);
                foreach (MetadataDeviceInfo device in _recorderInfo.MetadataDevices)
                    deviceIds.Add(device.DeviceId);
            }
            foreach (var device in GetAllRecorderDisabledDevices())
                deviceIds.Add(device);

            return deviceIds.ToArray();
        }

        private ReadOnlyCollection<Guid> GetAllRecorderHardwareIds()
        {
            List<Guid> hardwareIds = new List<Guid>();

            // With null recorder info, the list stays empty and only disabled hardware of this
            // recorder is added.
            if (_recorderInfo != null)
                hardwareIds = new List<HardwareInfo>(_recorderInfo.Hardware).ConvertAll(x => x.HardwareId);

            hardwareIds.AddRange(
                _statusSessionServer.DisabledHardwareProvider.GetHardwareByRs(_recordingServerId)
                .Select(hw => hw.Id));

            return hardwareIds.AsReadOnly();
        }

        private IEnumerable<Guid> GetAllRecorderDisabledDevices()
        {
            // Reads the disabled device info while holding a lock on the session server's
            // ConfigurationInfo object.
            lock (_statusSessionServer.ConfigurationInfo)
            {
                var disabledInfo = _statusSessionServer.DisabledDeviceInfo;

                if (disabledInfo != null)
                {
                    // Keeps only disabled devices whose RecorderId matches this recording server.
                    // With no disabled info, an empty list is returned.
                    return disabledInfo
                        .Where(d => d.RecorderId == _recordingServerId)
                        .Select(g => g.DeviceId);
                }

                return new List<Guid>();
            }
        }
    }
}
