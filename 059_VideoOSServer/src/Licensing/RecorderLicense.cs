/*
 * Collects one recording server's licence in memory and serialises it to an XML byte array.
 * Hardware licences are kept per hardware id and device licences in a list per hardware id.
 * GetResponse writes each hardware licence followed by the device licences stored under the same
 * id, so device licences whose hardware has no licence are kept but never written. Status starts
 * Unlicensed and is not part of the XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// The licence that the management server hands a recording server: the features of the licence
    /// document, its expiry date, and for each licensed hardware its licence (MAC address, type and
    /// key) with the licensed devices on it. The recorder reads the response as the XML document
    /// configuration/issued, configuration/expires, configuration/features/feature and
    /// configuration/licenses/license[mac]/(type, dlk, replacementToken, devices/device[id]/(type, expire)).
    /// </summary>
    internal sealed class RecorderLicense
    {
        public enum StatusConstants
        {
            Unlicensed,
            Licensed
        }

        /// <summary>
        /// ExpiryTicks is written as a plain tick count, not as a date.
        /// </summary>
        private sealed class DeviceLicense
        {
            public Guid DeviceId;
            public string LicenseTypeId;
            public long ExpiryTicks;
        }

        /// <summary>
        /// Written by indexer, so a second licence for the same hardware replaces the first.
        /// </summary>
        private readonly Dictionary<Guid, LicenseBase> _hardwareLicenses = new Dictionary<Guid, LicenseBase>();
        private readonly Dictionary<Guid, List<DeviceLicense>> _deviceLicenses = new Dictionary<Guid, List<DeviceLicense>>();

        public RecorderLicense(Guid recorderId)
        {
            RecorderId = recorderId;
            Status = StatusConstants.Unlicensed;
            FeaturesSupported = new List<string>();
            ExpiryDate = DateTime.MaxValue;
        }

        public Guid RecorderId { get; private set; }

        public StatusConstants Status { get; set; }

        public List<string> FeaturesSupported { get; private set; }

        /// <summary>
        /// The expiry date of the licence document; <see cref="DateTime.MaxValue"/> when it does not expire.
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        public void AddHardwareLicense(Guid hardwareId, LicenseBase license)
        {
            // A null licence throws before the assignment, so GetResponse never meets a null
            // value.
            _hardwareLicenses[hardwareId] = license ?? throw new ArgumentNullException(nameof(license));
        }

        public void AddDeviceLicense(Guid hardwareId, Guid deviceId, string licenseTypeId, long expiryTicks)
        {
            if (!_deviceLicenses.TryGetValue(hardwareId, out List<DeviceLicense> devices))
            {
                devices = new List<DeviceLicense>();
                _deviceLicenses.Add(hardwareId, devices);
            }
            // Drops any earlier licence for the same device on this hardware, so each device
            // appears once per hardware; the same device id under another hardware id is kept
            // separately.
            devices.RemoveAll(d => d.DeviceId == deviceId);
            devices.Add(new DeviceLicense { DeviceId = deviceId, LicenseTypeId = licenseTypeId, ExpiryTicks = expiryTicks });
        }

        /// <summary>
        /// The licence as the UTF-8 XML document that the recorder loads.
        /// </summary>
        public byte[] GetResponse()
        {
            using (var stream = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte order mark, so the array begins with the XML
                // declaration itself.
                using (var writer = new XmlTextWriter(stream, new UTF8Encoding(false)))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("configuration");
                    // Format 'u' with the invariant culture gives the same text on every machine,
                    // and because this is the time of the call, two calls never give the same
                    // bytes.
                    writer.WriteElementString("issued", DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture));
                    // Left out entirely for the non-expiring default, DateTime.MaxValue.
                    if (ExpiryDate != DateTime.MaxValue)
                    {
                        writer.WriteElementString("expires", ExpiryDate.ToString("u", CultureInfo.InvariantCulture));
                    }

                    // The features element is written even when the list is empty.
                    writer.WriteStartElement("features");
                    foreach (string feature in FeaturesSupported)
                    {
                        writer.WriteElementString("feature", feature);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("licenses");
                    // Licence elements follow the dictionary's enumeration order; nothing sorts
                    // them.
                    foreach (KeyValuePair<Guid, LicenseBase> hardware in _hardwareLicenses)
                    {
                        writer.WriteStartElement("license");
                        writer.WriteElementString("mac", hardware.Value.MacAddress);
                        writer.WriteElementString("type", hardware.Value.Type);
                        // The licence writes its own elements here, between type and devices.
                        hardware.Value.WriteLicenseDetails(writer);
                        // The devices element is always present, and it stays empty when no device
                        // licence was added for this hardware id.
                        writer.WriteStartElement("devices");
                        if (_deviceLicenses.TryGetValue(hardware.Key, out List<DeviceLicense> devices))
                        {
                            foreach (DeviceLicense device in devices)
                            {
                                writer.WriteStartElement("device");
                                writer.WriteElementString("id", device.DeviceId.ToString());
                                writer.WriteElementString("type", device.LicenseTypeId);
                                writer.WriteElementString("expire", device.ExpiryTicks.ToString(CultureInfo.InvariantCulture));
                                writer.WriteEndElement();
                            }
                        }
                        // Closes devices, then the next line closes license.
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                // Read after the writer's using block, so everything has been flushed;
                // MemoryStream.ToArray still works after the stream is closed.
                return stream.ToArray();
            }
        }
    }
}
