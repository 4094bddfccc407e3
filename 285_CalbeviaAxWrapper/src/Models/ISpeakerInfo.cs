/*
 * Describes a speaker to COM callers: identity, owning recorder, JSON round-trip and any linked
 * camera.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("fd8ffa52-5e07-4c20-98aa-3745495be1eb")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISpeakerInfo : IDeviceInfo
    {
        // Methods

        [DispId(0)]
        string ToString();

        // Properties

        [DispId(4096)]
        string Id { get; }

        [DispId(4097)]
        string Name { get; }

        /// <summary>
        /// With no Kind property, DeviceId takes 4099, and HardwareId and RecorderId follow at 4100
        /// and 4101, one below the ids IMicrophoneInfo gives them.
        /// </summary>
        [DispId(4099)]
        string DeviceId { get; }

        [DispId(4100)]
        string HardwareId { get; }

        [DispId(4101)]
        string RecorderId { get; }

        // Methods

        [DispId(8193)]
        string ToJson();

        [DispId(8194)]
        void PopulateJson(string json);

        // Properties

        [DispId(12289)]
        bool HasCamera { get; }

        [DispId(12290)]
        string CameraId { get; }
    }

}
