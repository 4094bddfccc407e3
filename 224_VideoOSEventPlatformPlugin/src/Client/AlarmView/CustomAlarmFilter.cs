/*
 * Pairs an alarm filter with a Guid identifier, both set once in the constructor and then exposed
 * read-only.
 */
using System;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class CustomAlarmFilter
    {
        private Guid _id;
        private AlarmFilter _filter;

        public CustomAlarmFilter(AlarmFilter filter, Guid id)
        {
            _id = id;
            _filter = filter;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public AlarmFilter Filter
        {
            get { return _filter; }
        }
    }
}
