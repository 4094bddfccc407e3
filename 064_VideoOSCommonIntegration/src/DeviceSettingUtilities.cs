using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Utilities for the settings of one device (its section of the driver settings, named by its
    /// hardware id), found by the reference ids of the types that they extend.
    /// </summary>
    public class DeviceSettingUtilities
    {
        private readonly DriverSettings _driverSettings;
        private readonly string _section;
        private readonly string _ptzSection;

        public DeviceSettingUtilities(DriverSettings settings, DeviceTypeEnum deviceType, int deviceIndex)
        {
            _driverSettings = settings ?? throw new ArgumentNullException(nameof(settings));
            _section = new DeviceHwid(deviceType, deviceIndex).Text;
            _ptzSection = new DevicePtzHwid(deviceType, deviceIndex).Text;
        }

        /// <summary>
        /// Over the settings XML of one device: its device section and its PTZ section.
        /// </summary>
        public DeviceSettingUtilities(string settingsXml)
        {
            _driverSettings = new DriverSettings(settingsXml);
            foreach (string section in _driverSettings.GetSectionNames())
            {
                if (section.StartsWith("deviceptz", StringComparison.Ordinal))
                    _ptzSection = section;
                else if (section.StartsWith("device", StringComparison.Ordinal))
                    _section = section;
            }
        }

        public bool IsPtzEnabled
        {
            get { return IsPtzTrue(TypeReferenceIds.PtzEnabled); }
        }

        public bool IsPtzHomeSupported
        {
            get { return IsPtzTrue(TypeReferenceIds.PtzHomeSupport); }
        }

        public bool IsPtzCenterOnPositionInViewSupported
        {
            get { return IsPtzTrue(TypeReferenceIds.PtzCenterOnPositionInView); }
        }

        public bool IsPtzCenterAndZoomToRectangleSupported
        {
            get { return IsPtzTrue(TypeReferenceIds.PtzCenterAndZoomToRectangle); }
        }

        public DevicePtzSupport PtzSupport
        {
            get
            {
                return new DevicePtzSupport
                {
                    Enabled = IsPtzEnabled,
                    CenterOnPositionInView = IsPtzTrue(TypeReferenceIds.PtzCenterOnPositionInView),
                    CenterAndZoomToRectangle = IsPtzTrue(TypeReferenceIds.PtzCenterAndZoomToRectangle),
                    Home = IsPtzHomeSupported,
                    Diagonal = IsPtzTrue(TypeReferenceIds.PtzDiagonalSupport)
                };
            }
        }

        /// <summary>
        /// The moves of the pan axis (none where the device has no pan setting).
        /// </summary>
        public DevicePtzCapabilityControl Pan
        {
            get { return GetPtzControl(TypeReferenceIds.PtzPan); }
        }

        public DevicePtzCapabilityControl Tilt
        {
            get { return GetPtzControl(TypeReferenceIds.PtzTilt); }
        }

        public DevicePtzCapabilityControl Zoom
        {
            get { return GetPtzControl(TypeReferenceIds.PtzZoom); }
        }

        /// <summary>
        /// Whether the device has PTZ with a preset configuration.
        /// </summary>
        public bool IsPresetEnabled
        {
            get { return IsPtzEnabled && GetPtzValue(TypeReferenceIds.PtzPresetConfiguration) != null; }
        }

        /// <summary>
        /// The device's preset configuration; null where it has none.
        /// </summary>
        public DevicePresetConfiguration PresetConfiguration
        {
            get
            {
                string xml = GetPtzValue(TypeReferenceIds.PtzPresetConfiguration);
                return xml == null ? null : DevicePresetConfiguration.LoadXml(xml);
            }
        }

        /// <summary>
        /// Whether the device's internal presets can be loaded from it.
        /// </summary>
        public bool CanLoadPresetsFromDevice
        {
            get
            {
                string xml = GetPtzValue(TypeReferenceIds.PtzPresetConfiguration);
                return xml != null && DevicePresetConfiguration.LoadXml(xml).Internal?.CanLoadFromDevice == true;
            }
        }

        /// <summary>
        /// The PTZ control settings of the device: those of its PTZ section whose value is a control element.
        /// </summary>
        public PtzSetting[] PtzControls
        {
            get
            {
                var controls = new List<PtzSetting>();
                if (_ptzSection != null && _driverSettings.HasSection(_ptzSection))
                {
                    foreach (string name in _driverSettings.GetSectionSettingNames(_ptzSection))
                    {
                        string value = _driverSettings.Get(_ptzSection, name);
                        if (value != null && value.StartsWith("<control", StringComparison.Ordinal))
                            controls.Add(new PtzSetting(new Guid(_driverSettings.GetTypeId(_ptzSection, name)), name, value));
                    }
                }
                return controls.ToArray();
            }
        }

        private string GetPtzValue(Guid typeId)
        {
            return _ptzSection == null ? null : _driverSettings.GetValueByTypeId(_ptzSection, typeId.ToString());
        }

        private bool IsPtzTrue(Guid typeId)
        {
            return string.Equals(GetPtzValue(typeId), "true", StringComparison.OrdinalIgnoreCase);
        }

        private DevicePtzCapabilityControl GetPtzControl(Guid typeId)
        {
            return new DevicePtzCapabilityControl(typeId, null, null, GetPtzValue(typeId) ?? "<control />");
        }

        /// <summary>
        /// Whether the device can store recordings on itself (edge storage).
        /// </summary>
        public bool IsEdgeStorageSupported
        {
            get { return IsTrue(TypeReferenceIds.EdgeStorageSupported); }
        }

        /// <summary>
        /// Whether the device's edge storage is in use; setting it changes the device's setting.
        /// </summary>
        public bool IsEdgeStorageEnabled
        {
            get { return IsTrue(TypeReferenceIds.EdgeStorageEnabled); }
            set { _driverSettings.UpdateByTypeId(_section, TypeReferenceIds.EdgeStorageEnabled.ToString(), value ? "true" : "false"); }
        }

        /// <summary>
        /// The index of the stream that the device's edge storage records; setting it changes the
        /// device's setting.
        /// </summary>
        public string EdgeStorageIndex
        {
            get { return _driverSettings.GetValueByTypeId(_section, TypeReferenceIds.EdgeStorageIndex.ToString()); }
            set { _driverSettings.UpdateByTypeId(_section, TypeReferenceIds.EdgeStorageIndex.ToString(), value); }
        }

        /// <summary>
        /// The name that an interconnected product gives the device (its device name setting), or null.
        /// </summary>
        public string ICPDeviceName
        {
            get { return _driverSettings.GetValueByTypeId(_section, TypeReferenceIds.DeviceName.ToString()); }
        }

        /// <summary>
        /// The valid time in seconds of a metadata item of a device (its ValidTime setting, in the
        /// item's section), or 0.
        /// </summary>
        public int GetValidTime(int deviceIndex, int metadataItemIndex)
        {
            string section = new MetadataItemHwid(DeviceTypeEnum.Metadata, deviceIndex, metadataItemIndex).Text;
            int.TryParse(_driverSettings.GetValueByTypeId(section, TypeReferenceIds.ValidTime.ToString()), out int seconds);
            return seconds;
        }

        private bool IsTrue(Guid typeId)
        {
            return string.Equals(_driverSettings.GetValueByTypeId(_section, typeId.ToString()), "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
