/*
 * Holds one entry in an alarm's detail history (sequence number, description, state, time in
 * ticks, author and priority), filled field by field from the constructor's arguments, with no
 * checks on any of them.
 */
using System;

namespace VideoOS.Central.Shared.Alarm
{
    /// <summary>
    /// Additional detail about an alarm
    /// </summary>
    [Serializable]
    public class AlarmDetail
    {
        public int seq;
        public string description;
        public AlarmInfo.stateEnum state;
        public long ticks;
        public string author;
        public int priority;

        public AlarmDetail(int seq, string description, AlarmInfo.stateEnum state, long ticks, string author, int priority)
        {
            this.seq = seq;
            this.description = description;
            this.state = state;
            this.ticks = ticks;
            this.author = author;
            this.priority = priority;
        }
    }
}
