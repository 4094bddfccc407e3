/*
 * Aggregates usage per recording server. RecordingServerExt keeps one RSMobileUserExt for each
 * mobile user that has connections to the server identified by ServerId, summing bandwidth and
 * counting live versus playback connections. RSCameraExt makes the same count for one camera
 * across a ServerStatus. ServerId must be set before InitMobileUsers runs, because it filters
 * every connection. The Cameras list starts empty and nothing here fills it.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.MetaChannel.CommEnties;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.SDK.Management
{
    //A ready to use class that extends the recording server data
    //so that users can easily add the numbers of active connection/playback to each camera and recording server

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

        /// <summary>
        /// Replaces both lists with new empty ones. InitMobileUsers only appends, so calling it
        /// twice without this adds each user again.
        /// </summary>
        internal void Initialize()
        {
            Cameras = new List<RSCameraExt>();
            MobileUsers = new List<RSMobileUserExt>();
        }

        internal void InitMobileUsers(List<MobileUserExt> mobileUsers)
        {
            RSMobileUserExt rsMobileUser;
            foreach (MobileUserExt mobileUser in mobileUsers)
            {
                // Reset for each user so the entry is created lazily, only when one of that user's
                // connections belongs to this server; users with none are left out.
                rsMobileUser = null;
                foreach (UserConnectionExt userConnection in mobileUser.UserConnections)
                {
                    if (userConnection.CameraParams.RecordingServerId == ServerId)
                    {
                        if (rsMobileUser == null)
                            rsMobileUser = new RSMobileUserExt(mobileUser);

                        // Example: a 100 KB live input and a 40 KB playback input on this server
                        // give InBandKB 140, LivesCount 1 and PlaybacksCount 1.
                        rsMobileUser.InBandKB += userConnection.Connection.InputBandwidth.BandwidthInKB;
                        rsMobileUser.OutBandKB += userConnection.Connection.OutputBandwidth.BandwidthInKB;

                        switch (userConnection.Connection.GetConnectionType())
                        {
                            case UserConnection.ConnectionTypes.Live:
                                rsMobileUser.LivesCount++;
                                break;
                            case UserConnection.ConnectionTypes.Playback:
                                rsMobileUser.PlaybacksCount++;
                                break;
                            default:
                                // Connections of any other type still add their bandwidth above,
                                // but they count toward neither total.
                                Log.Log.Error("RecordingServerExt.InitMobileUsers", "Invalid conncetion type");
                                break;
                        }
                    }
                }

                if (rsMobileUser != null)
                {
                    MobileUsers.Add(rsMobileUser);
                }
            }
        }
      
    }

    //This class extends the camera object in the Server Status
    public class RSCameraExt //RecordingServerCameraEXT
    {
        public Guid CameraId { get; set; }
        public string CameraName { get; set; }

        public int LivesCount { get; set; }
        public int PlaybacksCount { get; set; }
        public long BandKB { get; set; }

        public RSCameraExt()
        {
            Initialize();
        }

        public RSCameraExt(Camera camera, ServerStatus status)
        {
            Initialize();
            CameraId = camera.CameraId;
            CameraName = camera.CameraName;
            // Every connection of every user in the status is scanned and matched by CameraId, so
            // a camera watched by two users sums both of them.
            foreach (MobileUser mobileUser in status.MobileUsers)
            {
                foreach (UserConnection userConnection in mobileUser.UserConnections)
                {
                    if (userConnection.CameraId == CameraId)
                    {
                        // Only input bandwidth is summed here, whereas the mobile-user totals keep
                        // input and output separate.
                        BandKB += userConnection.InputBandwidth.BandwidthInKB;
                        switch (userConnection.GetConnectionType())
                        {
                            case UserConnection.ConnectionTypes.Live:
                                LivesCount++;
                                break;
                            case UserConnection.ConnectionTypes.Playback:
                                PlaybacksCount++;
                                break;
                            default:
                                Log.Log.Error("RSCameraExt.RSCameraExt", "Wrong connection type");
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
            BandKB = 0;
        }
    }

    public class RSMobileUserExt
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public int LivesCount { get; set; }
        public int PlaybacksCount { get; set; }
        public long InBandKB { get; set; }
        public long OutBandKB { get; set; }

        public RSMobileUserExt()
        {
            Initialize();
        }

        /// <summary>
        /// Copies only the identity; the counters start at zero and are filled by
        /// RecordingServerExt.InitMobileUsers.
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
            InBandKB = 0;
            OutBandKB = 0;
        }
    }
}
