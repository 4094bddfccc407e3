/*
 * Describes a recorder server to COM callers by repeating every IServerInfo member with the same
 * DispIds, returning IRecorderInfo from Clone and adding MediaPath. Every property except Kind is
 * writable, so a script can fill one in field by field or through PopulateJson.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Runtime.InteropServices;
    using VideoOS.Platform;

    [ComVisible(true)]
    [Guid("ba8aeef8-9f59-4843-b0ec-2f140e80aaa7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRecorderInfo : IServerInfo, IDeviceInfo
    {
        // Methods

        [DispId(0)]
        string ToString();

        // Properties

        [DispId(4096)]
        string Id { get; set; }

        [DispId(4097)]
        string Name { get; set; }

        [DispId(4098)]
        string Kind { get; }

        [DispId(4099)]
        string HostName { get; set; }

        [DispId(4100)]
        int Port { get; set; }

        /// <summary>
        /// ServerType and AuthenticationMode are VideoOS.Platform enums, so COM callers read and
        /// set them as integer values.
        /// </summary>
        [DispId(4101)]
        ServerType ServerType { get; set; }

        [DispId(4102)]
        AuthenticationMode AuthenticationMode { get; set; }

        [DispId(4103)]
        string Username { get; set; }

        [DispId(4104)]
        string Password { get; set; }

        [DispId(4105)]
        bool SecureConnection { get; set; }

        [DispId(4106)]
        string Url { get; set; }

        // Methods

        [DispId(8192)]
        IRecorderInfo Clone();

        [DispId(8193)]
        string ToJson();

        [DispId(8194)]
        void PopulateJson(string json);

        // Properties

        [DispId(12288)]
        string MediaPath { get; set; }
    }
}
