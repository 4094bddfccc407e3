/*
 * Carries an AlarmUpdateData as a fetch update result and exposes it read-only after construction.
 */
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    public class AlarmFetchUpdateData : FetchUpdateData
    {
        private AlarmUpdateData _data;
        public AlarmFetchUpdateData(AlarmUpdateData data)
        {
            _data = data;
        }

        public AlarmUpdateData Data
        {
            get { return _data; }
        }
    }
}
