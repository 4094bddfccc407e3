/*
 * Hands out a multicast client endpoint (address and port) for each device from a configurable
 * range, and removes it from the in-use set again when the connection data is released. Each
 * device keeps a preferred endpoint, so it gets the same one back when that endpoint is still free
 * and in range. Settings come from the recorder's configuration rows, either as a full data set or
 * as a diffgram. A diffgram that changes anything stops the multicast handlers of started devices.
 * The `_usedEndPoints` lock guards the endpoint bookkeeping and all multicast settings, and a
 * separate lock guards the session-to-device map.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Threading;
using VideoOS.Common.Integration.Threading.Internal;
using VideoOS.Recorder.MulticastExtensions;


namespace VideoOS.Recorder
{
    /// <summary>
    /// Thrown by the settings reader when a multicast setting cannot be read. SetSettings catches
    /// it, logs it and rejects the whole settings block.
    /// </summary>
    [Serializable()]
    public class InvalidMulticastSettingsException : Exception
    {
        public InvalidMulticastSettingsException()
        {
        }

        public InvalidMulticastSettingsException(string message) : base(message)
        {
        }

        public InvalidMulticastSettingsException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor, needed so the `[Serializable]` exception can be rebuilt from
        /// serialized data.
        /// </summary>
        protected InvalidMulticastSettingsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    internal sealed class LiveMulticastProcessor : ILiveMulticastProcessor
    {
        /// <summary>
        /// Set only from the parsed "MulticastEnabled" setting. The processor does not read this
        /// flag itself, so endpoints are still issued while it is false.
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// The constructor creates a pool named "Live multicast", but the public setter lets
        /// callers replace it.
        /// </summary>
        public SmartThreadPool ThreadPool { get; set; }

        private IPAddress _multicastServerAddress;
        private int _multicastServerPort;

        /// <summary>
        /// Remembers which endpoint each device was last given. An entry stays after release, so a
        /// device can get the same endpoint back on its next request.
        /// </summary>
        private PreferredAddressTable _preferredAddresses = new PreferredAddressTable();
        private HashSet<string> _usedEndPoints = new HashSet<string>();

        private IRecorderEnvironment _environment;

        /// <summary>
        /// Default client range used until SetSettings applies configured values. Range changes
        /// never clear the preferred table, so AcquireAddress checks stored endpoints against the
        /// current range.
        /// </summary>
        private IPEndPointRange _multicastRange = new IPEndPointRange(IPAddress.Parse("232.0.1.0"),
            IPAddress.Parse("232.255.255.255"), 6000, 7000);

        /// <summary>
        /// Default MTU and TTL returned to clients until settings overwrite them.
        /// </summary>
        private short _serverMTU = 1500;
        private short _ttl = 128;

        /// <summary>
        /// Maps a session id to a device id, guarded by `_seesionsLock` and not by the endpoint
        /// lock.
        /// </summary>
        private Dictionary<Guid, Guid> _sessions = new Dictionary<Guid, Guid>();

        private IRecorderInfo RecorderInfo => _environment.RecorderInfo;

        private IConfigurationLookupProvider ConfigurationLookupProvider => _environment.ConfigurationLookupProvider;

        private IDeviceProvider DeviceProvider => _environment.DeviceProvider;

        private ILogger Logger => _environment.EngineLogger;

        private object _seesionsLock = new object();

        public LiveMulticastProcessor(IRecorderEnvironment environment)
        {
            if (environment == null)
            {
                throw new ArgumentNullException(nameof(environment));
            }

            _environment = environment;
            ThreadPool = new SmartThreadPool();
            ((WorkItemsGroupBase)ThreadPool).Name = "Live multicast";
        }

        /// <summary>
        /// Returns null when every endpoint in the range is in use. Picking the endpoint and
        /// marking it used happen under one lock, so two concurrent callers cannot receive the same
        /// endpoint. The server address, MTU and TTL are copied under the same lock, so they match
        /// one consistent settings state.
        /// </summary>
        public MulticastInfo GetMulticastConnectData(Guid deviceId)
        {
            MulticastInfo returnMulticastInfo = null;
            lock (_usedEndPoints)
            {
                var multicastEndPoint = AcquireAddress(deviceId);

                if (multicastEndPoint != null)
                {
                    _usedEndPoints.Add(multicastEndPoint.ToString());

                    returnMulticastInfo = new MulticastInfo(multicastEndPoint.Address, multicastEndPoint.Port);
                    returnMulticastInfo.MulticastServerAddress = _multicastServerAddress;
                    returnMulticastInfo.MulticastServerPort = _multicastServerPort;
                    returnMulticastInfo.ServerMTU = _serverMTU;
                    returnMulticastInfo.TTL = _ttl;
                }
            }

            return returnMulticastInfo;
        }

        /// <summary>
        /// Must be called while holding `_usedEndPoints`. It returns the device's preferred
        /// endpoint when it is still valid. Otherwise it scans the range twice: the first scan
        /// takes an endpoint that is neither in use nor preferred by any device, and the second
        /// accepts an endpoint preferred by another device as long as it is not in use. Whatever is
        /// chosen becomes the device's new preferred endpoint.
        /// </summary>
        private IPEndPoint AcquireAddress(Guid deviceId)
        {
            var addressByDevice = _preferredAddresses.QueryByDevice(deviceId);

            if (addressByDevice != null)
            {
                if (_usedEndPoints.Contains(addressByDevice.ToString()) ||
                    !_multicastRange.IsWithinRange(addressByDevice.Address) ||
                    addressByDevice.Port < _multicastRange.StartPort ||
                    addressByDevice.Port > _multicastRange.EndPort)
                {
                    _preferredAddresses.Unregister(deviceId);

                    // Check if any address is still available and can be issued
                    _multicastRange.StartIPAddress = _multicastRange.StartIPAddress;
                    // Each scan starts from the endpoint the range yields first and ends when that
                    // same endpoint comes round again, so it checks every endpoint once.
                    var firstAddress = _multicastRange.GetNextIPEndPoint();
                    var address = firstAddress;

                    do
                    {
                        if (!_usedEndPoints.Contains(address.ToString()) && !_preferredAddresses.IsAddressRegistered(address))
                        {
                            _preferredAddresses.Register(deviceId, address);

                            return address;
                        }

                        address = _multicastRange.GetNextIPEndPoint();
                    } while (!address.Equals(firstAddress) == true);

                    // No address found. Is there a one kicked of the unregistration? If no just issue an already registered address...
                    _multicastRange.StartIPAddress = _multicastRange.StartIPAddress;
                    firstAddress = _multicastRange.GetNextIPEndPoint();
                    address = firstAddress;

                    // Fallback scan: reuses an endpoint another device prefers, provided nobody is
                    // using it right now.
                    do
                    {
                        if (!_usedEndPoints.Contains(address.ToString()))
                        {
                            _preferredAddresses.Register(deviceId, address);

                            return address;
                        }

                        address = _multicastRange.GetNextIPEndPoint();
                    } while (!address.Equals(firstAddress) == true);

                    // There is no valid endpoint address available
                    return null;
                }

                return addressByDevice;
            }

            // No address connected to device, find the first available address and bind it
            _multicastRange.StartIPAddress = _multicastRange.StartIPAddress;
            // The device has no preferred endpoint yet, so the same two-scan search runs, first
            // for an unclaimed and unused endpoint.
            var firstEndPoint = _multicastRange.GetNextIPEndPoint();
            var endPoint = firstEndPoint;

            do
            {
                if (!_usedEndPoints.Contains(endPoint.ToString()) && !_preferredAddresses.IsAddressRegistered(endPoint))
                {
                    _preferredAddresses.Register(deviceId, endPoint);

                    return endPoint;
                }

                endPoint = _multicastRange.GetNextIPEndPoint();
            } while (!endPoint.Equals(firstEndPoint) == true);


            // All address are taken...
            // Is any address unbound from a device, and not in use?
            _multicastRange.StartIPAddress = _multicastRange.StartIPAddress;
            firstEndPoint = _multicastRange.GetNextIPEndPoint();
            endPoint = firstEndPoint;

            // Every endpoint is preferred by some device, so the first endpoint not in use is
            // taken over for this device.
            do
            {
                if (!_usedEndPoints.Contains(endPoint.ToString()))
                {
                    _preferredAddresses.Register(deviceId, endPoint);

                    return endPoint;
                }

                endPoint = _multicastRange.GetNextIPEndPoint();
            } while (!endPoint.Equals(firstEndPoint) == true);

            // Dang... no more addresses...
            // Is out of addresses, no address endpoint can be found.
            return null;
        }

        /// <summary>
        /// Rebuilds the same "address:port" key that GetMulticastConnectData stored. Releasing an
        /// endpoint that is not in use does nothing, so double release is harmless. The device's
        /// preferred entry is left in place.
        /// </summary>
        public void ReleaseMulticastConnectData(MulticastInfo multicastInfo)
        {
            if (multicastInfo == null)
            {
                throw new ArgumentNullException(nameof(multicastInfo));
            }

            lock (_usedEndPoints)
            {
                var endpoint = new IPEndPoint(multicastInfo.MulticastAddress, multicastInfo.MulticastClientPort).ToString();

                _usedEndPoints.Remove(endpoint); 
            }
        }

        /// <summary>
        /// Applies the full configuration for this recorder and its service. If either row is
        /// missing, nothing is applied. Settings are applied before the server address, and the
        /// change results are ignored here.
        /// </summary>
        public void SetConfiguration(ConfigurationDataSet configurationDataSet)
        {
            if (configurationDataSet == null)
            {
                throw new ArgumentNullException(nameof(configurationDataSet));
            }

            var recordersRow = configurationDataSet.Recorders.FindByIDRecorder(RecorderInfo.RecorderId.ToString());

            if (recordersRow == null)
            {
                // This should never happen, but if so skips the rest, since it is propalby an error in the input
                return;
            }

            var recordingServerServiceConfigurableRow =
                configurationDataSet.RecordingServerServiceConfigurable.FindByPKID(RecorderInfo.ServiceId.ToString());

            if (recordingServerServiceConfigurableRow == null)
            {
                return;
            }

            SetSettings(recordersRow.MulticastSettings);
            SetServerAddress(recordingServerServiceConfigurableRow.MulticastServerAddress);
        }

        public void UpdateConfigurationFromDiffGram(ConfigurationDataSet configurationDataSetDiff)
        {
            if (configurationDataSetDiff == null)
            {
                throw new ArgumentNullException(nameof(configurationDataSetDiff));
            }

            var recordersConfigChanges = false;
            // `DataTable.GetChanges()` returns null when the table has no changed rows, so a
            // diffgram that does not touch recorders skips the settings step.
            var recorderConfigurable = (ConfigurationDataSet.RecordersDataTable) configurationDataSetDiff.Recorders.GetChanges();
            
            // Check if this recorder is involved
            if (recorderConfigurable != null)
            {                
                var currentRecorder = recorderConfigurable.FindByIDRecorder(RecorderInfo.RecorderId.ToString());

                if (currentRecorder != null)
                {
                    recordersConfigChanges |= SetSettings(currentRecorder.MulticastSettings);
                }
            }

            var recordingServerConfigurableData = 
            (ConfigurationDataSet.RecordingServerServiceConfigurableDataTable)configurationDataSetDiff.RecordingServerServiceConfigurable.GetChanges();

            if (recordingServerConfigurableData != null)
            {
                var recordingServerConfigurableRow =
                    recordingServerConfigurableData.FindByPKID(RecorderInfo.ServiceId.ToString());

                if (recordingServerConfigurableRow != null)
                {
                    recordersConfigChanges |= SetServerAddress(recordingServerConfigurableRow.MulticastServerAddress);
                }
            }

            // "Changed" means that a settings block or server address was parsed and applied, not
            // that a value differs. Re-sending identical valid settings still stops the handlers.
            if (recordersConfigChanges)
            {
                // If there is any change in the data, clear the device objects running multicast and make
                // sure they are read on their next configuration.     
                var deviceIds = ConfigurationLookupProvider.GetDeviceIds(true);

                foreach (var deviceId in deviceIds)
                {
                    var device = DeviceProvider.GetStartedIDevice(deviceId);

                    if (device != null && device.MulticastHandler != null)
                    {
                        device.MulticastHandler.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when every value was parsed and applied. It returns false for empty
        /// input, malformed XML or an unreadable setting. Other exception types are not caught and
        /// propagate to the caller.
        /// </summary>
        private bool SetSettings(string settingsXml)
        {
            if (string.IsNullOrEmpty(settingsXml))
            {
                return false;
            }

            // Deserialize the XML
            Settings multicastSettings;

            try
            {
                multicastSettings = new Settings(settingsXml);
            }
            catch (System.Xml.XmlException e)
            {
                Logger.LogError(
                    "Failed to set live multicast settings for LiveMulticastProcessor exception={0}", e);
                return false;
            }

            // Parse settings
            bool enabled;
            IPAddress startIPaddress;
            IPAddress endIPaddress;
            int startPort;
            int endPort;
            short serverMTU;
            short ttl;

            try
            {
                enabled = multicastSettings.GetSettingAsBool("MulticastEnabled");
                startIPaddress = multicastSettings.GetSettingAsIPAddress("ClientIPRangeStart");
                endIPaddress = multicastSettings.GetSettingAsIPAddress("ClientIPRangeEnd");
                startPort = multicastSettings.GetSettingAsInt32("ClientPortRangeStart");
                endPort = multicastSettings.GetSettingAsInt32("ClientPortRangeEnd");
                serverMTU = multicastSettings.GetSettingAsInt16("MTU");
                ttl = multicastSettings.GetSettingAsInt16("TTL");
            }
            catch (InvalidMulticastSettingsException e)
            {
                Logger.LogError(
                    "Failed to set live multicast settings for LiveMulticastProcessor exception={0}", e);
                return false;
            }

            // All values are parsed before this point, so a failure leaves the previous settings
            // intact. Applying them under the endpoint lock means AcquireAddress never sees a
            // half-updated range.
            lock (_usedEndPoints)
            {
                Enabled = enabled;
                _multicastRange.StartIPAddress = startIPaddress;
                _multicastRange.EndIPAddress = endIPaddress;
                _multicastRange.StartPort = startPort;
                _multicastRange.EndPort = endPort;
                _serverMTU = serverMTU;
                _ttl = ttl;
            }

            return true;
        }

        private bool SetServerAddress(string serverAddress)
        {
            if (string.IsNullOrEmpty(serverAddress))
            {
                return false;
            }

            // The address is validated first so an invalid value is logged and the previous server
            // address is kept.
            if (!IPAddress.TryParse(serverAddress, out var _))
            {
                Logger.LogError(
                    "Failed to set live multicast settings for LiveMulticastProcessor, Error: The multicast server address was invalid.");
                return false;
            }

            lock (_usedEndPoints)
            {
                _multicastServerAddress = IPAddress.Parse(serverAddress);
            }

            return true;
        }

        /// <summary>
        /// A repeated session id keeps its first device mapping. The new device id is ignored.
        /// </summary>
        public void RegisterSession(Guid sessionId, Guid deviceId)
        {
            lock (_seesionsLock)
            {
                if (!_sessions.ContainsKey(sessionId))
                {
                    _sessions.Add(sessionId, deviceId);
                }
            }
        }

        /// <summary>
        /// Removing an unknown session id does nothing, so repeated calls are harmless.
        /// </summary>
        public void UnregisterSession(Guid sessionId)
        {
            // Unregister can be called several times as 1 bug..
            lock (_seesionsLock)
            {
                if (_sessions.ContainsKey(sessionId))
                {
                    _sessions.Remove(sessionId);
                }
            }
        }

        /// <summary>
        /// On a miss, this returns false and sets `deviceId` to `Guid.Empty`.
        /// </summary>
        public bool GetDeviceIdBySessionId(Guid sessionId, out Guid deviceId)
        {
            var success = false;
            deviceId = Guid.Empty;

            lock (_seesionsLock)
            {
                if (_sessions.ContainsKey(sessionId))
                {
                    deviceId = _sessions[sessionId];
                    success = true;
                }
            }

            return success;
        }
    }
}
