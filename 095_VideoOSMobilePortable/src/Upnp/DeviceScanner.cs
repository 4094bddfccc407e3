/*
 * Finds UPnP devices on the local networks by multicasting SSDP search requests and collecting the
 * unicast replies. Start gets one multicast client per network interface from the provider, arms
 * an asynchronous receive on each, starts a background timer task and then sends the search
 * request a few times on the calling thread. Each reply goes from RequestCallback to ProcessData,
 * which parses it, checks its search type, applies the optional filter and removes duplicate USNs.
 * Each new device has its description downloaded on a worker task before DeviceFound is raised.
 * When the timeout passes, the timer task stops the provider and raises ScanningFinished.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Net;
using VideoOS.Mobile.Portable.Upnp.SsdpMessage;

namespace VideoOS.Mobile.Portable.Upnp
{
    /// <summary>
    /// Event data for device discovery.
    /// </summary>
    public class DeviceArgs : EventArgs
    {
        /// <summary>
        /// The network interface IP address to which the device is connected to.
        /// </summary>
        public string LocalAddress { get; set; }

        /// <summary>
        /// The remote client end-point.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// The description of the device.
        /// </summary>
        public string DeviceDescription { get; set; }
    }

    /// <summary>
    /// A utility class for Uplug and Play (UPNP) discovery operations.
    /// </summary>
    public class DeviceScanner
    {
        /// <summary>
        /// Updates/Notifies when a new device has been found 
        /// </summary>
        public event EventHandler<DeviceArgs> DeviceFound;

        /// <summary>
        /// Updates/Notifies when the device discovery has finished. Errors may have occurred while there may be new devices that haven't been found.
        /// </summary>
        public event EventHandler<DeviceArgs> ScanningFinished;

        /// <summary>
        /// Set once in the constructor; it picks the search target string from _deviceSearchTypeMap
        /// for both the outgoing request and the reply check.
        /// </summary>
        private readonly DeviceSearchType _searchType;
        /// <summary>
        /// Plain flag that Start, Stop and OnScanningFinished read and write from different
        /// threads; the send loop reads it to end early.
        /// </summary>
        private bool _isRunning;

        /// <summary>
        /// Search target string for each search type. A type that is not a key here throws
        /// KeyNotFoundException when Start builds the request.
        /// </summary>
        private readonly Dictionary<DeviceSearchType, string> _deviceSearchTypeMap = new Dictionary<DeviceSearchType, string>
            {
                        { DeviceSearchType.All, SsdpConstants.SsdpAll},
                        { DeviceSearchType.InternetGateway, SsdpConstants.InternetGatewayDeviceUrn },
                        { DeviceSearchType.RootDevice, SsdpConstants.UpnpRootDevice },
                        { DeviceSearchType.MobileServer, MobileServiceDescription.MobileServerDeviceType },
                        { DeviceSearchType.BasicDevice, SsdpConstants.BasicDevice }
            };

        /// <summary>
        /// Supplies the per-interface multicast clients, using MulticastGroupProvider to choose
        /// each client's group address.
        /// </summary>
        private IMulticastClientProvider _iProvider;
        /// <summary>
        /// Optional extra test on a parsed reply; null lets every reply of the right search type
        /// through.
        /// </summary>
        private Func<SsdpMessageSearchResponse, bool> _deviceFilter;

        /// <summary>
        /// Pause between rounds of search requests; with two rounds, Start blocks its caller for
        /// about 4 seconds.
        /// </summary>
        private const int RepeatIntervalMs = 2000;

        /// <summary>
        /// Number of times the search message is sent
        /// </summary>
        private const int NbRepeatMessage = 2;

        /// <summary>
        /// Creates a new instance of the DeviceScanner class.
        /// </summary>
        /// <param name="searchType">The device type to search for.</param>
        /// <param name="timeoutSec">The number of seconds scanning has to perform.</param>
        /// <param name="deviceFilter"></param>
        public DeviceScanner(DeviceSearchType searchType, int timeoutSec, Func<SsdpMessageSearchResponse, bool> deviceFilter=null)
        {
            _searchType = searchType;
            // Overwrites the field's default of 2. This value goes into each search request and
            // sets the scan length to timeoutSec + 1 seconds.
            _timeOutSec = timeoutSec;

            _iProvider = new MulticastClientProvider(MulticastGroupProvider);
            _deviceFilter = deviceFilter;
        }

        private string MulticastGroupProvider(NetworkInterfaceProperties networkInterfaceProperties)
        {
            return networkInterfaceProperties.Address.AddressFamily == AddressFamily.InterNetwork ? SsdpConstants.UpnpMulticastAddress : SsdpConstants.UpnpMulticastAddressIPv6;
        }

        private IEnumerable<IMulticastClient> _clients = new List<IMulticastClient>();
        private readonly object _lockObject = new object();
        /// <summary>
        /// Only a default, because the constructor always assigns it.
        /// </summary>
        private readonly int _timeOutSec = 2;
        /// <summary>
        /// Never set in this class, so WaitOne on it works as a plain timed sleep for both the
        /// timer task and the send loop.
        /// </summary>
        private readonly ManualResetEvent _handle = new ManualResetEvent(false);
        /// <summary>
        /// Created once per scanner and passed along with every receive; RequestCallback handles a
        /// reply only while the token in its state still matches.
        /// </summary>
        private Guid _token = Guid.NewGuid();
        /// <summary>
        /// USNs in lower case that were already reported in the current scan; guarded by
        /// _lockObject because receive callbacks run on several threads.
        /// </summary>
        private List<string> _foundDeviceList = new List<string>();

        /// <summary>
        /// Starts up the scanning process for devices.
        /// </summary>
        public void Start()
        {
            // A second Start during a scan does nothing.
            if (!_isRunning)
            {
                lock (_lockObject)
                {
                    // Clearing under the lock lets the same USNs be reported again in a new scan.
                    _foundDeviceList.Clear();
                }

                _isRunning = true;
                _clients = _iProvider.GetClients();

                // A null client list means there is no network interface, so the scan finishes at
                // once on the caller's thread.
                if (_clients != null)
                {
                    // Copy taken so the loops below do not depend on the provider's collection
                    // while Stop clears the interfaces.
                    var clients = new List<IMulticastClient>(_clients);
                    // start getting responses
                    foreach (var client in clients)
                    {
                        try
                        {
                            // Receives are armed before anything is sent, so replies to the first
                            // request are not missed. A client that fails to arm is logged and
                            // still gets the requests.
                            client.BeginReceive(RequestCallback, new DeviceScanState { Client = client, Token = _token });
                        }
                        catch (Exception exception)
                        {
                            Logger.Instance.Log(LogContent.Error, "DeviceScanner.Start", exception.Message, null);
                        }
                    }

                    // The timer runs apart from the send loop; its Stop clears _isRunning, which
                    // can end the loop below after the current round.
                    Task.Factory.StartNew(Action);

                    // start sending discover messages
                    for (int i = 0; i < NbRepeatMessage; i++)
                    {
                        // For example, with timeoutSec = 1 the timer stops the scan after 2
                        // seconds, during the first 2000 ms pause, so the second round is skipped.
                        if (!_isRunning)
                        {
                            break;
                        }
                        foreach (var client in clients)
                        {
                            // A new request is built for each client and round, using the timeout
                            // and the mapped search target.
                            var message = new SsdpMessageSearchRequest(_timeOutSec, _deviceSearchTypeMap[_searchType]);
                            var data =
                                Encoding.UTF8.GetBytes(
                                    message.GenerateMessage(_requestSanitizer));

                            client.Send(data, data.Length, SsdpConstants.UpnpMulticastPort);
                        }
                        _handle.WaitOne(RepeatIntervalMs);
                    }
                }
                else
                {
                    OnScanningFinished(new DeviceArgs()); // no network interface - scan finished
                }
            }
        }

        /// <summary>
        /// Timer body: waits timeout + 1 seconds (3 s with the default of 2), then stops the
        /// clients and raises ScanningFinished on this worker thread.
        /// </summary>
        private void Action()
        {
            _handle.WaitOne(TimeSpan.FromSeconds(_timeOutSec + 1));
            Stop();
            OnScanningFinished(new DeviceArgs());
        }

        /// <summary>
        /// Stops the scanning process if running.
        /// </summary>
        public void Stop()
        {
            // Releases the interfaces' clients; receives still pending will most likely end in the
            // exception handler in RequestCallback.
            _isRunning = false;
            _iProvider.ClearNetworkInterfaces();
        }

        private void RequestCallback(IAsyncResult result)
        {
            // The state holds the client that received the datagram, so one callback serves every
            // interface.
            var state = (DeviceScanState)result.AsyncState;
            try
            {
                if (_token.Equals(state.Token)) // if this member is still in the same search process
                {
                    string iPEndPoint = null;
                    byte[] data = state.Client.EndReceive(result, ref iPEndPoint);
                    // The next receive is armed before this datagram is processed, so replies are
                    // not lost while parsing. If EndReceive throws, this step is skipped and the
                    // chain for that client ends.
                    state.Client.BeginReceive(RequestCallback, state);

                    if (data != null)
                        ProcessData(data, state.Client);
                }
            }
            catch (Exception exception)
            {
                // Parsing and dispatch errors from ProcessData land here too, for example a reply
                // without a USN, which fails in IsNewDevice.
                Logger.Instance.Log(LogContent.Error, "DeviceScanner.RequestCallback", exception.Message, null);
            }
        }

        private readonly Http.HttpMessage.HttpRequestSanitizer _requestSanitizer = new Http.HttpMessage.HttpRequestSanitizer();
        private readonly Http.HttpMessage.HttpResponseSanitizer _responseSanitizer = new Http.HttpMessage.HttpResponseSanitizer();

        /// <summary>
        /// A reply must pass every check to be reported: non-empty data, a valid parse as an SSDP
        /// search response, the sanitizer, a search type equal to the configured target ignoring
        /// case, the optional filter, and a USN not seen before.
        /// </summary>
        private void ProcessData(byte[] data, IMulticastClient multicastClient)
        {
            if (data.Length != 0)
            {
                SsdpMessageSearchResponse messageResponse;
                if (SsdpMessageSearchResponse.TryParse(Encoding.UTF8.GetString(data, 0, data.Length), out messageResponse))
                {
                    if (!_responseSanitizer.Sanitize(messageResponse))
                    {
                        return;
                    }

                    if (messageResponse.SearchType.Equals(_deviceSearchTypeMap[_searchType], StringComparison.CurrentCultureIgnoreCase))
                    {

                        if (_deviceFilter == null || (_deviceFilter?.Invoke(messageResponse) ?? false))
                        {
                            if (IsNewDevice(messageResponse.Usn))
                            {
                                // The USN is recorded before the description is fetched, so a
                                // device whose description download fails is not tried again
                                // during the same scan.
                                OnDeviceFound(new DeviceArgs{LocalAddress = multicastClient.LocalAddress, Location = messageResponse.Location});
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only the first time a USN occurs; "uuid:ABC" and "uuid:abc" count as the
        /// same device. The check and the insert share one lock, so two threads cannot both report
        /// the same USN.
        /// </summary>
        private bool IsNewDevice(string usn)
        {
            bool rslt = true;
            lock (_lockObject)
            {
                if (!_foundDeviceList.Contains(usn.ToLower()))
                {
                    _foundDeviceList.Add(usn.ToLower());
                }
                else
                {
                    rslt = false;
                }
            }
            return rslt;
        }

        /// <summary>
        /// Per-receive context handed to BeginReceive and read back in RequestCallback.
        /// </summary>
        private class DeviceScanState
        {
            public Guid Token { get; set; }
            public IMulticastClient Client { get; set; }
        }

        protected virtual void OnScanningFinished(DeviceArgs e)
        {
            // Clearing the flag first lets a handler call Start again from inside
            // ScanningFinished.
            _isRunning = false;
            ScanningFinished?.Invoke(this, e);
        }

        protected virtual void OnDeviceFound(DeviceArgs e)
        {
            // Local copy so that a handler removed after the check cannot cause a null call inside
            // the task.
            var handler = DeviceFound;
            if (handler != null)
            {
                // The HTTP download runs off the receive thread, so DeviceFound is raised on a
                // worker thread and several devices may be handled at the same time.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // cache the device description (it's available when retrieving to checkup if valid device) to avoid having to
                        // issue another http probe
                        var devDescription = GetDescription(e.Location);
                        e.DeviceDescription = devDescription;

                        // An empty description, which also covers a failed download, suppresses
                        // the event.
                        if (!string.IsNullOrEmpty(e.DeviceDescription))
                        {
                            handler(this, e);
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.Instance.Log(LogContent.Error, "DeviceScanner.OnDeviceFound", exception.Message, null);
                    }
                });
            }
        }

        /// <summary>
        /// Retrieves the description from the device
        /// </summary>
        /// <param name="location">The location from where to retrieve the device description.</param>
        /// <returns></returns>
        public string GetDescription(string location)
        {
            // Empty is both the result on failure and the signal OnDeviceFound uses to drop the
            // device.
            var deviceDescription = string.Empty;
            var webclient = new WebClient();
            try
            {
                deviceDescription = webclient.DownloadString(location);
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(LogContent.Error, "StaticPortMapping.GetServiceUrl", exception.Message, null);
            }

            return deviceDescription;
        }
    }
}
