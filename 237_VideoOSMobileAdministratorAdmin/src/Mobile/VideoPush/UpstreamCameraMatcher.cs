/*
 * Finds, on a background thread, which configured cameras point at the mobile server's own machine
 * and writes their IDs into the upstream entries that still lack one. The constructor stores the
 * server parameters and the entry list, then starts Worker. Worker resolves the mobile service
 * host, fetches all cameras and walks them and their children recursively. A camera claims the
 * first unassigned entry whose port equals the camera's port, provided one of the camera's
 * resolved addresses is also an address of that host. Callers poll HasCompleted and State while
 * the entries are changed in place from the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Mobile.SDK.Portable.Server.Base;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush
{
    internal class UpstreamCameraMatcher
    {
        /// <summary>
        /// Processing shares the value 0 with Initial, so it reads as not completed. Negative
        /// values are failures, and HasCompleted is true for them just as for Completed.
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
        /// <summary>
        /// Set when any entry receives a camera ID; this class never resets it.
        /// </summary>
        private bool _matchFound;

        public States State { get; private set; }

        public bool MatchFound => _matchFound;

        public UpstreamCameraMatcher(IServerParams serverParams, UpstreamParamsList paramsList)
        {
            State = States.Initial;
            _thread = new Thread(Worker);

            _serverParams = serverParams;
            _paramsList = paramsList;
            // The thread starts only after both fields are assigned, because Worker reads them at
            // once.
            _thread.Start();
        }

        private void PrepareForMatching()
        {
            // Looks up the mobile service registered for this server; its service data carries the
            // computer name resolved below.
            var uri = ServiceScanner.GetServiceInfo(_serverParams.ServerId, Constants.MobileServiceType);
            // Matching stops at the error state; the catch keeps it because it is no longer Initial.
            if (uri.Instance == Guid.Empty)
            {
                State = States.ErrorXpmoNotRunning;
                throw new InvalidOperationException("Mobile service instance is not available.");
            }

            var serverData = ServerData.FromXml(uri.ServiceData);
            // Holds every address of the mobile server's machine for ProcessCamera to compare
            // against. A DNS failure here ends the run as ErrorUnknown.
            _hostEntry = Dns.GetHostEntry(serverData.ComputerName);
        }

        public void Worker()
        {
            try
            {
                State = States.Initial;

                PrepareForMatching();

                // just process all cameras, since we will only match any 'upstream' camera as requested.
                var items = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Camera);

                ProcessSync(items);
                
                State = States.Completed;
            }
            catch (Exception)
            {
                // Failures such as DNS or configuration lookups become ErrorUnknown.
                if (State == States.Initial)
                    State = States.ErrorUnknown;
            }
        }

        public bool HasCompleted()
        {
            // True for Completed and both error states; false while Initial or Processing.
            return State != States.Initial;
        }

        private void ProcessSync(IEnumerable<Item> items)
        {
            if (items == null)
                return;

            foreach (var item in items)
            {
                // Each item is tried as a camera and then descended into, so cameras nested under
                // groups at any depth are reached. Items without an Address key throw inside
                // ProcessCamera and are skipped.
                ProcessCamera(item);
                ProcessGroup(item);
            }
        }

        private bool IsLocalhost(Uri cameraUri)
        {
            var host = cameraUri.Host;
            return IsLocalhost(host);
        }

        private bool IsLocalhost(string host)
        {
            return "127.0.0.1" == host || "0.0.0.0" == host || "localhost" == host.ToLower();
        }

        private IPAddress[] GetCameraAddressList(Uri cameraUri, Item cameraItem)
        {
            // A local camera address means the camera sits on its recording server's machine, so
            // that server's hostname is resolved instead. If that hostname is local as well, this
            // machine's own name is used.
            if (IsLocalhost(cameraUri))
            {
                // make sure we are reacting properly on a situation when the server ID is not present
                if (cameraItem.FQID.ServerId == null)
                    return null;

                // if this is the server hosting both management and recording server, we are adding 'server hostname' to the list of hosts to match
                if (IsLocalhost(cameraItem.FQID.ServerId.ServerHostname))
                    return Dns.GetHostAddresses(Dns.GetHostName());

                // system guy defines camera using remote 'hostname:port'; we have a candidate camera
                return Dns.GetHostAddresses(cameraItem.FQID.ServerId.ServerHostname);
            }

            // A host that cannot be resolved yields null, which makes ProcessCamera skip the
            // camera.
            try
            {
                return Dns.GetHostAddresses(cameraUri.Host);
            }
            catch
            {
                // nothing to do, we cannot exclude this camera
            }

            return null;
        }

        private void ProcessCamera(Item item)
        {
            try
            {
                var address = item.Properties["Address"];

                if (!address.Contains("://"))
                    address = @"http://" + address;

                var cameraUri = new Uri(address);

                var port = cameraUri.Port;

                // collect addresses
                var cameraAddressList = GetCameraAddressList(cameraUri, item);
                if (cameraAddressList == null)
                    return;

                // Entries are tried in list order and entries already holding an ID are skipped,
                // so the first matching camera in traversal order wins. The break lets one camera
                // fill at most one entry.
                foreach (var p in _paramsList)
                {
                    if (p.Port != port)
                        continue;
                    if (p.CameraId != Guid.Empty)
                        continue;

                    if (!_hostEntry.IsIpAddressTheSame(cameraAddressList))
                        continue;

                    _matchFound = true;

                    // The CameraId setter also looks up and stores the camera's name.
                    p.CameraId = item.FQID.ObjectId;
                    break;
                }
            }
            catch (Exception)
            {
                // not needed to log since this would be mass
            }
        }

        private void ProcessGroup(Item item)
        {
            var items = item.GetChildren();
            // The property pattern skips a null or empty child list.
            if (items is { Count: > 0 })
                ProcessSync(items);
        }
    }

    public static class HostEntryExtensions {
        /// <summary>
        /// True when the address equals any address of the entry.
        /// </summary>
        public static bool IsIpAddressTheSame(this IPHostEntry entry, IPAddress address) {
            var result = false;
            foreach (var a in entry.AddressList)
                if (address.Equals(a)) {
                    result = true;
                    break;
                }

            return result;
        }

        /// <summary>
        /// True as soon as any pair of addresses is equal; an empty list on either side gives
        /// false.
        /// </summary>
        public static bool IsIpAddressTheSame(this IPHostEntry entry, IPAddress[] addressList) {
            foreach (var a in entry.AddressList)
            foreach (var b in addressList) {
                if (b.Equals(a))
                    return true;
            }

            return false;
        }
    }
} 
