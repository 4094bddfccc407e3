using System;
using System.Collections;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Alarm
{
    /// <summary>
    /// Filter used by the Administration client when searching alarms
    /// </summary>
    [Serializable]    
    public class LoadFilter
    {
        /// <summary>
        /// When null, the item match falls back to the server list and the loadAll flag.
        /// </summary>
        public ItemID itemId;
        public Hashtable serverGuids;
        /// <summary>
        /// When null, every state is accepted; otherwise a state is accepted only if it is a key
        /// with a non-null value.
        /// </summary>
        public Hashtable states;
        public long previewTimeTick;
        public long startTimeTick;
        public long endTimeTick;
        public bool loadAll;

        /// <summary>
        /// The results of <see cref="Selected(AlarmInfo)"/>: not selected (0), time and state
        /// match but not the item (1).
        /// </summary>
        public enum LoadFilterMode
        {
            NoMatchingFilter = 0,
            OnlyOurServers = 1
        }

        /// <summary>
        /// Checks the item and time properties and returns 0 not selected, 1 is exact time match, 2 is time match and item match
        /// </summary>
        /// <param name="ai">alarmInfo</param>
        /// <returns></returns>
        public int Selected(AlarmInfo ai)
        {
            // An alarm is in range when either its creation time or its last update time falls
            // within the inclusive start and end ticks.
            if (ai.ticks >= startTimeTick && ai.ticks <= endTimeTick ||
                ai.lastUpdate >= startTimeTick && ai.lastUpdate <= endTimeTick)
            {
                if (states == null || states[ai.state] != null)
                {
                    // 2 means time, state and item all match; 1 means time and state match only.
                    if (ItemMatch(ai.cameraId, ai.serverGuid))
                        return 2;
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Checks the time and state properties
        /// </summary>
        /// <param name="time">time</param>
        /// <param name="state">state</param>
        /// <returns></returns>
        public bool Selected(long time, AlarmInfo.stateEnum state)
        {
            // A start tick of 0 turns off the time check, so every time passes, unlike the
            // overload above.
            if (startTimeTick == 0 || (time >= startTimeTick && time <= endTimeTick))
            {
                if (states == null || states[state] != null)
                    return true;
            }
            return false;
        }

        ///<summary>Checks the item properties of this filter matches the provided objects</summary>
        private bool ItemMatch(string ID, Guid serverGuid)
        {
            // no restrictions means all items
            if (itemId == null)
            {
                // Only when there is no item, no server list and loadAll is set do all items
                // match.
                if (serverGuids == null || serverGuids.Count <= 0 )
                    if (loadAll)
                        return true;
            }
            if (itemId != null)
            {
                if (itemId.ID == ID)
                    return true;
                if (itemId.ID == serverGuid.ToString())
                    return true;
            }
            if (serverGuids != null && serverGuids.ContainsKey(serverGuid))
                return true;

            return false;
        }
    }
}
