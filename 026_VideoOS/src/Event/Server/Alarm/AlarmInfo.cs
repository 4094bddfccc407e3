/*
 * Describes one alarm as a set of public fields. It maps the numeric states in stateEnum, 1 to 12,
 * to default display names and to rules about which states end alarm management. stateTextDefault
 * is indexed by state value minus one, so that array, the enum and STATEMAX have to change
 * together.
 */
using System;
using System.Collections;
using System.Globalization;

namespace VideoOS.Event.Server.Alarm
{
    [Serializable]
    public class AlarmInfo
    {
        /// <summary>
        /// Equals the length of stateTextDefault and the highest stateEnum value; the loop and
        /// range check below use it as their upper bound.
        /// </summary>
        public static int STATEMAX = 12;

        // Order from AlarmState.State in DB (table State), fixed table as long as dbscema is unchanged

        /// <summary>
        /// Default display names of the alarm states
        /// </summary>
        public static string[] stateTextDefault =
        {
            "New", "Open", "Assigned", "In progress", "Processed", "Resolved", "Reject", "Wait", "On hold", "Ignore",
            "Closed", "Auto closed"
        };

        /// <summary>
        /// Values start at 1, so value minus one is the index into stateTextDefault. For example,
        /// ONHOLD = 9 maps to index 8, On hold.
        /// </summary>
        public enum stateEnum
        {
            NEW = 1,
            OPEN = 2,
            ASSIGNED = 3,
            INPROGRESS = 4,
            PROCESSED = 5,
            RESOLVED = 6,
            REJECT = 7,
            WAIT = 8,
            ONHOLD = 9,
            IGNORE = 10,
            CLOSED = 11,
            AUTOCLOSED = 12
        }

        // Rule
        public int alarmRule;

        // The alarm key
        public long key;

        // Where it comes from
        public Guid serverGuid; // The eventserver guid
        public string server;

        // What device triggered it
        public string cameraId; // None at file alarms
        public string alarmId;

        public string text;
        public int priority;

        public long ticks;
        public long lastUpdate;
        public stateEnum state; // New, if it is unhandled
        public string owner;
        public Hashtable linkSources;
        public long videoClipStart;
        public long videoClipEnd;

        /// <summary>
        /// start and end are stored as videoClipStart and videoClipEnd; every other argument goes
        /// to the field of the same name.
        /// </summary>
        public AlarmInfo(int alarmRule, long key, Guid serverGuid, string server, string cameraId, string alarmId,
            string text, int priority, long ticks, long lastUpdate, stateEnum state, string owner,
            Hashtable linkSources, long start, long end)
        {
            this.alarmRule = alarmRule;
            this.key = key;
            this.serverGuid = serverGuid;
            this.server = server;
            this.cameraId = cameraId;
            this.alarmId = alarmId;
            this.text = text;
            this.priority = priority;
            this.ticks = ticks;
            this.lastUpdate = lastUpdate;
            this.state = state;
            this.owner = owner;
            this.linkSources = linkSources;
            videoClipStart = start;
            videoClipEnd = end;
        }

        /// <summary>
        /// True for the five end states CLOSED, IGNORE, REJECT, RESOLVED and AUTOCLOSED. NEW, OPEN,
        /// ASSIGNED, INPROGRESS, PROCESSED, WAIT and ONHOLD return false.
        /// </summary>
        public bool managementDone()
        {
            if (state == stateEnum.CLOSED
                || state == stateEnum.IGNORE
                || state == stateEnum.REJECT
                || state == stateEnum.RESOLVED
                || state == stateEnum.AUTOCLOSED)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same five end states as the instance method, for callers that have only a state value.
        /// </summary>
        public static bool managementDone(stateEnum state)
        {
            if (state == stateEnum.CLOSED
                || state == stateEnum.IGNORE
                || state == stateEnum.REJECT
                || state == stateEnum.RESOLVED
                || state == stateEnum.AUTOCLOSED)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if ALARM alarmState is regarded as managementDone 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool managementDonexxx(string name)
        {
            // Finds the name's position i in stateTextDefault and turns it into stateEnum NEW + i.
            // For example, Resolved at i = 5 becomes 6, RESOLVED, giving true. The match is exact
            // and case-sensitive, and an unknown name returns false.
            for (int i = 0; i < STATEMAX; i++)
            {
                if (stateTextDefault[i] == name)
                {
                    stateEnum state = AlarmInfo.stateEnum.NEW + i;

                    if (state == stateEnum.CLOSED
                        || state == stateEnum.IGNORE
                        || state == stateEnum.REJECT
                        || state == stateEnum.RESOLVED
                        || state == stateEnum.AUTOCLOSED)
                    {
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// NEW and AUTOCLOSED return false. Every other value returns true, including numbers
        /// outside 1 to 12.
        /// </summary>
        public static bool canUserSelect(AlarmInfo.stateEnum state)
        {
            if (state == AlarmInfo.stateEnum.AUTOCLOSED)
            {
                return false;
            }
            else if (state == AlarmInfo.stateEnum.NEW)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Values 1 to 12 give the default name. Any other value returns its number as text; for
        /// example, 0 gives 0 and 13 gives 13.
        /// </summary>
        public static string getDisplayNameDefault(AlarmInfo.stateEnum se)
        {
            int index = (int) se;
            if (index > 0 && index <= STATEMAX)
            {
                return stateTextDefault[index - 1];
            }
            return ""+index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
