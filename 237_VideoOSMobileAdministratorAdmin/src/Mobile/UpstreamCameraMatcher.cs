/*
 * Starts a background thread on construction. The thread resolves the host of the mobile service
 * chosen by the server parameters. It then walks the cameras and their children depth first,
 * giving each upstream entry the first camera whose port matches and whose address resolves to one
 * of that host's addresses. Camera ids in the shared list are cleared before matching. State ends
 * at Completed or an error value, and callers poll HasCompleted and MatchFound.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    internal class UpstreamCameraMatcher
    {
        /// <summary>
        /// Initial and Processing share the value 0, so HasCompleted cannot tell them apart.
        /// </summary>
        public enum States
        {
            Initial = 0,
            Processing = 0,
            Completed = 1,
            ErrorUnknown = -1,
            ErrorXpmoNotRunning = -2
        }

        private readonly IServerParams _serverParams;
        private readonly UpstreamParamsList _paramsList;
        private readonly Thread _thread;
        private IPHostEntry _hostEntry;
        private bool _matchFound;
        public States State { get; private set; }
        public bool MatchFound { get { return _matchFound; } }

        /// <summary>
        /// The thread starts only after both fields are assigned, because Worker reads them at
        /// once.
        /// </summary>
        public UpstreamCameraMatcher(IServerParams serverParams, UpstreamParamsList paramsList)
        {
            State = States.Initial;
            _thread = new Thread(Worker);
            this._serverParams = serverParams;
            this._paramsList = paramsList;

            _thread.Start();
        }

        private void PrepareForMatching()
        {
            ServiceURIInfo serviceInfo = MobileServiceScanner.GetServiceInfo(_serverParams.ServerId);
            if (serviceInfo.Instance == Guid.Empty)
            {
                // State is set before the throw so that Worker's catch keeps this error instead of
                // replacing it with ErrorUnknown.
                State = States.ErrorXpmoNotRunning;
                throw new InvalidOperationException("Mobile service instance is not available.");
            }
            // ServiceData is parsed only when the mobile service instance is known.
            ServerData serverData = ServerData.FromXml(serviceInfo.ServiceData);
            _hostEntry = Dns.GetHostEntry(serverData.ComputerName);

            // Clearing first lets every entry be matched again. Each clear also resets that
            // entry's camera name.
            _paramsList.ClearCameraIds();
        }

        public void Worker()
        {
            try
            {
                State = States.Initial;
                PrepareForMatching();
                List<Item> analyticsEventSources = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Camera);
                ProcessSync(analyticsEventSources);
                State = States.Completed;
            }
            catch (Exception)
            {
                // Only failures that left State untouched become ErrorUnknown.
                if (State == States.Initial)
                {
                    State = States.ErrorUnknown;
                }
            }
        }

        public bool HasCompleted()
        {
            return State != States.Initial;
        }

        private void ProcessSync(IEnumerable<Item> items)
        {
            if (items == null)
                return;

            foreach (Item item in items)
            {
                ProcessCamera(item);
                ProcessGroup(item);
            }
        }

        private bool IsLocalhost(Uri cameraUri)
        {
            string deviceHost = cameraUri.Host;
            return IsLocalhost(deviceHost);
        }

        private bool IsLocalhost(string host)
        {
            return "127.0.0.1" == host || "0.0.0.0" == host || "localhost" == host.ToLower();
        }

        private IPAddress[] GetCameraAddressList(Uri cameraUri, Item cameraItem)
        {
            // A loopback camera address is resolved through its recording server's hostname, or
            // through this machine's addresses when that hostname is itself loopback. These DNS
            // calls are outside the try block and throw into ProcessCamera's catch.
            if (IsLocalhost(cameraUri))
            {
                if (cameraItem.FQID.ServerId == null)
                    return null;

                if (IsLocalhost(cameraItem.FQID.ServerId.ServerHostname))
                    return Dns.GetHostAddresses(Dns.GetHostName());

                return Dns.GetHostAddresses(cameraItem.FQID.ServerId.ServerHostname);
            }

            try
            {
                return Dns.GetHostAddresses(cameraUri.Host);
            }
            catch
            {
            }

            return null;
        }

        private void ProcessCamera(Item item)
        {
            // A failure for one camera, such as a missing Address or a host that cannot be
            // resolved, is swallowed so the scan continues.
            try
            {
                string uriString = item.Properties["Address"];
                if (!uriString.Contains("://"))
                {
                    uriString = "http://" + uriString;
                }

                Uri uri = new Uri(uriString);
                int cameraPort = uri.Port;
                IPAddress[] cameraAddressList = GetCameraAddressList(uri, item);
                if (cameraAddressList == null)
                    return;

                foreach (UpstreamParams upParams in _paramsList)
                {
                    // Entries that already hold a camera are skipped, and the loop breaks after
                    // one assignment, so each camera fills at most the first free entry with its
                    // port.
                    if (upParams.Port == cameraPort && upParams.CameraId == Guid.Empty &&
                        _hostEntry.IsIpAddressTheSame(cameraAddressList))
                    {
                        _matchFound = true;
                        upParams.CameraId = item.FQID.ObjectId;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void ProcessGroup(Item item)
        {
            List<Item> children = item.GetChildren();
            if ((children != null) && (children.Count > 0))
                ProcessSync(children);
        }
    }
}
