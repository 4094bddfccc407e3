/*
 * Builds a summary of a ServerStatus: mobile users with their stream totals, cameras grouped under
 * their recording servers, and the server's input and output bandwidth. The constructor runs its
 * steps in a fixed order. User parsing fills MobileUsers and OutputBandKB, and recording-server
 * parsing then hands that list to each server. Input bandwidth is computed last from the users'
 * connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.MetaChannel.CommEnties;

namespace VideoOS.Mobile.SDK.Management
{
    public class ServerStatusExt
    {
        [Flags]
        public enum ParseData
        {
            MobileUsers =       0,
            RecordingServers =  1,
            All =               1,   
        }
        #region Properties
        public DateTime UpSince { get; set; }
        public ServerVersion ServerVersion { get; set; }

        public long CpuUsagePercentage { get; set; }
        public long ThreadsCount { get; set; }

        public long InputBandKB { get; set; }
        public long OutputBandKB { get; set; }

        public List<MobileUserExt> MobileUsers { get; set; }
        public List<RecordingServerExt> RecordingServers { get; set; }
        #endregion
        #region Constructors
        public ServerStatusExt()
        {
            Initialize();
        }

        /// <summary>
        /// Users are parsed before recording servers because InitRSMobileUsers reads the
        /// MobileUsers list built by InitMobileUsers.
        /// </summary>
        public ServerStatusExt(ServerStatus status, ParseData flags = ParseData.RecordingServers)
        {
            Initialize();

            if (CheckFlags(flags, ParseData.MobileUsers))
            {
                InitMobileUsers(status);
            }

            if (CheckFlags(flags, ParseData.RecordingServers))
            {
                InitRecordingSevres(status);
            }
            
            InitInputBand();
        }
        #endregion
        #region Private
        internal void Initialize()
        {
            MobileUsers = new List<MobileUserExt>();
            RecordingServers = new List<RecordingServerExt>();

            InputBandKB = 0;
            OutputBandKB = 0;
        }

        /// <summary>
        /// True only when every bit set in mask is also set in flags; extra bits in flags are
        /// ignored.
        /// </summary>
        internal bool CheckFlags(ParseData flags, ParseData mask)
        {
            return (flags & mask) == mask;
        }

        /// <summary>
        /// Server-wide fields are copied here along with the users. OutputBandKB grows by each
        /// user's TotalBandKB, so it ends as the sum over all users.
        /// </summary>
        internal void InitMobileUsers(ServerStatus status)
        {
            UpSince = status.UpSince;
            ServerVersion = status.ServerVersion;
            CpuUsagePercentage = status.CpuUsagePercentage;
            ThreadsCount = status.ThreadsCount;

            foreach (MobileUser user in status.MobileUsers)
            {
                var userExt = new MobileUserExt(user, status.Cameras);
                MobileUsers.Add(userExt);
                OutputBandKB += userExt.TotalBandKB;
            }
        }

        internal void InitRecordingSevres(ServerStatus status)
        {
            InitRSCameras(status);
            InitRSMobileUsers();
        }
        
        /// <summary>
        /// Init Recording server list and its camera list
        /// </summary>
        internal void InitRSCameras(ServerStatus status)
        {
            // Groups cameras by RecordingServerId: the first camera seen for an id creates the
            // server entry and supplies its name, and later cameras with that id are appended to
            // it. Servers therefore appear in the order their first camera appears.
            foreach (Camera camera in status.Cameras)
            {
                RecordingServerExt recordingServer = RecordingServers.Find(server => server.ServerId == camera.RecordingServerId);

                if (recordingServer == null)
                {
                    recordingServer = new RecordingServerExt()
                    {
                        ServerId = camera.RecordingServerId,
                        ServerName = camera.RecordingServerName
                    };
                    RecordingServers.Add(recordingServer);
                }

                var cameraExt = new RSCameraExt(camera, status);
                recordingServer.Cameras.Add(cameraExt);
            }
        }
        
        internal void InitRSMobileUsers()
        {
            foreach (RecordingServerExt server in RecordingServers)
            {
                server.InitMobileUsers(MobileUsers);

            }
        }

        /// <summary>
        /// Live connections add input bandwidth only for the first live connection seen per camera,
        /// while every playback connection adds its own. For example, three live connections to
        /// camera A at 100 KB each plus one playback of A at 80 KB give 100 + 80 = 180.
        /// </summary>
        internal void InitInputBand()
        {
            var liveCameraIds = new List<Guid>();
            UserConnection conn;
            foreach (MobileUserExt user in MobileUsers)
            {
                foreach (UserConnectionExt connection in user.UserConnections)
                {
                    conn = connection.Connection;
                    if ((conn.GetConnectionType() == UserConnection.ConnectionTypes.Playback) 
                        || !liveCameraIds.Contains(conn.CameraId))
                    {
                        InputBandKB += conn.InputBandwidth.BandwidthInKB;
                        if (conn.GetConnectionType() == UserConnection.ConnectionTypes.Live)
                        {
                            liveCameraIds.Add(conn.CameraId);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
