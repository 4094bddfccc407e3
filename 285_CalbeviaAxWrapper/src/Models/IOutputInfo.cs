/*
 * Describes an output device to late-bound COM callers: identity, owning recorder, JSON round-trip
 * and its link to a camera.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Runtime.InteropServices;


    [ComVisible(true)]
    [Guid("7bb30f11-de16-44e9-8f67-5c4d6cea20b9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IOutputInfo : IDeviceInfo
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
        /// With HasCamera, this sits in the 12288 block, apart from the shared 4096 properties and
        /// 8192 methods, so output-specific members stay clear of the common ones.
        /// </summary>
        [DispId(12290)]
        string CameraId { get; }
    }

}
