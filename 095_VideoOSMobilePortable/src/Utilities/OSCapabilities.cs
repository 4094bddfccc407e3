using System;
using System.Net.WebSockets;

namespace VideoOS.Mobile.Portable.Utilities
{
    using Log;
    public static class OSCapabilities
    {
        private static readonly bool _isWSSupported;

        /// <summary>
        /// Probes once per process: constructing a ClientWebSocket throws
        /// PlatformNotSupportedException where WebSockets are unavailable, and the result is
        /// cached.
        /// </summary>
        static OSCapabilities()
        {
            try
            {
                new ClientWebSocket();
                _isWSSupported = true;
            }
            catch (PlatformNotSupportedException)
            {
                Logger.Instance.Log(LogContent.Info, typeof(OSCapabilities).Name,
                    $"WebSockets are NOT supported");
            }
        }

        /// <summary>
        /// Found out if the current Operation System is capable to work with Web Sockets
        /// </summary>
        /// <returns></returns>
        public static bool IsWebSocketsSupported => _isWSSupported;
    }
}
