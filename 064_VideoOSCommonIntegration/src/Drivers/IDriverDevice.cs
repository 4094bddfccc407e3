using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// A device of a hardware driver, known by its id.
    /// </summary>
    public interface IDriverDevice : IDisposable
    {
        Guid Id { get; }

        Definition.DeviceHwid Hwid { get; }

        string DeviceType { get; }

        string SettingsAsXml { get; }

        IDeviceMetaDataLookup MetaDataLookup { get; set; }

        // What the recording server (221) does with a driver's device: its log, its events, its
        // index on the hardware, starting and stopping it, its feed, new settings and custom commands.
        IDeviceLog Log { get; set; }

        event EventHandler<DriverEventArgs> DeviceDriverEvent;

        int Index { get; }

        void Start();

        void Stop();

        void StartFeed();

        void StopFeed();

        void UpdateSettings(string settingsXml);

        string CustomCommandWithResponse(string command, string parameter);
    }

    /// <summary>
    /// The settings of one device that a hardware driver is loaded with.
    /// </summary>
    public interface IDeviceSetupInfo
    {
        Guid DeviceId { get; }

        Definition.DeviceHwid Hwid { get; }

        string SettingsXml { get; }
    }

    /// <summary>
    /// Reports that a driver proxy has become unavailable.
    /// </summary>
    public interface IDriverProxyEvents
    {
        event EventHandler<DriverProxyEventArgs> DriverProxyUnavailable;
    }
}
