/*
 * Contract for looking up hardware and devices by id, or a device by track id. Some lookups return
 * the IDevice interface and others the concrete Device type, with filtered variants for started or
 * enabled devices. It also raises events for device start, stop, removal, state changes and
 * received media.
 */
using System;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for device provider functionality
    /// </summary>
    internal interface IDeviceProvider
    {
        IHardware GetHardware(Guid hardwareId);
        IDevice GetDevice(Guid deviceId);
        IDevice GetDeviceByTrackId(Guid trackId);

        IDevice GetStartedIDevice(Guid deviceId);

        IDevice GetEnabledIDevice(Guid deviceId);

        Device GetDeviceInstance(Guid deviceId);

        Device GetEnabledDevice(Guid deviceId);

        Device GetStartedDevice(Guid deviceId);

        IDeviceInfo GetDeviceInfo(Guid deviceId);

        IHardware[] GetAllHardware();

        event EventHandler<DeviceEventArgs> DeviceStarted;
        event EventHandler<DeviceEventArgs> DeviceStopped;
        event EventHandler<DeviceEventArgs> DeviceRemoved;
        event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        event EventHandler<MediaReceivedEventArgs> MediaReceivedEvent;
    }
}
