/*
 * Holds the per-device part of an export selection (device id and name, privacy mask, digital-zoom
 * rectangle and panoramic lens position) and decides through IsEqual whether two selections export
 * the same thing. Both constructors create a fresh PrivacyMask, so IsEqual can call Equals on it
 * without a null check.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    public class ExportDeviceSetting : IExportDeviceSetting
    {
        public System.Guid DeviceId { get; set; }
        public string DeviceName { get; set; }

        public PrivacyMask PrivacyMask { get; set; }
        public DigitalZoomRectangle DigitalZoomRectangle { get; set; }
        public string PanoramicLensPosition { get; set; }

        public ExportDeviceSetting()
        {
            PrivacyMask = new PrivacyMask();
        }

        public ExportDeviceSetting(Device device)
        {
            DeviceId = device.DeviceId;
            DeviceName = device.Name;
            PrivacyMask = new PrivacyMask();
        }

        /// <summary>
        /// Reference-equal settings match, then device id and privacy mask must match, and with
        /// databaseExport true nothing else is compared. Otherwise a missing zoom rectangle counts
        /// as equal to one that is zoomed all out: null against a ZoomedAllOut rectangle passes,
        /// while null against a zoomed-in one fails. Lens positions are compared as ordinal
        /// strings, where two nulls are equal.
        /// </summary>
        public bool IsEqual(ExportDeviceSetting setting, bool databaseExport)
        {
            if (ReferenceEquals(setting, this))
                return true;
            if (setting == null)
                return false;

            if (!DeviceId.Equals(setting.DeviceId))
                return false;
            if (!PrivacyMask.Equals(setting.PrivacyMask))
                return false;

            if (databaseExport)
                return true;

            if ((DigitalZoomRectangle == null && setting.DigitalZoomRectangle != null && !setting.DigitalZoomRectangle.ZoomedAllOut)
                || (DigitalZoomRectangle != null && setting.DigitalZoomRectangle == null && !DigitalZoomRectangle.ZoomedAllOut))
                return false;
            if (DigitalZoomRectangle != null && setting.DigitalZoomRectangle != null && !DigitalZoomRectangle.Equals(setting.DigitalZoomRectangle))
                return false;
            if (!string.Equals(PanoramicLensPosition, setting.PanoramicLensPosition))
                return false;

            return true;
        }
    }
}
