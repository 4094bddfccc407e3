using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// The export settings of one device (privacy mask, digital zoom, lens position); see <see cref="ExportDeviceSetting"/>.
    /// </summary>
    public interface IExportDeviceSetting
    {
        System.Guid DeviceId { get; }

        string DeviceName { get; }

        PrivacyMask PrivacyMask { get; }

        DigitalZoomRectangle DigitalZoomRectangle { get; }

        string PanoramicLensPosition { get; }
    }
}
