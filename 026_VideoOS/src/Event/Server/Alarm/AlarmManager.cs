/*
 * Starts and closes the alarm clean-up helper built from the given server, and keeps the most
 * recently constructed manager in a static field so that Instance can return it.
 */
using VideoOS.Event.Server.Utils;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.Alarm
{
    internal class AlarmManager
    {
        private AlarmCleanUp _alarmCleanUp;
        private static AlarmManager _instance;

        internal AlarmManager(Server server)
        {
            _instance = this;
            _alarmCleanUp = new AlarmCleanUp(server);
        }

        internal static AlarmManager Instance
        {
            get { return _instance; }
        }

        internal void Start()
        {
            _alarmCleanUp.Start();
        }

        internal void Close()
        {
            _alarmCleanUp.Close();
        }
    }
}
