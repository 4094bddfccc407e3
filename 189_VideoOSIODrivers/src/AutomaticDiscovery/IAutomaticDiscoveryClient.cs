using System;
using System.Threading;

namespace VideoOS.IO.Drivers.AutomaticDiscovery
{
    /// <summary>
    /// Why the discovery service called back: a device found (its data is the discovery's XML) or a
    /// failure of the scan (its data tells what failed).
    /// </summary>
    public enum CallbackReason
    {
        Success,
        Failure
    }

    /// <summary>
    /// One callback of the discovery service.
    /// </summary>
    public sealed class DiscoveryData
    {
        public DiscoveryData(CallbackReason reason, string data)
        {
            Reason = reason;
            Data = data;
        }

        public CallbackReason Reason { get; }

        public string Data { get; }
    }

    /// <summary>
    /// The data of a discovery service callback.
    /// </summary>
    public sealed class DiscoveryEventArgs : EventArgs
    {
        public DiscoveryEventArgs(DiscoveryData data)
        {
            Data = data;
        }

        public DiscoveryData Data { get; }
    }

    /// <summary>
    /// A client of the automatic device discovery service: it connects to the service, opens a
    /// scanner over the device pack's drivers, starts it with scan parameters and passes on what
    /// the scanner reports.
    /// </summary>
    public interface IAutomaticDiscoveryClient : IDisposable
    {
        /// <summary>
        /// The address of the service the client is connected to; null while it is not started.
        /// </summary>
        string Server { get; }

        void Start(CancellationToken cancellationToken);

        void Stop();

        /// <summary>
        /// Opens a scanner over the drivers of the folder: its handle and its description.
        /// </summary>
        Tuple<IntPtr, string> GetScanner(string driverPath);

        void StartScanner(IntPtr scannerId, string scanParameters);

        void CloseScanner(IntPtr scannerId);

        void SubscribeDataReceived(EventHandler<DiscoveryEventArgs> handler);

        void UnsubscribeDataReceived(EventHandler<DiscoveryEventArgs> handler);
    }
}
