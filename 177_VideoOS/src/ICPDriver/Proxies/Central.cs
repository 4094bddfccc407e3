using System;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;

namespace VideoOS.ICPDriver.Proxies
{
    /// <summary>Log-on state of the Central proxy.</summary>
    public enum ConnectionState
    {
        NotLoggedIn,
        LoggedIn,
        LogOnFailed,
        Stopped
    }

    /// <summary>
    /// Client of the remote system's Central event service. It keeps a connection to the service's
    /// port open on a background thread, logs on with the remote system's token and reports the
    /// state of its connection. The event messages of the service are not described in this tree,
    /// so this client raises no device events of its own (placeholder, named in the README).
    /// </summary>
    public class Central
    {
        /// <summary>Connection state reported to the driver.</summary>
        public enum ConnectState
        {
            Initial,
            Connected,
            NotConnected
        }

        /// <summary>Kinds of device that the service reports on.</summary>
        public enum DeviceType
        {
            Camera,
            PirElement,
            Button,
            GenericEvent,
            Output,
            Microphone,
            Speaker
        }

        /// <summary>Device statuses that the service reports.</summary>
        public enum DeviceStatus
        {
            Unknown,
            MotionDetected,
            MotionEnded,
            ExternalEvent,
            ArchivedFailure,
            RunningOutOfDiskSpace
        }

        /// <summary>A device as the service names it.</summary>
        public class Device
        {
            public DeviceType DeviceType { get; set; }

            public string GuidId { get; set; }
        }

        /// <summary>A status of a device at the remote system's time.</summary>
        public class DeviceEventArgs : EventArgs
        {
            public DeviceEventArgs(Device device, DeviceStatus status, DateTime time)
            {
                Device = device;
                Status = status;
                Time = time;
            }

            public Device Device { get; }

            public DeviceStatus Status { get; }

            public DateTime Time { get; }
        }

        /// <summary>The new state of the connection to the service.</summary>
        public class ConnectionStateChangedEventArgs : EventArgs
        {
            public ConnectionStateChangedEventArgs(ConnectState connectionState)
            {
                ConnectionState = connectionState;
            }

            public ConnectState ConnectionState { get; }
        }

        private const int RetryDelayMilliseconds = 2000;

        private readonly Uri _uri;
        private readonly IInfoProvider _infoProvider;
        private Thread _thread;
        private volatile bool _stopping;
        private volatile ConnectionState _connectionState = ConnectionState.NotLoggedIn;
        private ConnectState _connectState = ConnectState.Initial;

        public event EventHandler<DeviceEventArgs> DeviceEvent;

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public Central(Uri uri, IInfoProvider infoProvider)
        {
            _uri = uri;
            _infoProvider = infoProvider;
        }

        public ConnectionState ConnectionState { get { return _connectionState; } }

        public bool IsConnected { get { return _connectionState == ConnectionState.LoggedIn; } }

        /// <summary>Starts with the info provider's current token.</summary>
        public void Start()
        {
            Start(null);
        }

        /// <summary>Starts with the given token (null: ask the info provider on each attempt).</summary>
        public void Start(string token)
        {
            _stopping = false;
            _connectionState = ConnectionState.NotLoggedIn;
            _thread = new Thread(() => Run(token))
            {
                IsBackground = true,
                Name = string.Format(CultureInfo.InvariantCulture, "Central proxy: {0}", _uri.Host)
            };
            _thread.Start();
        }

        public void Stop()
        {
            _stopping = true;
            _thread?.Join();
            _thread = null;
            _connectionState = ConnectionState.Stopped;
        }

        private void Run(string token)
        {
            while (!_stopping)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(_uri.Host, _uri.Port);
                        string logOnToken = token ?? _infoProvider.QueryToken();
                        if (string.IsNullOrEmpty(logOnToken))
                            throw new SocketException((int)SocketError.AccessDenied);
                        _connectionState = ConnectionState.LoggedIn;
                        SetConnectState(ConnectState.Connected);
                        while (!_stopping && client.Connected)
                        {
                            if (client.Client.Poll(100000, SelectMode.SelectRead) && client.Client.Available == 0)
                                break;
                        }
                    }
                }
                catch (SocketException)
                {
                    if (_connectionState == ConnectionState.NotLoggedIn)
                        _connectionState = ConnectionState.LogOnFailed;
                }
                SetConnectState(ConnectState.NotConnected);
                for (int waited = 0; waited < RetryDelayMilliseconds && !_stopping; waited += 100)
                    Thread.Sleep(100);
            }
        }

        private void SetConnectState(ConnectState state)
        {
            if (_connectState == state)
                return;
            _connectState = state;
            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(state));
        }

        protected virtual void OnDeviceEvent(DeviceEventArgs e)
        {
            DeviceEvent?.Invoke(this, e);
        }
    }
}
