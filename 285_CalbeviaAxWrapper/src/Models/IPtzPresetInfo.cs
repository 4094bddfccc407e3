/*
 * Describes a Ptz preset to COM callers with the same members and DispIds as IOutputInfo:
 * identity, owning recorder, JSON round-trip and camera link.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Runtime.InteropServices;


    [ComVisible(true)]
    [Guid("1217a308-cdff-49fb-89c5-aeaa56bdaa54")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPtzPresetInfo : IDeviceInfo
    {
        // Methods

        [DispId(0)]
        string ToString();

        // Properties

        [DispId(4096)]
        string Id { get; }

        [DispId(4097)]
        string Name { get; }

        [DispId(4098)]
        string Kind { get; }

        [DispId(4100)]
        string DeviceId { get; }

        [DispId(4101)]
        string HardwareId { get; }

        [DispId(4102)]
        string RecorderId { get; }

        // Methods

        [DispId(8193)]
        string ToJson();

        [DispId(8194)]
        void PopulateJson(string json);

        // Properties

        [DispId(12289)]
        bool HasCamera { get; }

        /// <summary>
        /// CameraId and HasCamera take the 12288 block; the 4096 properties and 8192 methods match
        /// IMicrophoneInfo.
        /// </summary>
        [DispId(12290)]
        string CameraId { get; }
    }

}
