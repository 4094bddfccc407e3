/*
 * Builds the settings for a replacement piece of hardware and works out how its devices line up
 * with the devices of the hardware being replaced. ReplaceHardwareLocals derives the new
 * hardware's settings, audit text, name and sorted device list from its setup information, and
 * starts two empty collections that the mapper fills. DeviceMapperBase.ReplaceHardware first trims
 * surplus old devices per type, then pairs old and new devices by identical hwid, then by type
 * alone, and finally treats leftover new devices as additions. DeviceMapper records each pairing
 * or addition in InheritedDevices and each removal in RemovedDevices. Mapping removes entries from
 * both lists it is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.HardwareSetup;

namespace VideoOS.Server.CommandHandler
{
    internal class ReplaceHardwareLocals
    {
        public HardwareSetupSettings NewHardwareInfo { get; }
        public string NewAuditHardwareName { get; }
        public HardwareSetupInformation NewHardwareSetupInformation { get; }
        public List<RHInheritedDevice> InheritedDevices { get; }
        public HashSet<Guid> RemovedDevices { get; }

        public ReplaceHardwareLocals(ReplaceHardwareTaskCommand replaceHardwareTaskCommand, Uri uri, HardwareSetupInformation hardwareSetup, IPHardware ipHardware)
        {
            NewHardwareSetupInformation = hardwareSetup;

            //Create new NewHardwareInfo data
            NewHardwareInfo = new HardwareSetupSettings(
                NewHardwareSetupInformation.DriverId,
                NewHardwareSetupInformation.DriverNumber,
                NewHardwareSetupInformation.ProductId,
                uri,
                replaceHardwareTaskCommand.UserName,
                replaceHardwareTaskCommand.Password,
                NewHardwareSetupInformation.DefinitionXml,
                NewHardwareSetupInformation.SettingsXml,
                replaceHardwareTaskCommand.CustomDriverData,
                (HardwareInfo)null);

            // The hardware's own settings XML comes first, followed by each device's settings XML
            // in setup order; LoadXml gets all of them together with the definition.
            List<string> xmlDataCollection = new List<string> { NewHardwareSetupInformation.SettingsXml };
            xmlDataCollection.AddRange(NewHardwareSetupInformation.Devices.Select(d => d.SettingsXml));
            NewHardwareInfo.Definition = MainDefinition.LoadXml(NewHardwareSetupInformation.DefinitionXml, xmlDataCollection);


            // Invariant formatting keeps the audit text independent of culture; the host is taken
            // from ipHardware.Uri, not from the uri stored in the settings.
            NewAuditHardwareName = FormattableString.Invariant($"New hardware {NewHardwareInfo.Definition.Driver.Name} with address {ipHardware.Uri.DnsSafeHost}");

            //Create the new NewHardwareInfo.Devices
            IOrderedEnumerable<DeviceSetupSettings> newDevices = NewHardwareSetupInformation.Devices
                .Select(d => new DeviceSetupSettings(NewHardwareInfo, new DeviceHwid(d.DeviceHwid), d.DeviceType, d.SettingsXml, d.PresetsXml, d.Streams))
                .OrderBy(d => d.DeviceHwid, new DeviceHwidComparer());
            // The ordered query runs here, so NewHardwareInfo.Devices is filled in
            // DeviceHwidComparer order rather than setup order, and each entry is linked to
            // NewHardwareInfo.
            foreach (DeviceSetupSettings newDevice in newDevices)
            {
                NewHardwareInfo.Devices.Add(newDevice);
            }
            // The name is derived only after the devices are added, because the naming scheme is
            // given the complete NewHardwareInfo.
            NewHardwareInfo.Name = NamingScheme.FindHardwareName(HardwareNameTemplate.IPAddress, NewHardwareInfo);

            // Both start empty; DeviceMapper adds to them while mapping.
            InheritedDevices = new List<RHInheritedDevice>();
            RemovedDevices = new HashSet<Guid>();
        }
    }

    /// <summary>
    /// Holds the hwid, enabled state and id of one device. The constructors build it from explicit
    /// values, from new setup information, or from an existing Device.
    /// </summary>
    [DebuggerDisplay("ReplaceHardwareDevice {Hwid.Text}")]
    internal class ReplaceHardwareDevice
    {
        public DeviceHwid Hwid { get; }
        public Boolean Enabled { get; set; }
        public Guid Id { get; }

        public ReplaceHardwareDevice(DeviceHwid hwid, Boolean enabled, Guid id)
        {
            Hwid = hwid;
            Enabled = enabled;
            Id = id;
        }

        public ReplaceHardwareDevice(DeviceSetupInformation device, Guid id)
        {
            // A device coming from setup information is always treated as enabled.
            Hwid = new DeviceHwid(device.DeviceHwid);
            Enabled = true;
            Id = id;
        }

        public ReplaceHardwareDevice(Device device)
        {
            Hwid = device.Hwid;
            Enabled = device.Enabled;
            Id = device.ID;
        }
    }

    /// <summary>
    /// Keeps the old and new device lists and leaves the effect of each add, remove or replace to a
    /// subclass.
    /// </summary>
    internal abstract class DeviceMapperBase
    {
        private readonly List<ReplaceHardwareDevice> OldDevices;
        private readonly List<ReplaceHardwareDevice> NewDevices;

        protected abstract void AddDevice(ReplaceHardwareDevice device);
        protected abstract void RemoveDevice(ReplaceHardwareDevice device);
        protected abstract void ReplaceDevice(ReplaceHardwareDevice oldDevice, ReplaceHardwareDevice newDevice);

        protected DeviceMapperBase(List<ReplaceHardwareDevice> oldDevices, List<ReplaceHardwareDevice> newDevices)
        {
            OldDevices = oldDevices;
            NewDevices = newDevices;
        }

        /// <summary>
        /// Example: 3 old cameras, 1 of them disabled, and 2 new cameras. Since 2 &lt; 3, the call
        /// returns Error_TooManyDevices_Delete unless deletion is allowed. It returns
        /// Error_TooManyDevices_Disable if fewer than 2 old cameras are enabled. Otherwise the
        /// disabled camera is removed, and the loop ends at 2 = 2. If the call returns early,
        /// removals already passed to RemoveDevice for earlier types stay recorded.
        /// </summary>
        public ReplaceHardwareResult ReplaceHardware(Boolean AllowDeletingDisabledDevices)
        {
            // Only these six types are trimmed; an old device of any other type is never removed
            // here.
            DeviceTypeEnum[] deviceTypes = { DeviceTypeEnum.Camera, DeviceTypeEnum.Microphone, DeviceTypeEnum.Speaker, DeviceTypeEnum.Metadata, DeviceTypeEnum.Input, DeviceTypeEnum.Output };
            foreach (DeviceTypeEnum deviceType in deviceTypes)
            {
                while (NewDevices.Where(d => d.Hwid.Type == deviceType).Count() < OldDevices.Where(d => d.Hwid.Type == deviceType).Count())
                {
                    if (!AllowDeletingDisabledDevices)
                    {
                        return ReplaceHardwareResult.Error_TooManyDevices_Delete;
                    }
                    if (NewDevices.Where(d => d.Hwid.Type == deviceType).Count() < OldDevices.Where(d => d.Hwid.Type == deviceType && d.Enabled).Count())
                    {
                        return ReplaceHardwareResult.Error_TooManyDevices_Disable;
                    }

                    // A disabled device whose hwid has no new counterpart is preferred, otherwise
                    // the last disabled one. Last cannot fail here: new count is below the total
                    // but at least the enabled count, so a disabled device of this type exists.
                    var deviceToRemove = OldDevices.FirstOrDefault(old => old.Hwid.Type == deviceType && !old.Enabled && !NewDevices.Any(@new => @new.Hwid == old.Hwid)) ??
                                         OldDevices.Last(old => old.Hwid.Type == deviceType && !old.Enabled);

                    OldDevices.Remove(deviceToRemove);
                    RemoveDevice(deviceToRemove);
                }
            }
            // Exact hwid matches are paired before type-only matches, so a channel present on both
            // sides keeps its own predecessor.
            MapDevicesOnTypeAndIndex();
            MapRemainingDevicesOnType();
            AddUnmappedNewDevices();

            return ReplaceHardwareResult.Success;
        }

        private void MapDevicesOnTypeAndIndex()
        {
            // The list is copied because entries are removed while looping.
            foreach (var old in OldDevices.ToArray())
            {
                var match = NewDevices.FirstOrDefault(@new => @new.Hwid == old.Hwid);
                if (match != null)
                {
                    OldDevices.Remove(old);
                    NewDevices.Remove(match);
                    ReplaceDevice(old, match);
                }
            }
        }

        private void MapRemainingDevicesOnType()
        {
            foreach (var old in OldDevices.ToArray())
            {
                // Pairs with the first remaining new device of the same type in list order. For
                // example, old camera 3 and new camera 2 are paired if both are left.
                var match = NewDevices.FirstOrDefault(@new => @new.Hwid.Type == old.Hwid.Type);
                if (match != null)
                {
                    OldDevices.Remove(old);
                    NewDevices.Remove(match);
                    ReplaceDevice(old, match);
                }
            }
        }

        private void AddUnmappedNewDevices()
        {
            // Anything still here had no old device to inherit from.
            foreach (var @new in NewDevices.ToArray())
            {
                NewDevices.Remove(@new);
                AddDevice(@new);
            }
        }
    }

    /// <summary>
    /// Turns mapping decisions into entries of the shared ReplaceHardwareLocals.
    /// </summary>
    internal class DeviceMapper : DeviceMapperBase
    {
        private readonly ReplaceHardwareLocals locals;

        public DeviceMapper(ReplaceHardwareLocals locals, List<ReplaceHardwareDevice> oldDevices, List<ReplaceHardwareDevice> newDevices)
            : base(oldDevices, newDevices)
        {
            this.locals = locals;
        }

        protected override void AddDevice(ReplaceHardwareDevice device)
        {
            var deviceInfo = locals.NewHardwareSetupInformation.Devices.First(d => d.DeviceHwid == device.Hwid.Text);
            var settings = locals.NewHardwareInfo.Devices.First(d => d.DeviceHwid == device.Hwid);
            var deviceName = NamingScheme.FindDeviceName(DeviceNameTemplate.ChannelNumber, locals.NewHardwareInfo, settings);
            // Guid.Empty and false mark a device with no predecessor, and both name fields get the
            // channel-number name.
            locals.InheritedDevices.Add(new RHInheritedDevice(deviceInfo.DeviceHwid, deviceName, deviceName, deviceInfo.SettingsXml, deviceInfo.PresetsXml, Guid.Empty, false));
        }

        protected override void RemoveDevice(ReplaceHardwareDevice device)
        {
            // Only the old device's id is kept for removal.
            locals.RemovedDevices.Add(device.Id);
        }

        protected override void ReplaceDevice(ReplaceHardwareDevice oldDevice, ReplaceHardwareDevice newDevice)
        {
            var deviceInfo = locals.NewHardwareSetupInformation.Devices.First(d => d.DeviceHwid == newDevice.Hwid.Text);
            var settings = locals.NewHardwareInfo.Devices.First(d => d.DeviceHwid == newDevice.Hwid);
            var deviceName = NamingScheme.FindDeviceName(DeviceNameTemplate.ChannelNumber, locals.NewHardwareInfo, settings);
            // The old device's id and true link the new device to the one it replaces; settings
            // and presets still come from the new hardware.
            locals.InheritedDevices.Add(new RHInheritedDevice(deviceInfo.DeviceHwid, deviceName, deviceName, deviceInfo.SettingsXml, deviceInfo.PresetsXml, oldDevice.Id, true));
        }
    }
}
