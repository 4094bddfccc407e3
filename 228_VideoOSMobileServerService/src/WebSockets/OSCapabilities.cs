using System;
using System.Net.WebSockets;
using VideoOS.Mobile.Windows.Log;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// Common OS capabilities
    /// </summary>
    public static class OSCapabilities
    {
        //static fields are initialized before first access
        private static readonly bool _isWSSupported;

        /// <summary>
        /// Support is probed once by building a client socket; only PlatformNotSupportedException
        /// is caught, so the flag stays false on such systems.
        /// </summary>
        static OSCapabilities()
        {
            // WebSockets feature are available starting from Windows 8, Windows 2012 and Windows 7 SP1
            // ClientWebSocket object will throw "Platform is not supported" exception if WebSockets are not supported by the OS
            try
            {
                new ClientWebSocket();
                _isWSSupported = true;
            }
            catch (PlatformNotSupportedException)
            {
                Log.Info(nameof(OSCapabilities), "WebSockets are NOT supported");
            }
        }
        /// <summary>
        /// Indicates if WebSockets are supported by the underlying OS.
        /// </summary>
        public static bool IsWebSocketsSupported => _isWSSupported;
    }
}
