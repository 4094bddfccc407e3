/*
 * Exchanges UDP heartbeats between failover servers so that each server learns the others' state.
 * UpdateFailoverServers fills a map from server Guid to a resolved host and port under a
 * reader/writer lock. The sender thread reads that map every cycle and sends one
 * semicolon-separated ASCII message to every entry except this server's own. One receiver thread
 * per supported address family waits for this server's own entry, binds to its port, parses
 * incoming messages and raises FailoverStatus. Nothing is sent or handled until SetEnabled(true),
 * and Stop ends all three loops through a flag and an event.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using VideoOS.Utilities.Network;
using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Comm. for the failover server with other servers to pass failover server state information
    /// </summary>
    internal sealed class FailoverServiceCommunicator : IDisposable
    {
        private static readonly VideoOS.Diagnostics.Logging.ILog Logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("Communicator");

        /// <summary>
        /// A heartbeat target. The host name is resolved once, in the constructor, so every send
        /// reuses that address list and a changed DNS record is seen only after the next
        /// UpdateFailoverServers rebuilds the entry.
        /// </summary>
        private class UdpConnectionPoint
        {
            public UdpConnectionPoint(string hostName, int udpPort)
            {
                HostName = hostName;
                UdpPort = udpPort;
                // Resolution runs here, inside the write lock held by UpdateFailoverServers. A
                // SocketException from it reaches that method, which then leaves the server out of
                // the map.
                HostEntry = IPHelper.DnsGetHostEntry(HostName);
            }

            public string HostName { get; }
            public int UdpPort { get; }
            public IPHostEntry HostEntry { get; }
        }

        /// <summary>
        /// Guards udpConnectionPoints: UpdateFailoverServers writes it, while the sender and each
        /// receiver's startup lookup read it.
        /// </summary>
        private ReaderWriterLockSlim rwFailoverServerLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Keyed by failover server Guid. It also holds this server's own entry, which the
        /// receivers use for their listening port and the sender skips.
        /// </summary>
        private Dictionary<Guid, UdpConnectionPoint> udpConnectionPoints = new Dictionary<Guid, UdpConnectionPoint>();
        /// <summary>
        /// Occurs when failover status is recieved.
        /// </summary>
        public event EventHandler<FailoverServerStatusEventArgs> FailoverStatus;
        /// <summary>
        /// Makes FailoverStatus handlers run one at a time, since the IPv4 and IPv6 receiver
        /// threads may both raise the event at once.
        /// </summary>
        private Object failoverUpdateLock = new Object();

        /// <summary>
        /// Set by Stop and reset by Start. Every loop waits on it, so a stop ends a sleep at once
        /// rather than after the full timeout.
        /// </summary>
        private ManualResetEvent stopEvent = new ManualResetEvent(false);
        /// <summary>
        /// While this is reset, the sender blocks before each cycle, and the receivers still read
        /// datagrams but discard them.
        /// </summary>
        private ManualResetEvent enabledEvent = new ManualResetEvent(false);

        private Thread receiver4;
        private Thread receiver6;
        private Thread sender;

        /// <summary>
        /// Read directly by the sender between targets and by a receiver after its startup wait,
        /// alongside stopEvent.
        /// </summary>
        private volatile bool stop;
        /// <summary>
        /// Keeps a second Start from creating new threads while the previous ones are still
        /// referenced; only Stop clears it.
        /// </summary>
        private bool threadRunning = false;
        // Max setting now 5 seconds
        private const int MaxFailoverServerResponseTime = 5000;
        /// <summary>
        /// Time of the last logged resolution error. Resolution errors are logged only by an update
        /// call made 30 seconds or more after this time.
        /// </summary>
        private DateTime _lastSocketExceptionLogTime = DateTime.MinValue;

        /// <summary>
        /// Set the heartbeat enabled in failover server communicator.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        public void SetEnabled(bool isEnabled)
        {
            // Setting the event wakes a sender blocked in WaitAny. Resetting it takes effect at
            // the sender's next cycle and at the receivers' next datagram.
            if (isEnabled)
                enabledEvent.Set();
            else
                enabledEvent.Reset();
        }

        /// <summary>
        /// Shut down of communicator and releasing of resources
        /// </summary>
        public void Dispose()
        {
            stopEvent.Dispose();
            enabledEvent.Dispose();
            rwFailoverServerLock.Dispose();
        }

        /// <summary>
        /// Starts the failover server heartbeat broadcasts
        /// </summary>
        public void Start()
        {
            // The flag and event are cleared before any thread is created, so new threads do not
            // see a previous Stop's signal and exit at once.
            stop = false;
            stopEvent.Reset();

            // threads are only started if they are not running already
            if (!threadRunning)
            {

                // Start sending at *ALL* times so that servers gets a chance to run if they are not standby servers
                Logger.LogDebug("Starting sender thread");
                // The sender is started whatever the address family support; its loop itself waits
                // on enabledEvent before sending.
                sender = new Thread(SendData);
                sender.Name = "FailoverSenderThread";
                sender.IsBackground = true;
                sender.Start();

                if (Socket.OSSupportsIPv4)
                {
                    Logger.LogDebug("Starting IPv4 reciever thread");
                    receiver4 = new Thread(DataReceive);
                    receiver4.Name = "FailoverRecieverThread4";
                    receiver4.IsBackground = true;
                    // The thread argument selects the family: false binds to IPAddress.Any and
                    // true to IPAddress.IPv6Any, both on the same port.
                    receiver4.Start(false);
                }

                if (Socket.OSSupportsIPv6)
                {
                    Logger.LogDebug("Starting IPv6 reciever thread");
                    receiver6 = new Thread(DataReceive);
                    receiver6.Name = "FailoverRecieverThread6";
                    receiver6.IsBackground = true;
                    receiver6.Start(true);
                }
            }
            threadRunning = true;
        }

        /// <summary>
        /// Stops the failover server heartbeat broadcasts
        /// </summary>
        public void Stop()
        {
            Logger.LogDebug("Stopping sender / reciever threads");
            stop = true;
            // The event wakes threads sleeping in WaitOne or WaitAny, and the flag covers the
            // places that read it directly.
            stopEvent.Set();

            // Each join waits up to 3 seconds, so Stop can take about 9 seconds. A thread still
            // alive after its timeout is dropped from the fields below but keeps running as a
            // background thread until it sees the signal.
            if (receiver4 != null && receiver4.IsAlive)
                receiver4.Join(3000);

            if (receiver6 != null && receiver6.IsAlive)
                receiver6.Join(3000);

            if (sender != null && sender.IsAlive)
                sender.Join(3000);

            sender = null;
            receiver4 = null;
            receiver6 = null;
            threadRunning = false;
        }

        /// <summary>
        /// Data receiving function for heartbeat. Stops when the service is stopped.
        /// </summary>
        /// <param name="useIPv6">Whether to listen on IPv6 instead of IPv4.</param>
        private void DataReceive(object useIPv6)
        {
            UdpConnectionPoint udpConnections = null;
            // Polls the map once a second, because the receiver may start before
            // UpdateFailoverServers has added this server's own entry. The loop ends when the
            // entry appears or stopEvent is set. An own entry with a non-empty
            // HotStandbyRecorderId is never added, so in that case the receiver keeps waiting.
            do
            {
                rwFailoverServerLock.EnterReadLock();
                try
                {
                    if (!udpConnectionPoints.TryGetValue(FailoverConfig.Instance.Failover.Guid, out udpConnections))
                    {
                        Logger.LogDebug("Cannot get information about it's own failover service");
                    }
                }
                finally
                {
                    rwFailoverServerLock.ExitReadLock();
                }

            } while (udpConnections == null && !stopEvent.WaitOne(1000, false));//if the service failover information is not updated yet, then wait for 1 second and then try again
            //sometimes it was coming to this thread before the service failover information was updated.
            if (stop)
                return;

            // The port comes from this server's own entry, and the listening address is the
            // wildcard of the chosen family.
            IPEndPoint client;
            if ((bool)useIPv6)
                client = new IPEndPoint(IPAddress.IPv6Any, udpConnections.UdpPort);
            else
                client = new IPEndPoint(IPAddress.Any, udpConnections.UdpPort);

            var udpClient = new UdpClient(client);
            // Checks stopEvent every 10 ms and sleeps a further 50 ms when no datagram is pending.
            // Receive is therefore only called with data waiting, and a stop is noticed within
            // about 60 ms.
            while (!stopEvent.WaitOne(10))
            {
                byte[] byteData = null;

                if (udpClient.Available == 0)
                {
                    Thread.Sleep(50);
                    continue;
                }

                try
                {
                    IPEndPoint remote = null;
                    byteData = udpClient.Receive(ref remote);
                }
                catch (ObjectDisposedException ex) //for the case when closing the socket before data is recieved. 
                {                                  //Yes there was a race condition and had to be fixed.
                    Logger.LogWarning("Error recieving data on the socket. Error: {0}", ex.Message);
                    // After a receive failure the client is rebuilt on the same endpoint and the
                    // loop continues, so a socket error never ends the receiver.
                    udpClient = new UdpClient(client);
                    continue;
                }
                catch (SocketException ex) 
                {
                    Logger.LogWarning("Error recieving data on the socket. Error: {0}", ex.Message);
                    udpClient.Close();
                    udpClient = new UdpClient(client);
                    continue;
                }

                // the mode is enabled we handle the data
                if (enabledEvent.WaitOne((0)) && byteData != null && byteData.Length > 0)
                {
                    // extract the received message
                    string message = Encoding.ASCII.GetString(byteData);

                    // did not want to serialize/deserialize, so a string of hand crafted data it is...
                    try
                    {
                        // Field layout, as built by CreateMessageString: 0 is the sender Guid with
                        // an optional '#' and number, 1 the in-failover flag, 2 the recorder Guid,
                        // 3 the recorder host, 4 the port, 5 a time in default format, 6 a
                        // version, 7 the UTC time in ISO 8601. A missing field or bad value
                        // throws, and the catch below logs it and drops the message.
                        var data = message.Split(';');

                        // client ids may be followed by '#' and a number
                        string failoverId = data[0];
                        // Stays 0 when there is no '#' or the text after it is not an integer. For
                        // example "…#0", which every message from CreateMessageString carries,
                        // also gives 0.
                        int safenumber = 0;
                        if (data[0].Contains("#"))
                        {
                            var idnumber = data[0].Split('#');
                            failoverId = idnumber[0];
                            int.TryParse(idnumber[1], out safenumber);
                        }
                        
                        Guid clientid = new Guid(failoverId);

                        // bool.Parse ignores case, so it reads the "True" or "False" written by
                        // bool.ToString on the sending side.
                        bool inFailover = bool.Parse(data[1]);
                        Guid businessRecorderGuid = new Guid(data[2]);
                        string hostName = data[3];
                        ushort port = ushort.Parse(data[4], CultureInfo.InvariantCulture);

                        DateTime remoteServerTime;

                        // Messages with eight or more fields carry the ISO time in field 7, which
                        // is parsed exactly. Shorter messages fall back to culture-invariant
                        // parsing of field 5.
                        if (data.Length > 7)
                        {
                            // UTC time in ISO 8601 format
                            remoteServerTime = DateTime.ParseExact(data[7], "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                        }
                        else
                        {
                            remoteServerTime = DateTime.Parse(data[5], CultureInfo.InvariantCulture);
                        }
                        // The event carries the local receive time rather than the sender's time;
                        // the remote time is only compared and logged.
                        DateTime localTime = DateTime.UtcNow;

                        Logger.LogDebug("Data recieved from failover server. Server: {0}. In failover: {1}. UtcTime:{2:dd.MM.yyyy - HH.mm.ss.fff}", 
                                        clientid,
                                        inFailover,
                                        remoteServerTime);

                        // Check that the remote UTC server time is in close sync with the local time - otherwise something is wrong
                        if (Math.Abs(remoteServerTime.Subtract(localTime).TotalMinutes) > 5)
                        {
                            // For example, remote 12:06:00 against local 12:00:00 is 6 minutes
                            // apart and gets this warning, but the message is still delivered
                            // below.
                            Logger.LogWarning("The UTC time on server {0} is more than 5 minutes off from mine.", clientid);
                        }

                        OnFailoverStatus(new FailoverServerStatusEventArgs(clientid, safenumber, localTime, inFailover, businessRecorderGuid, hostName, port));
                    }
                    catch (Exception ex)
                    {
                        // This also catches exceptions thrown by FailoverStatus handlers, since
                        // OnFailoverStatus runs inside this try.
                        Logger.LogWarning("Error processing recieved data from socket. Data: {0}. Error: {1}", message, ex.Message);
                    }
                }
            }

            udpClient.Close();
        }

        private void OnFailoverStatus(FailoverServerStatusEventArgs args)
        {
            // The null check is made outside the lock; only the invocation itself is serialized.
            if (FailoverStatus != null)
            {
                lock (failoverUpdateLock)
                {
                    FailoverStatus(this, args);
                }
            }
        }

        /// <summary>
        /// Data sending function for heartbeat. Stops when the service is stopped.
        /// </summary>
        /// <param name="o">Not used.</param>
        private void SendData(object o)
        {
            UdpClient udpClient4 = null;
            UdpClient udpClient6 = null;
            if (Socket.OSSupportsIPv4)
            {
                // One sending client per address family. It is shared by every send task of every
                // cycle and closed only when the loop ends.
                udpClient4 = new UdpClient(AddressFamily.InterNetwork);
            }
            if (Socket.OSSupportsIPv6)
            {
                udpClient6 = new UdpClient(AddressFamily.InterNetworkV6);
            }

            // Get the time from the config
            int sleepTime = (int)FailoverConfig.Instance.Failover.FailoverServerResponseTime.TotalMilliseconds;
            // The interval is the configured response time capped at 5000 ms. For example, 8
            // seconds configured gives 8000, reduced to 5000, while 2 seconds stays 2000.
            sleepTime = sleepTime > MaxFailoverServerResponseTime ? MaxFailoverServerResponseTime : sleepTime;

            // WaitOne returns true once stopEvent is set, which ends the loop; otherwise a cycle
            // starts after each interval.
            while (!stopEvent.WaitOne(sleepTime, false))
            {
                //when working as normal server
                if (WaitHandle.WaitAny(new WaitHandle[] { stopEvent, enabledEvent }) == 1)
                {
                    // The read lock covers only iterating the map and starting tasks. The tasks
                    // may run after it is released, using the captured connection point and byte
                    // array.
                    rwFailoverServerLock.EnterReadLock();
                    try
                    {
                        // One message per cycle, built once and sent to every target, so all
                        // servers get the same timestamps in a cycle.
                        string[] messages = { CreateMessageString() };

                        //send messages
                        for (int i = 0; i < messages.Length; i++)
                        {
                            byte[] message = Encoding.ASCII.GetBytes(messages[i]);

                            Logger.LogDebug("Send message to failovers: {0}", udpConnectionPoints.Count);
                            
                            foreach (KeyValuePair<Guid, UdpConnectionPoint> failover in udpConnectionPoints)
                            {
                                // stop is checked per target, so a Stop during a long list ends
                                // the cycle early.
                                if (stop)
                                    break;

                                // This server's own entry is kept in the map only for the
                                // receivers' port and is never sent to.
                                if (failover.Key == FailoverConfig.Instance.Failover.Guid)
                                    continue;

                                UdpConnectionPoint cp = failover.Value;
                                // One long-running task per target, so a slow send to one server
                                // does not delay the others. Tasks are not awaited and may overlap
                                // with the next cycle.
                                Task.Factory.StartNew(() =>
                                {
                                    Logger.LogDebug("Send message to failover {0}, port={1}", cp.HostName, cp.UdpPort);

                                    try
                                    {
                                        // Sends to every resolved address whose family matches a
                                        // client, so a host with one IPv4 and one IPv6 address
                                        // gets the message twice. A SocketException or
                                        // InvalidOperationException skips only the remaining
                                        // addresses of this host.
                                        foreach (IPAddress ipAddress in cp.HostEntry.AddressList)
                                        {
                                            IPEndPoint ep = new IPEndPoint(ipAddress, cp.UdpPort);
                                            if (Socket.OSSupportsIPv4 && ipAddress.AddressFamily == AddressFamily.InterNetwork)
                                            {
                                                udpClient4.Send(message, message.Length, ep);
                                            }
                                            if (Socket.OSSupportsIPv6 && ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                                            {
                                                udpClient6.Send(message, message.Length, ep);
                                            }
                                        }
                                    }
                                    catch (SocketException)
                                    {}//wtf? silent?!?!. Yes, due to old architecture, sends data to all servers even IP address is invalid of non exists. 
                                    //ok old practice is it will go for next normal server even if exception occurs, so better develop a new arch if in need!
                                    catch (InvalidOperationException)
                                    {}//silent too

                                }, TaskCreationOptions.LongRunning);
                            }
                        }
                    }
                    finally
                    {
                        rwFailoverServerLock.ExitReadLock();
                    }
                }
            }

            if (Socket.OSSupportsIPv4)
            {
                udpClient4.Close();
            }
            if (Socket.OSSupportsIPv6)
            {
                udpClient6.Close();
            }
        }

        /// <summary>
        /// Builds the heartbeat. With a running recorder it reads "&lt;own
        /// guid&gt;#0;True;&lt;recorder id&gt;;&lt;host&gt;;&lt;port&gt;;&lt;UTC time&gt;;1;&lt;ISO
        /// UTC time&gt;". Without one, the recorder fields become Guid.Empty, an empty host and
        /// port 0. Either way the message has eight fields, so receivers read the time from field
        /// 7.
        /// </summary>
        private static string CreateMessageString()
        {
            var sb = new StringBuilder(FailoverConfig.Instance.Failover.Guid.ToString());
            sb.Append("#0;");
            
            RecorderWatcher recorderWatcher;
            if (RecorderServiceController.Instance.GetWatcherForRunningService(out recorderWatcher))
            {
                // example MeltaLio Business/MeltaLio Corporate recorder:
                // "true;3af4f546-6f5f-4af9-9ba1-b5edb3885169;localhost;57760;2012-11-20 15:44:55;"

                // example MeltaLio Professional/MeltaLio Express recorder:
                // "false;00000000-0000-0000-0000-000000000000;;0;2012-11-20 15:44:55;"

                sb.Append(true.ToString());
                sb.Append(";");
                sb.Append(recorderWatcher.RecorderInformation.Id.ToString());
                sb.Append(";");
                sb.Append(recorderWatcher.RecorderInformation.HostName);
                sb.Append(";");
                sb.Append(recorderWatcher.RecorderInformation.FailoverPort.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                sb.Append(false.ToString());
                sb.Append(";" + Guid.Empty.ToString());
                sb.Append(";;0");
            }
            sb.Append(";");
            // Field 5 uses the current culture's default DateTime format; receivers of eight-field
            // messages do not parse it.
            sb.Append(DateTime.UtcNow);

            // Failover version for synchronize process
            int failoverVersion = 1;
            sb.Append(";");
            sb.Append(failoverVersion);

            // Server UTC time in ISO 8601 format
            sb.Append(";");
            // The round-trip "o" format of a UTC DateTime ends in "Z", which the receiver's exact
            // parse with AdjustToUniversal reads back as UTC.
            sb.Append(DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        /// <summary>
        /// Updates the failover servers. The failover service information is updated when the config socket receives system config from the event server.
        /// Event server sends the config if any of the fallback groups configuration is changed. 
        /// </summary>
        /// <param name="servers">The servers.</param>
        public void UpdateFailoverServers(IEnumerable<FailoverServerInformation> servers)
        {
            try
            {
                // The map is cleared and refilled under one write lock, so the sender and a
                // waiting receiver never see a partly filled map.
                rwFailoverServerLock.EnterWriteLock();
                Logger.LogDebug("Update failover servers: {0}", servers.Count());
                udpConnectionPoints.Clear();

                // Own server info:
                var myFailover = servers.FirstOrDefault(fs => fs.Id == FailoverConfig.Instance.Failover.Guid);

                // Computed once per call. If 30 seconds have passed, every failing host in this
                // call is logged; if not, none is. For example, with the last log 10 seconds ago,
                // no errors are logged now.
                var logError = DateTime.UtcNow - _lastSocketExceptionLogTime > TimeSpan.FromSeconds(30);

                // Always setup connection point "own server" as this is cheap - but resolving names can be expensive
                foreach (FailoverServerInformation failoverInformation in servers)
                {
                    // This skip applies only when this server's own entry is in the list; without
                    // it, no entry is skipped here.
                    if (myFailover != null
                        && myFailover.Id != failoverInformation.Id
                        && myFailover.HostName == failoverInformation.HostName
                        && myFailover.UdpPort == failoverInformation.UdpPort)
                        continue; //Skip other servers that use this server's own host name and port

                    // Only servers with an empty HotStandbyRecorderId get a connection point, so
                    // the others are never sent heartbeats.
                    if (failoverInformation.HotStandbyRecorderId == Guid.Empty)
                    {
                        try
                        {
                            udpConnectionPoints[failoverInformation.Id] = new UdpConnectionPoint(failoverInformation.HostName, failoverInformation.UdpPort);
                        }
                        catch (SocketException ex)
                        {
                            if (logError)
                            {
                                _lastSocketExceptionLogTime = DateTime.UtcNow;
                                Logger.LogError("Failed to resolve failover server hostname: '{0}'. Exeption: {1}", failoverInformation.HostName, ex);
                            }
                        }
                    }
                }
            }
            finally
            {
                rwFailoverServerLock.ExitWriteLock();
            }
        }
    }
}
