/*
 * Wraps one MobileUser with totals drawn from its connections: a bandwidth sum, counts of native,
 * live and playback streams, and a list pairing each connection with its camera. Identity and
 * endpoint properties read straight through to the wrapped MobileUser. The totals are computed
 * once in the constructor and are not refreshed afterwards.
 */
using LoginState = VideoOS.Mobile.Portable.MetaChannel.CommEntries.LoginState;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.MetaChannel.CommEnties;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Management
{
    /// <summary>
    /// Mobile user extendent class with summary info about user connections
    /// </summary>
    public class MobileUserExt
    {
        #region Properties
        public Guid UserId { get { return MobileUser.UserId; } }

        public string UserName { get { return MobileUser.UserName; } }

        public LoginState UserState { get { return MobileUser.GetUserState(); } }

        public EndPoint LocalEndPoint { get { return MobileUser.LocalEndPoint; } }

        public EndPoint RemoteEndPoint { get { return MobileUser.RemoteEndPoint; } }

        public long TotalBandKB { get; set; }

        public long LivesCount { get; set; }

        public long PlaybacksCount { get; set; }

        public long NativeStreamsCnt { get; set; }

        public MobileUser MobileUser { get; private set; }

        public List<UserConnectionExt> UserConnections { get; set; }
        #endregion
        #region Constructors
        public MobileUserExt()
        {
            Initialize();
        }

        /// <summary>
        /// Walks each connection of mobileUser once and searches cameras by CameraId for each one,
        /// so a connection whose camera is absent is kept with a null CameraParams. Bandwidth is
        /// added for every connection, whatever its type.
        /// </summary>
        public MobileUserExt(MobileUser mobileUser, List<Camera> cameras)
        {
            Initialize();
            MobileUser = mobileUser;
            Camera cam;
            foreach (var userConnection in mobileUser.UserConnections)
            {
                cam = cameras.FirstOrDefault(camera => camera.CameraId == userConnection.CameraId);
                UserConnections.Add(new UserConnectionExt(userConnection, cam));
                TotalBandKB += userConnection.OutputBandwidth.BandwidthInKB;
                var streamType = userConnection.GetStreamType();

                // Native streams count only toward NativeStreamsCnt, so a native live stream
                // raises neither LivesCount nor PlaybacksCount; two native connections and one
                // non-native live connection give NativeStreamsCnt 2 and LivesCount 1.
                if (streamType == UserConnection.StreamType.Native)
                {
                    ++NativeStreamsCnt;
                }
                else
                {
                    // Connection types other than Live and Playback fall through the switch and
                    // are counted nowhere.
                    switch (userConnection.GetConnectionType())
                    {
                        case UserConnection.ConnectionTypes.Live:
                            ++LivesCount;
                            break;

                        case UserConnection.ConnectionTypes.Playback:
                            ++PlaybacksCount;
                            break;
                    }
                }
            }
        }
        #endregion
        #region Private
        /// <summary>
        /// Must run before the constructor's loop, which appends to UserConnections.
        /// </summary>
        internal void Initialize()
        {
            UserConnections = new List<UserConnectionExt>();

            TotalBandKB = 0;
            LivesCount = 0;
            PlaybacksCount = 0;
        }
        #endregion
    }
    
    /// <summary>
    /// Pairs a raw connection with the camera it streams; CameraParams is null when the camera list
    /// had no match.
    /// </summary>
    public class UserConnectionExt
    {
        public UserConnection Connection { get; set; }
        public Camera CameraParams { get; set; }

        public UserConnectionExt()
        {}

        public UserConnectionExt(UserConnection connection, Camera camera)
        {
            Connection = connection;
            CameraParams = camera;
        }
    }
}
