using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security;
using VideoOS.Platform.Data.MediaProviderInternal;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// MediaProviders implements relevant methods for media device to integrate with a recording server.
    /// </summary>
    public class MediaProviderService
    {
        /// <summary>
        /// SessionDisconnectedDelegate
        /// </summary>
        /// <param name="requestHeader"></param>
        internal delegate void SessionDisconnectedDelegate(RequestHeader requestHeader);

        private readonly Dictionary<int, MediaProviderChannel> _mediaProviders = new Dictionary<int, MediaProviderChannel>();
        private readonly Dictionary<int, MetadataProviderChannel> _metadataProviders = new Dictionary<int, MetadataProviderChannel>();
        private ServerService _serverService;
        private string _macAddress = string.Empty;
        private HardwareDefinition _hardwareDefinition;

        /// <summary>
        /// Initializes the instance by supplying the port (listening on incoming connections from recording servers)
        /// together with parameters which are reported back to the recording server when a connect is established
        /// </summary>
        /// <param name="port">Listening port</param>
        /// <param name="password">Recording server password</param>
        /// <param name="parameters">parameters</param>
        public virtual void Init(int port, string password, IDictionary<string, string> parameters)
        {
            Init(port, Login.Util.ToSecureString(password), parameters);
        }

        /// <summary>
        /// Initializes the instance by supplying the port (listening on incoming connections from recording servers)
        /// together with parameters which are reported back to the recording server when a connect is established
        /// </summary>
        /// <param name="port">Listening port</param>
        /// <param name="password">Recording server password</param>
        /// <param name="parameters">parameters</param>
        public virtual void Init(int port, SecureString password, IDictionary<string, string> parameters)
        {
            // Only one initialization is allowed; Close resets it so Init can be called again.
            if (_serverService != null)
            {
                throw new InvalidOperationException("Instance is already initialized");
            }

            _serverService = new ServerService(port, password, parameters);
            // The service gets callbacks for request validation, disconnects, media fetches and
            // metadata validation.
            _serverService.Init(ValidateMediaRequestReceived, SessionDisconnected, GetMediaData, ValidateMetadataRequestReceived);

            lock (_mediaProviders)
            {
                // Providers created before Init are initialized here; providers created later are
                // initialized in CreateMediaProvider.
                foreach (var mp in _mediaProviders.Values)
                {
                    mp.Init();
                }
            }
        }

        /// <summary>
        /// Initializes the instance by supplying the port (listening on incoming connections from recording servers)
        /// together with a HardwareDefinition
        /// </summary>
        /// <param name="port">Listening port</param>
        /// <param name="password">Recording server password</param>
        /// <param name="hardwareDefinition">hardwareDefinition</param>
        public virtual void Init(int port, string password, HardwareDefinition hardwareDefinition)
        {
            Init(port, Login.Util.ToSecureString(password), hardwareDefinition);
        }

        /// <summary>
        /// Initializes the instance by supplying the port (listening on incoming connections from recording servers)
        /// together with a HardwareDefinition
        /// </summary>
        /// <param name="port">Listening port</param>
        /// <param name="password">Recording server password</param>
        /// <param name="hardwareDefinition">hardwareDefinition</param>
        public virtual void Init(int port, SecureString password, HardwareDefinition hardwareDefinition)
        {
            if (hardwareDefinition == null)
            {
                throw new ArgumentNullDRARIVELException("hardwareDefinition");
            }

            _hardwareDefinition = hardwareDefinition;

            // Channels are 1-based against MetadataDevices. For example channel 2 uses
            // MetadataDevices[1], and a channel outside the list gets a null definition.
            foreach (var metadataProvider in _metadataProviders.Values)
            {
                MetadataDeviceDefintion metadataDeviceDefintion = null;
                if (metadataProvider.Channel > 0 && _hardwareDefinition.MetadataDevices.Count >= metadataProvider.Channel)
                {
                    metadataDeviceDefintion = _hardwareDefinition.MetadataDevices[metadataProvider.Channel - 1];
                    foreach (var metadataType in metadataDeviceDefintion.MetadataTypes)
                    {
                        foreach (var capability in metadataType.Capabilities)
                        {
                            // Only missing keys receive defaults, so values already set on the
                            // provider are kept.
                            if (!metadataProvider.ParameterDictionary.ContainsKey(capability.Name))
                            {
                                var defaultSetting = "";
                                if (capability is DataCapability)
                                {
                                    var capabilityWithData = (DataCapability)capability;
                                    // Numeric defaults use the invariant culture, so a value such
                                    // as 0.5 never becomes "0,5".
                                    defaultSetting = capabilityWithData.Default.ToString(CultureInfo.InvariantCulture);
                                }
                                if (capability is EnumCapability)
                                {
                                    var capabilityWithData = (EnumCapability)capability;
                                    defaultSetting = capabilityWithData.DefaultValue;
                                }
                                metadataProvider.ParameterDictionary[capability.Name] = defaultSetting;
                            }
                        }
                    }
                }
                metadataProvider.MetadataDeviceDefintion = metadataDeviceDefintion;
            }
            
            // Parameters are generated after the metadata defaults are applied, so the generated
            // set includes them.
            var parameters = hardwareDefinition.GenerateParameters(this);

            Init(port, password, parameters);
        }

        /// <summary>
        /// Close will disconnect from recording server (even though a recording server is unaware of
        /// the disappearance until a next data communication is attempted from recording server i.e. live stream update)
        /// </summary>
        public virtual void Close()
        {
            if (_serverService != null)
            {
                // The dictionary is drained one entry at a time, because removing entries while
                // enumerating it would throw.
                while (_mediaProviders.Count > 0)
                {
                    RemoveMediaProvider(_mediaProviders.Values.First());
                }
                while (_metadataProviders.Count > 0)
                {
                    RemoveMetadataProvider(_metadataProviders.Values.First());
                }
                _serverService.Close();
                _serverService = null;
            }
        }

        /// <summary>
        /// The MAC address can be used to uniquely identify a media device. The first MAC address
        /// reported by the plugin server will be used. Should a specific MAC address be supplied, that
        /// address will be used.
        /// </summary>
        public virtual string MacAddress
        {
            get
            {
                // An empty value means not yet chosen. The first MAC found is cached, and it stays
                // empty if none is found.
                if (_macAddress == "")
                {
                    var choices = Utility.GetMACChoices();
                    if (choices.Length > 0)
                    {
                        _macAddress = choices[0];
                    }
                }

                return _macAddress;
            }
            set
            {
                _macAddress = value;
            }
        }

        /// <summary>
        /// Equal to the CreateMediaProvider(channel, MediaContent.Jpeg)
        /// </summary>
        /// <param name="channel">Channel</param>
        public MediaProviderChannel CreateMediaProvider(int channel)
        {
            return CreateMediaProvider(channel, MediaContent.Jpeg);
        }

        /// <summary>
        /// Adds a media provider to the service. The must only be one media provider per channel.
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="content">Content</param>
        public MediaProviderChannel CreateMediaProvider(int channel, MediaContent content)
        {
            lock (_mediaProviders)
            {
                // The key combines channel and content, so one channel number can hold one
                // provider for each content type.
                int computedChannel = Utility.GetChannelFromMediaContent(channel, content);
                if (_mediaProviders.ContainsKey(computedChannel))
                {
                    throw new DRARIVELException(string.Format(CultureInfo.InvariantCulture, "A MediaProvider is already created for channel {0}", computedChannel));
                }

                var mediaProvider = Utility.CreateMediaProviderFromMediaContent(channel, content);
                _mediaProviders[computedChannel] = mediaProvider;

                // Providers added after Init are initialized at once; earlier ones wait for Init.
                if (_serverService != null)
                {
                    mediaProvider.Init();
                }

                return mediaProvider;
            }
        }

        /// <summary>
        /// The queueLength argument can be used by plugins to define a max number of metadata messages in send queue,
        /// in case the plugin produces metadata at a high frequency (at which time overrunning of queue is likely to happen)
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="queueLength">Queue length</param>
        /// <returns></returns>
        public MetadataProviderChannel CreateMetadataProvider(int channel, int queueLength = 1)
        {
            lock (_metadataProviders)
            {
                if (_metadataProviders.ContainsKey(channel))
                {
                    throw new DRARIVELException(string.Format(CultureInfo.InvariantCulture, "A MetadataProvider is already created for channel {0}", channel));
                }

                var metadataProvider = new MetadataProviderChannel(channel, queueLength);
                _metadataProviders[channel] = metadataProvider;
                return metadataProvider;
            }
        }

        /// <summary>
        /// Removes a media provider and will close the provider
        /// </summary>
        public void RemoveMediaProvider(MediaProviderChannel mediaProvider)
        {
            lock (_mediaProviders)
            {
                if (_mediaProviders.ContainsValue(mediaProvider))
                {
                    // The key is looked up by value, because the provider's Channel need not equal
                    // the computed key.
                    var mediaKey = _mediaProviders.FirstOrDefault(kvp => kvp.Value == mediaProvider).Key;
                    mediaProvider.Close();
                    _mediaProviders.Remove(mediaKey);
                }
            }
        }

        /// <summary>
        /// Removes a metadata provider and can be replaced with a new metadata provider
        /// </summary>
        public void RemoveMetadataProvider(MetadataProviderChannel metadataProvider)
        {
            lock (_metadataProviders)
            {
                if (_metadataProviders.ContainsValue(metadataProvider))
                {
                    // Removing by Channel works because metadata providers are keyed by their raw
                    // channel number.
                    _metadataProviders.Remove(metadataProvider.Channel);
                }
            }
        }

        /// <summary>
        /// List of media providers
        /// </summary>
        public ReadOnlyCollection<MediaProviderChannel> MediaProviders
        {
            get
            {
                // Returns a snapshot built without the lock, so later changes to the providers do
                // not appear in it.
                return new ReadOnlyCollection<MediaProviderChannel>(_mediaProviders.Values.ToList());
            }
        }

        internal MetadataProviderChannel GetMetadataProviderChannel(int channel)
        {
            lock (_metadataProviders)
            {
                if (_metadataProviders.ContainsKey(channel))
                {
                    return _metadataProviders[channel];
                }
            }
            return null;
        }

        internal MediaProviderChannel ValidateMediaRequestReceived(RequestHeader requestHeader)
        {
            MediaProviderChannel mediaProviderChannel;
            lock (_mediaProviders)
            {
                var channel = Utility.GetChannelFromRequestHeader(requestHeader);
                if (!_mediaProviders.TryGetValue(channel, out mediaProviderChannel))
                {
                    return null;
                }
            }

            // Only "stream" commands open a session. If a handler throws, the session is still
            // counted in the channel and the request is rejected.
            if (requestHeader.Command == "stream")
            {
                try
                {
                    mediaProviderChannel.FireSessionOpeningEvent(requestHeader);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(false, "MediaProviderService:SessionOpening", ex.Message);
                    return null;
                }
            }

            return mediaProviderChannel;
        }

        internal MetadataProviderChannel ValidateMetadataRequestReceived(RequestHeader requestHeader)
        {
            MetadataProviderChannel metadataProviderChannel;
            lock (_metadataProviders)
            {
                if (!_metadataProviders.TryGetValue(requestHeader.Channel, out metadataProviderChannel))
                {
                    return null;
                }
            }

            if (requestHeader.Command == "stream")
            {
                try
                {
                    metadataProviderChannel.FireSessionOpeningEvent(requestHeader);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(false, "MetadataProviderService:SessionOpening", ex.Message);
                    return null;
                }
            }

            // A "param" request updates settings, then notifies handlers, then regenerates the
            // parameters reported to the server, so they match the new values.
            if (requestHeader.Command == "param")
            {
                metadataProviderChannel.UpdateRelevantSettings(requestHeader);
                metadataProviderChannel.FireParametersChanged(requestHeader);
                if (_hardwareDefinition != null)
                {
                    _serverService.Parameters = _hardwareDefinition.GenerateParameters(this);
                }
            }
            return metadataProviderChannel;
        }

        internal void SessionDisconnected(RequestHeader requestHeader)
        {
            if (requestHeader.MediaProviderSession != null)
            {
                try
                {
                    // Metadata sessions use the raw session channel as their key, while media
                    // sessions use the computed channel key.
                    if (requestHeader.MediaProviderSession.MediaContent == MediaContent.MetaData)
                    {
                        lock (_metadataProviders)
                        {
                            MetadataProviderChannel metadataProviderChannel;
                            if (_metadataProviders.TryGetValue(requestHeader.MediaProviderSession.Channel, out metadataProviderChannel))
                            {
                                metadataProviderChannel.FireSessionClosedEvent(requestHeader);
                            }
                        }
                    }
                    else
                    {
                        lock (_mediaProviders)
                        {
                            MediaProviderChannel mediaProviderChannel;
                            var channel = Utility.GetChannelFromRequestHeader(requestHeader);
                            if (_mediaProviders.TryGetValue(channel, out mediaProviderChannel))
                            {
                                mediaProviderChannel.FireSessionClosedEvent(requestHeader);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(false, "MediaProviderService:SessionDisconnected", ex.Message);
                }
            }
        }

        internal MediaData GetMediaData(MediaProviderChannel mediaProvider, RequestHeader requestHeader)
        {
            try
            {
                // Exceptions thrown by handlers are logged and turned into null, so the server
                // loop keeps running.
                return mediaProvider.ExecGetMediaDataEvent(requestHeader);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "MediaProviderService:GetMediaData", ex.Message);
                return null;
            }
        }
    }
}
