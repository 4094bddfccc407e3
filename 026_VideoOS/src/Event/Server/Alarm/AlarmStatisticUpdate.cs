/*
 * Immutable record of one state change for the object with the given id: the state it left and the
 * state it entered. AlarmStatisticsCache uses it to shift its per-state counts.
 */
using System;

namespace VideoOS.Event.Server.Alarm
{
    public class AlarmStatisticUpdate
    {
        Guid _objectId;
        int _oldState;
        int _newState;

        public AlarmStatisticUpdate(Guid objectId, int oldState, int newState)
        {
            _objectId = objectId;
            _oldState = oldState;
            _newState = newState;
        }

        public Guid ObjectId
        {
            get { return _objectId; }
        }
        public int OldState
        {
            get { return _oldState; }
        }
        public int NewState
        {
            get { return _newState; }
        }
    }
}
