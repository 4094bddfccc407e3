/*
 * Sends a live stream request through CommChannelVideo with a hand-built session and a one-camera
 * configuration, then checks the error code that comes back. The extern alias lets the server's
 * types be named through the MobileServer:: prefix in the using aliases below. LoggedInSession
 * serves as both the user context and the login details that CommChannelStream takes. Site answers
 * every lookup with the single camera. The command is built the way a client builds one: its kind
 * is set first, then VideoParams writes the camera id, live signal, size and frame rate into it.
 */
extern alias MobileServer;

using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;
using Xunit;
using CarouselsManager = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.Helpers.CarouselsManager;
using CommChannelStream = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.CommChannel.CommChannelStream;
using CommChannelVideo = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.CommChannel.CommChannelVideo;
using CommunicationManager = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.CommunicationManager;
using DescriptionCache = MobileServer::VideoOS.Mobile.Server.Service.ApiGateway.DescriptionCache;
using ICommChannelUserContext = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.ICommChannelUserContext;
using ILoginDetails = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.Helpers.ILoginDetails;
using PlaybackControllersManager = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.Helpers.PlaybackControllersManager;
using StreamChannelsManager = MobileServer::VideoOS.Mobile.Server.Service.MetaChannel.Helpers.StreamChannelsManager;
using ViewGroupDataSource = MobileServer::VideoOS.Mobile.Server.Service.ViewGroups.ViewGroupDataSource;

namespace VideoOS.Tests.MobileServer
{
    /// <summary>
    /// A client's live video request as a logged-in session's video commands take it (no VMS is here, so no
    /// client login succeeds through the communication channel), written as 166's SDK client writes it.
    /// </summary>
    public class LiveVideoRequestTests
    {
        [Fact]
        public void ALiveVideoRequestForACameraOpensAVideoChannelOut()
        {
            // The camera's FQID object id is the id the request names and the id Site matches on;
            // the parent id is empty and the server id gets a fresh Guid.
            var camera = new Item(new ServerId(ServerId.CorporateRecordingServerType, "127.0.0.1", 1, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), "Camera", FolderType.No, Kind.Camera);
            // This one session object is passed twice below, once for each interface it
            // implements.
            var session = new LoggedInSession(new UserContext { Configuration = new Site(camera) });
            // Each manager is a new instance made for this channel alone.
            var video = new CommChannelVideo(new CommChannelStream(session, session, new StreamChannelsManager(), new PlaybackControllersManager(), new CarouselsManager()));
            var command = new Command();
            // The kind is set on the command first; ConvertToCommand then adds the video
            // parameters to this same command through its ref argument.
            command.SetCommandKind(Command.CommandKinds.RequestStream);
            // Asks for 320 by 240 at 8 frames per second on the live signal, for the camera Site
            // holds.
            new VideoParams { CameraId = camera.FQID.ObjectId, SignalType = StreamParamsHelper.SignalType.Live, DestWidth = 320, DestHeight = 240, FPS = 8 }.ConvertToCommand(ref command);

            // The second argument is a new random string id for this request, and the shared
            // CommunicationManager instance is passed in.
            var answer = video.ProcessCommandRequestStream(command, Guid.NewGuid().ToString(), CommunicationManager.Instance);

            // Not ProcomErrorParamInvalid: the channel is made, and with no VMS login it gets no video source and
            // fails to start.
            Assert.Equal(ErrorCodes.ProcomErrorInternal, answer);
        }

        /// <summary>
        /// Always reports the LoggedIn state for user operator with default login parameters; the
        /// view group, description cache and user hash are null.
        /// </summary>
        private class LoggedInSession : ICommChannelUserContext, ILoginDetails
        {
            public LoggedInSession(UserContext userContext) { UserContext = userContext; }
            public UserContext UserContext { get; }
            public string UserName => "operator";
            public string UserHash => null;
            public bool ADUser => false;
            public ViewGroupDataSource ViewGroup => null;
            public DescriptionCache DescriptionCache => null;
            public LoginState State => LoginState.LoggedIn;
            /// <summary>
            /// DeviceId is the only member a caller can change.
            /// </summary>
            public Guid DeviceId { get; set; }
            public LoginParams LoginParams { get; } = new LoginParams();
        }

        /// <summary>
        /// A configuration holding one camera: each lookup returns it when the object id matches
        /// (and the kind, where one is given), and returns null or an empty list otherwise.
        /// </summary>
        private class Site : VideoOS.Platform.Configuration
        {
            private readonly Item _camera;
            public Site(Item camera) { _camera = camera; }
            /// <summary>
            /// The server FQID is the camera's own FQID, so the site and the camera share one
            /// server id.
            /// </summary>
            public override FQID ServerFQID => _camera.FQID;
            public override string ServerName => "site";
            public override List<Item> GetItems() => new List<Item> { _camera };
            public override Item GetItem(FQID fqid) => fqid.ObjectId == _camera.FQID.ObjectId ? _camera : null;
            public override Item GetItem(Guid objectId, Guid kind) => objectId == _camera.FQID.ObjectId && kind == Kind.Camera ? _camera : null;
            /// <summary>
            /// The server id is ignored and the lookup falls through to the object id and kind
            /// overload.
            /// </summary>
            public override Item GetItem(ServerId serverId, Guid objectId, Guid kind) => GetItem(objectId, kind);
            public override List<Item> GetItemsByKind(Guid kind) => kind == Kind.Camera ? GetItems() : new List<Item>();
        }
    }
}
