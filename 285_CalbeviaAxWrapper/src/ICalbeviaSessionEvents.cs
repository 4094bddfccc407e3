/*
 * Declares the IDispatch callbacks for session notifications: a general event with an id and data,
 * completions for async login, logout and system-info calls, and recorder events. Late-bound
 * clients reach each method by its DispId.
 */
using System;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    [ComVisible(true)]
    [Guid("0feca9c0-b5b9-40cd-bcf2-2364a4891378")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICalbeviaSessionEvents {

        [DispId(0x1)]
        void CalbeviaSessionEvent(ICalbeviaSession sender, string eventId, object data);

        [DispId(0x2)]
        void LoginAsyncDone(ICalbeviaSession sender, ILoginEventArgs args);

        /// <summary>
        /// Logout completion reuses ILoginEventArgs, the same argument type as login completion.
        /// </summary>
        [DispId(0x3)]
        void LogoutAsyncDone(ICalbeviaSession sender, ILoginEventArgs args);

        [DispId(0x4)]
        void SystemInfoXmlAsyncDone(ICalbeviaSession sender, ISystemInfoXmlEventArgs args);

        [DispId(0x5)]
        void RecorderEvent(ICalbeviaSession sender, IRecorderEventArgs args);
    }
}
