using System;
using System.Collections;

namespace VideoOS.Central.Shared.Alarm
{
	[Serializable] 
	public class AlarmInfo //of use also for session only threads without alarm
	{
		public int alarmRule;	//identifies the alarmrule definition
		public long key; //unik key generated at server when reporting new event
		public Guid serverGuid; //the gatherer
		public string server;	//the gatherer
		public string cameraId; // where the alarm occured
		public string alarmId;	//the definition or rules id-text, uriname 
		public string text;		//a text 
		public int priority;	//number from 1 to PRIORITYMAX
		public long ticks;	//The time of the alarm - original
		public long lastUpdate;	//The time of the last update - state change ...
		/// <summary>
		/// NEW starts at 1, so a state value minus one is its index into stateTextDefault.
		/// </summary>
		public enum stateEnum {NEW=1, OPEN, ASSIGNED, INPROGRESS, PROCESSED, RESOLVED, REJECT, WAIT, ONHOLD, IGNORE, CLOSED, AUTOCLOSED};
		public stateEnum state;
		/// <summary>
		/// Must equal the number of states and of entries in stateTextDefault.
		/// </summary>
		public static int STATEMAX = 12; //the last
		public string owner;	//Name of owner logged of Alarmmanager
		public Hashtable linkSources;
		//Identifies video clip
		public long videoClipStart;
		public long videoClipEnd;

		public AlarmInfo(int alarmRule, long key, Guid serverGuid, string server, string cameraId, string alarmId, string text, 
			int priority, long ticks, long lastUpdate,
			stateEnum state, string owner, Hashtable linkSources,
			long start, long end)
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
			this.linkSources = linkSources;	//when updating the linksources are lost....
			videoClipStart = start;
			videoClipEnd = end;

		}
		public bool managementDone()
		{
			// These five states count as finished; everything else is still being managed.
			if(state == stateEnum.CLOSED || state == stateEnum.IGNORE|| state == stateEnum.REJECT
				|| state == stateEnum.RESOLVED|| state == stateEnum.AUTOCLOSED)
				return true;
			else
				return false; 
		}
		public static bool managementDone(stateEnum state)
		{
			if(state == stateEnum.CLOSED || state == stateEnum.IGNORE|| state == stateEnum.REJECT
				|| state == stateEnum.RESOLVED|| state == stateEnum.AUTOCLOSED)
				return true;
			else
				return false; 
		}
		/// <summary>
		/// Matches only the default English text and is case-sensitive; unknown names return false.
		/// </summary>
		public static bool managementDonexxx(string name)
		{
			for (int i=0;i<STATEMAX;i++)
			{
				if(stateTextDefault[i] == name)
				{
					stateEnum se = (stateEnum) (i + 1);
					if(se == stateEnum.CLOSED || se == stateEnum.IGNORE|| se == stateEnum.REJECT
						|| se == stateEnum.RESOLVED|| se == stateEnum.AUTOCLOSED)
						return true;
					else
						return false; 
				}
			}
			return false;
		}
		public static bool canUserSelect(stateEnum state) 
		{
			if(state == stateEnum.AUTOCLOSED)
				return false;
			// Only the system sets NEW or AUTOCLOSED, so users cannot choose them.
			if(state == stateEnum.NEW)//we never chooses NEW state.(now, when event causes alarm)
				return false; 	
			return true;
		}
		public static string[] stateTextDefault = new string[] {    "New","Open",
    "Assigned","In progress",
    "Processed","Resolved",
    "Reject","Wait",
    "On hold","Ignore",
    "Closed","Auto closed"};

		public static string getDisplayNameDefault(stateEnum se)
		{
			int index = (int)se;
			// Out-of-range values, such as plugin states, are returned as their number.
			if(index > 0 && index <= STATEMAX)
				return stateTextDefault[index - 1];
			return ""+index; //unknown...Plugin alarms
		}
	}
}
