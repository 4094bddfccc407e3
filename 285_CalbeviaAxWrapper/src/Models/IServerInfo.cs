/*
 * Carries the connection details of one server to COM callers: address, port, type, credentials
 * and URL, plus cloning and JSON round-tripping. Every property except Kind is writable.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Runtime.InteropServices;
    using VideoOS.Platform;

    [ComVisible(true)]
    [Guid("cbbb71b0-7eb3-4551-9c57-54689709487e")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

    public interface IServerInfo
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
        /// ServerType and AuthenticationMode come from VideoOS.Platform and cross COM as integer
        /// values.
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
        IServerInfo Clone();

        /// <summary>
        /// ToJson and PopulateJson keep the 8193 and 8194 ids used by the device interfaces, so
        /// scripts call them the same way on either.
        /// </summary>
        [DispId(8193)]
        string ToJson();

        [DispId(8194)]
        void PopulateJson(string json);
    }
}
