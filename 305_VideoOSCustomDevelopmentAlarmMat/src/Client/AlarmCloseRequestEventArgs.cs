/*
 * Event data that carries the Guid of one alarm, fixed when the object is built and readable only
 * through AlarmId.
 */
using System;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common.Client
{
    public class AlarmCloseRequestEventArgs : EventArgs
    {
        private readonly Guid _alarmId;


        public AlarmCloseRequestEventArgs(Guid AlarmId)
        {
            _alarmId = AlarmId;
        }

        public Guid AlarmId
        {
            get { return _alarmId; }
        }
    }
}
