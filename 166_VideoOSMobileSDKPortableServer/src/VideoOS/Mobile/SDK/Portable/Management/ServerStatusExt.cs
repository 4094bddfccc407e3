/*
 * Turns one ServerStatus snapshot into summary objects: per-user bandwidth and stream counts,
 * per-recording-server groups of cameras and users, and server-wide input and output bandwidth.
 * The ServerStatusExt constructor resets its state, then builds MobileUserExt wrappers. Next it
 * groups cameras by recording server and lets each server pick its users from those wrappers.
 * Last, it sums input bandwidth from the same wrappers. CheckFlags with the zero MobileUsers mask
 * always passes, so the user step always runs. It must run first, because both later steps read
 * MobileUsers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Management
{
    public class ServerStatusExt
    {
        /// <summary>
        /// These four values are copied only in InitMobileUsers, so they keep their defaults on an
        /// instance built by the parameterless constructor.
        /// </summary>
        public DateTime UpSince { get; set; }
        public ServerVersion ServerVersion { get; set; }
        public long CpuUsagePercentage { get; set; }
        public long ThreadsCount { get; set; }
        /// <summary>
        /// Filled by InitInputBand: each live item counts once, while each playback counts every
        /// time.
        /// </summary>
        public long InputBandKB { get; set; }
        public double InputBandDecimalKB { get; set; }
        /// <summary>
        /// Sum over all users of audio plus video output bandwidth, added in InitMobileUsers.
        /// </summary>
        public long OutputBandKB { get; set; }
        public double OutputBandDecimalKB { get; set; }
        public string ExternalIp { get; set; }
        public List<MobileUserExt> MobileUsers { get; set; }
        public List<RecordingServerExt> RecordingServers { get; set; }

        /// <summary>
        /// Bits are tested with CheckFlags. MobileUsers is 0, so its test passes for any flags. All
        /// has the value 1, like RecordingServers, so passing All behaves exactly as passing
        /// RecordingServers.
        /// </summary>
        [Flags]
        public enum ParseData
        {
            MobileUsers = 0x00,
            RecordingServers = 0x01,
            All = 0x1
        }

        public ServerStatusExt()
        {
            Initialize();
        }

        /// <summary>
        /// status must not be null, because its members are read directly. The default flags value
        /// 1 builds users and recording servers; passing 0 builds users only.
        /// </summary>
        public ServerStatusExt(ServerStatus status, ParseData flags = ParseData.RecordingServers)
        {
            Initialize();
            // Always true, since the mask is 0; this step must run before the next two, which read
            // MobileUsers.
            if (CheckFlags(flags, ParseData.MobileUsers))
            {
                InitMobileUsers(status);
            }

            if (CheckFlags(flags, ParseData.RecordingServers))
            {
                InitRecordingSevres(status);
            }
            // Must follow the user step, because it walks only the MobileUsers connections, not
            // status.
            InitInputBand();
            ExternalIp = status.ExternalIp;
        }

        internal void Initialize()
        {
            MobileUsers = new List<MobileUserExt>();
            RecordingServers = new List<RecordingServerExt>();
            InputBandKB = 0;
            InputBandDecimalKB = 0;
            OutputBandKB = 0;
            OutputBandDecimalKB = 0;
        }

        /// <summary>
        /// True only when every bit of mask is set in flags. For example, flags 1 with mask 1 gives
        /// true, flags 0 with mask 1 gives false, and mask 0 gives true for any flags.
        /// </summary>
        internal bool CheckFlags(ParseData flags, ParseData mask)
        {
            return ((flags & mask) == mask);
        }

        /// <summary>
        /// Appends to MobileUsers and adds to the OutputBand totals without clearing them, so a
        /// second call doubles both. Each user gets the full camera list so that its connections
        /// can be matched to cameras.
        /// </summary>
        internal void InitMobileUsers(ServerStatus status)
        {
            UpSince = status.UpSince;
            ServerVersion = status.ServerVersion;
            CpuUsagePercentage = status.CpuUsagePercentage;
            ThreadsCount = status.ThreadsCount;
            foreach(var user in status.MobileUsers)
            {
                var userExt = new MobileUserExt(user, status.Cameras);
                MobileUsers.Add(userExt);
                // Example: a user with 100 KB of video and 20 KB of audio output adds 120 to
                // OutputBandKB.
                OutputBandKB += userExt.TotalBandKB;
                OutputBandDecimalKB += userExt.TotalBandDecimalKB;
            }
        }

        /// <summary>
        /// Order is required: InitRSMobileUsers iterates the RecordingServers list that
        /// InitRSCameras creates.
        /// </summary>
        internal void InitRecordingSevres(ServerStatus status)
        {
            InitRSCameras(status);
            InitRSMobileUsers();
        }

        /// <summary>
        /// Groups cameras by RecordingServerId, with a linear search per camera. A server entry is
        /// created the first time its id appears and takes its name from that camera.
        /// </summary>
        internal void InitRSCameras(ServerStatus status)
        {
            foreach (var camera in status.Cameras)
            {
                // Example: cameras A and B on S1 and camera C on S2 give S1 with A and B, then S2
                // with C, in first-seen order.
                var rsServer = RecordingServers.FirstOrDefault(
                    server => server.ServerId == camera.RecordingServerId);
                if (rsServer == null)
                {
                    rsServer = new RecordingServerExt()
                    {
                        ServerId = camera.RecordingServerId,
                        ServerName = camera.RecordingServerName
                    };
                    RecordingServers.Add(rsServer);
                }

                var rsCamera = new RSCameraExt(camera, status);
                rsServer.Cameras.Add(rsCamera);
            }
        }

        /// <summary>
        /// Each server keeps only the users that have at least one connection to its own cameras.
        /// </summary>
        internal void InitRSMobileUsers()
        {
            foreach (var rs in RecordingServers)
                rs.InitMobileUsers(MobileUsers);
        }

        /// <summary>
        /// Live connections add input bandwidth once per ItemId, and playbacks add it every time.
        /// Other types add it only if no live for that item was counted earlier. Example: two users
        /// live on camera X at 50 KB each plus one playback of X at 30 KB give 50 + 30 = 80.
        /// </summary>
        internal void InitInputBand()
        {
            var lives = new List<Guid>();
            foreach (var user in MobileUsers)
            {
                foreach (var connectionExt in user.UserConnections)
                {
                    var conenction = connectionExt.Connection;
                    if (conenction.GetConnectionType() == UserConnection.ConnectionTypes.Playback
                        || !lives.Contains(conenction.ItemId))
                    {
                        InputBandKB += conenction.InputBandwidth.BandwidthInKB;
                        InputBandDecimalKB += conenction.InputBandwidth.BandwidthDecimalInKB;
                        // Only live ids are recorded, so later playbacks of the same item still
                        // count.
                        if (conenction.GetConnectionType() == UserConnection.ConnectionTypes.Live)
                        {
                            lives.Add(conenction.ItemId);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps one MobileUser. Identity, state and endpoints read through to it, while the bandwidth
    /// and stream counters are computed once in the constructor. With the parameterless
    /// constructor, MobileUser stays null, so those read-through getters throw
    /// NullReferenceException.
    /// </summary>
    public class MobileUserExt
    {
        public Guid UserId { get { return MobileUser.UserId; } }
        public string UserName { get { return MobileUser.UserName; } }
        public LoginState UserState { get { return MobileUser.GetUserState(); } }
        public EndPoint LocalEndPoint { get { return MobileUser.LocalEndPoint; } }
        public EndPoint RemoteEndPoint { get { return MobileUser.RemoteEndPoint; } }
        public long TotalVideoBandKB { get; set; }
        public double TotalVideoBandDecimalKB { get; set; }
        public long TotalAudioBandKB { get; set; }
        public double TotalAudioBandDecimalKB { get; set; }
        public long TotalBandKB { get { return TotalVideoBandKB + TotalAudioBandKB; } }
        public double TotalBandDecimalKB { get { return TotalVideoBandDecimalKB + TotalAudioBandDecimalKB; } }
        public long LivesCount { get; set; }
        public long PlaybacksCount { get; set; }
        public long UploadCount { get; set; }
        public long TranscodedVideoStreamsCnt { get; set; }
        public long FMp4VideoStreamsCnt { get; set; }
        public long TranscodedAudioStreamsCnt { get; set; }
        public MobileUser MobileUser { get; private set; }
        public List<UserConnectionExt> UserConnections { get; set; }

        public MobileUserExt()
        {
            Initialize();
        }

        /// <summary>
        /// Called with the full camera list, so each connection is matched by ItemId against every
        /// camera.
        /// </summary>
        public MobileUserExt(MobileUser mobileUser, List<Camera> cameras)
        {
            Initialize();
            MobileUser = mobileUser;
            foreach (var userConnection in mobileUser.UserConnections)
            {
                // Null when no camera matches; RecordingServerExt later skips such connections.
                var camera = cameras.FirstOrDefault(c => c.CameraId == userConnection.ItemId);
                UserConnections.Add(new UserConnectionExt(userConnection, camera));
                // Any data type other than Audio is counted as video bandwidth.
                if (userConnection.GetStreamDataType() == VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamDataType.Audio)
                {
                    TotalAudioBandKB += userConnection.OutputBandwidth.BandwidthInKB;
                    TotalAudioBandDecimalKB += userConnection.OutputBandwidth.BandwidthDecimalInKB;
                }
                else
                {
                    TotalVideoBandKB += userConnection.OutputBandwidth.BandwidthInKB;
                    TotalVideoBandDecimalKB += userConnection.OutputBandwidth.BandwidthDecimalInKB;
                }
                // Connection types other than these three leave every counter unchanged.
                switch (userConnection.GetConnectionType())
                {
                    case UserConnection.ConnectionTypes.Live:
                        LivesCount++;
                        break;
                    case UserConnection.ConnectionTypes.Playback:
                        PlaybacksCount++;
                        break;
                    case UserConnection.ConnectionTypes.Upload:
                        UploadCount++;
                        break;
                }

                // Transcoded streams are split into audio and video counts. fMP4 counts as video
                // whatever its data type, and other stream types are not counted.
                switch (userConnection.GetStreamType())
                {
                    case UserConnection.StreamType.Transcoded:
                        if (userConnection.GetStreamDataType() == VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamDataType.Audio)
                        {
                            TranscodedAudioStreamsCnt++;
                        }
                        else
                        {
                            TranscodedVideoStreamsCnt++;
                        }
                        break;
                    case UserConnection.StreamType.fMP4:
                        FMp4VideoStreamsCnt++;
                        break;
                }
            }
        }

        internal void Initialize()
        {
            UserConnections = new List<UserConnectionExt>();
            TotalAudioBandKB = 0;
            TotalAudioBandDecimalKB = 0;
            TotalVideoBandKB = 0;
            TotalVideoBandDecimalKB = 0;
            LivesCount = 0;
            PlaybacksCount = 0;
            UploadCount = 0;
            TranscodedAudioStreamsCnt = 0;
            TranscodedVideoStreamsCnt = 0;
            FMp4VideoStreamsCnt = 0;
        }
    }

    /// <summary>
    /// Pairs a raw connection with its matched camera, which is null when no camera id matched.
    /// </summary>
    public class UserConnectionExt
    {
        public UserConnection Connection { get; set; }
        public Camera CameraParams { get; set; }

        public UserConnectionExt()
        {
        }

        public UserConnectionExt(UserConnection connection, Camera camera)
        {
            Connection = connection;
            CameraParams = camera;
        }
    }

    public class RecordingServerExt
    {
        public Guid ServerId { get; set; }
        public string ServerName { get; set; }
        public List<RSCameraExt> Cameras { get; set; }
        public List<RSMobileUserExt> MobileUsers { get; set; }

        public RecordingServerExt()
        {
            Initialize();
        }

        internal void Initialize()
        {
            Cameras = new List<RSCameraExt>();
            MobileUsers = new List<RSMobileUserExt>();
        }

        /// <summary>
        /// For each user, sums input and output bandwidth and counts connection types, but only
        /// over connections whose camera belongs to this server. Example: a user with two lives on
        /// this server's cameras and one on another server gets LivesCount 2.
        /// </summary>
        internal void InitMobileUsers(List<MobileUserExt> mobileUsers)
        {
            foreach (var mobileUser in mobileUsers)
            {
                RSMobileUserExt mob = null;
                foreach (var conn in mobileUser.UserConnections)
                {
                    // Connections with no matched camera cannot be attributed to any server and
                    // are skipped.
                    if (conn.CameraParams != null && conn.CameraParams.RecordingServerId == ServerId)
                    {
                        // Created on the first match, so users without a match add no entry.
                        if (mob == null)
                        {
                            mob = new RSMobileUserExt(mobileUser);
                        }
                        mob.InBandKB += conn.Connection.InputBandwidth.BandwidthInKB;
                        mob.OutBandKB += conn.Connection.OutputBandwidth.BandwidthInKB;
                        var connType = conn.Connection.GetConnectionType();
                        switch (connType)
                        {
                            case UserConnection.ConnectionTypes.Live:
                                mob.LivesCount++;
                                break;
                            case UserConnection.ConnectionTypes.Playback:
                                mob.PlaybacksCount++;
                                break;
                            case UserConnection.ConnectionTypes.Upload:
                                mob.UploadsCount++;
                                break;
                            // The bandwidth of this connection has already been added before the
                            // type check.
                            default:
                                Logger.Instance.Log(LogContent.Error, "RecordingServerExt.InitMobileUsers", "Invalid conncetion type");
                                break;
                        }
                    }
                }
                if (mob != null)
                    MobileUsers.Add(mob);
            }
        }
    }

    /// <summary>
    /// Per-camera slice within a recording server, counted from every user connection whose ItemId
    /// equals this camera's id.
    /// </summary>
    public class RSCameraExt
    {
        public Guid CameraId { get; set; }
        public string CameraName { get; set; }
        public int LivesCount { get; set; }
        public int PlaybacksCount { get; set; }
        /// <summary>
        /// Protected, so uploads are counted but outside callers cannot read the count.
        /// </summary>
        protected long UploadsCount { get; set; }
        public long BandKB { get; set; }

        public RSCameraExt()
        {
            Initialize();
        }

        /// <summary>
        /// Scans all connections of all users once per camera, so building every camera costs
        /// cameras times connections. BandKB sums input bandwidth only.
        /// </summary>
        public RSCameraExt(Camera camera, ServerStatus status)
        {
            Initialize();
            CameraId = camera.CameraId;
            CameraName = camera.CameraName;
            foreach (var mobile in status.MobileUsers)
            {
                foreach (var conn in mobile.UserConnections)
                {
                    if (conn.ItemId == CameraId)
                    {
                        BandKB += conn.InputBandwidth.BandwidthInKB;
                        var connType = conn.GetConnectionType();
                        switch (connType)
                        {
                            case UserConnection.ConnectionTypes.Live:
                                LivesCount++;
                                break;
                            case UserConnection.ConnectionTypes.Playback:
                                PlaybacksCount++;
                                break;
                            case UserConnection.ConnectionTypes.Upload:
                                UploadsCount++;
                                break;
                            // Unmatched connection types are logged; their bandwidth is already in
                            // BandKB.
                            default:
                                Logger.Instance.Log(LogContent.Error, "RSCameraExt.RSCameraExt", "Wrong connection type");
                                break;
                        }
                    }
                }
            }
        }

        internal void Initialize()
        {
            LivesCount = 0;
            PlaybacksCount = 0;
            UploadsCount = 0;
            BandKB = 0;
        }
    }

    public class RSMobileUserExt
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public int LivesCount { get; set; }
        public int PlaybacksCount { get; set; }
        public int UploadsCount { get; set; }
        public long InBandKB { get; set; }
        public long OutBandKB { get; set; }

        public RSMobileUserExt()
        {
            Initialize();
        }

        /// <summary>
        /// Copies only the id and name; the counters start at zero for the caller to add to.
        /// </summary>
        public RSMobileUserExt(MobileUserExt mobileUser)
        {
            Initialize();
            UserId = mobileUser.UserId;
            UserName = mobileUser.UserName;
        }

        internal void Initialize()
        {
            LivesCount = 0;
            PlaybacksCount = 0;
            UploadsCount = 0;
            InBandKB = 0;
            OutBandKB = 0;
        }
    }
}
