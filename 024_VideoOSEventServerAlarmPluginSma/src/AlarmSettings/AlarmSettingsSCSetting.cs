/*
 * Turns a Smart Client profile setting into a boolean together with its server state. A value that
 * parses as a boolean marks the setting available, copies the value and its lock, and follows the
 * server. Any other value gives an unavailable, unlocked setting whose value is false.
 */
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmSettings
{
    public class AlarmSettingsSCSetting
    {
        private bool _followServer;

        public AlarmSettingsSCSetting(SmartClientProfileSetting profileSetting)
        {
            var serverValue = false;
            if (bool.TryParse(profileSetting.Value, out serverValue))
            {
                AvailableOnServer = true;
                ServerValue = serverValue;
                Locked = profileSetting.Locked;
                // ServerValue must be set before this line, because turning FollowServer on copies
                // it into Value. With the two lines swapped, Value would take the default false.
                FollowServer = true;
            }
            else
            {
                // Settings not valid on server
                AvailableOnServer = false;
                Value = false;
                FollowServer = false;
            }
        }

        public bool AvailableOnServer { get; set; }
        public bool Locked { get; set; }
        public bool ServerValue { get; set; }
        public bool Value { get; set; }

        public bool FollowServer
        {
            get => _followServer;
            set
            {
                _followServer = value;
                if (value)
                    Value = ServerValue;
            }
        }
    }
}
