/*
 * Holds the state of one client connection on the communication channel. The constructor picks
 * plain or encrypted authentication from whether the client sent a public key, and for the
 * encrypted case derives a shared secret through DHEncryption. LogIn must run before the view,
 * carousel and video helpers exist. It builds a login provider, validates and logs in, and only on
 * success creates ViewGroup, ViewGroups and Video, all wired to this session's shared stream,
 * playback and carousel managers. Close tears down the session's data channels and playback
 * controllers.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.ApiGateway;
using VideoOS.Mobile.Server.Service.MetaChannel.CommChannel;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Server.Service.ViewGroups;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// One client connection of the communication channel: its key exchange, its login and, once logged in,
    /// the user's views, streams and playback controllers.
    /// </summary>
    internal class CommunicationSession : ICommChannelUserContext, ILoginDetails
    {
        public CommunicationSession(ConnectParams connectParams)
        {
            // An empty or missing public key means no key exchange takes place, so Encryption
            // stays null and is handed to the login provider as null.
            PlainAuthentication = string.IsNullOrEmpty(connectParams.PublicKey);
            DeviceId = connectParams.DeviceId;
            if (!PlainAuthentication)
            {
                Encryption = new DHEncryption(connectParams.EncodingPadding, connectParams.PrimeLength);
                Encryption.GenerateSecretKey(connectParams.PublicKey);
            }
        }

        public Guid ConnectionId { get; } = Guid.NewGuid();

        public DateTime LastCommandUtc { get; set; } = DateTime.UtcNow;

        public bool PlainAuthentication { get; }

        public DHEncryption Encryption { get; }

        public ILoginProvider LoginProvider { get; private set; }

        /// <summary>
        /// Before LogIn has created a provider, the session reports Validating.
        /// </summary>
        public LoginState State => LoginProvider?.State ?? LoginState.Validating;

        public Guid DeviceId { get; set; }

        public LoginParams LoginParams { get; private set; } = new LoginParams();

        public UserContext UserContext => LoginProvider?.UserContext;

        public string UserName => LoginProvider?.UserName;

        /// <summary>
        /// This session always reports a null user hash.
        /// </summary>
        public string UserHash => null;

        public bool ADUser => LoginProvider?.ADUser ?? false;

        public ViewGroupDataSource ViewGroup { get; private set; }

        public DescriptionCache DescriptionCache { get; } = new DescriptionCache(new Dictionary<ServerId, VideoOS.Platform.Proxy.RestApi.RestApiClient>());

        public StreamChannelsManager StreamChannels { get; } = new StreamChannelsManager();

        public PlaybackControllersManager PlaybackControllers { get; } = new PlaybackControllersManager();

        public CarouselsManager Carousels { get; } = new CarouselsManager();

        public CommChannelViewGroups ViewGroups { get; private set; }

        public CommChannelVideo Video { get; private set; }

        /// <summary>
        /// Logs the user in with the command's login settings; once logged in, the user's views and the
        /// session's stream commands are set up.
        /// </summary>
        public ErrorCodes LogIn(Command command)
        {
            // LoginParams is replaced on every call, even when the login that follows fails.
            LoginParams = new LoginParams(command);
            LoginProvider = LoginProviderFactory.Create(new LoginSettingsParams(command), Encryption, PlainAuthentication, DeviceId);
            var result = LoginProvider.Validate();
            // Login runs only after Validate returns OK, so the first non-OK code is the one
            // returned.
            if (result == ErrorCodes.OK)
                result = LoginProvider.Login();
            if (result == ErrorCodes.OK)
            {
                // ViewGroup, ViewGroups and Video are set only on a successful login and stay null
                // until then. All three share this session's managers, so Close reaches the
                // streams and controllers they open.
                ViewGroup = CommChannelViewGroups.CreateViewGroupDataSource(this, this);
                ViewGroups = new CommChannelViewGroups(this, Carousels);
                Video = new CommChannelVideo(new CommChannelStream(this, this, StreamChannels, PlaybackControllers, Carousels));
            }
            return result;
        }

        public void Close()
        {
            StreamChannels.IterateDataChannels(channel => StreamChannels.DeleteDataChannel(channel.Key));
            PlaybackControllers.Close();
        }
    }
}
