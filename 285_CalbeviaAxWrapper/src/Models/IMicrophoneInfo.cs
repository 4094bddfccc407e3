/*
 * Describes a microphone to late-bound COM callers through IDispatch: read-only identity fields
 * plus JSON export and import, with fixed DispIds so scripts keep binding to the same members.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("4a395773-72e2-49dc-a936-3858c3bbc8a6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

    public interface IMicrophoneInfo : IDeviceInfo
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

        /// <summary>
        /// DispId 4099 is left unassigned on this interface, so DeviceId continues at 4100.
        /// </summary>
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
    }

}
