using System;
using System.Collections;

using VideoOS.Central.Shared.Config;
//updated status parameters

namespace VideoOS.Central.Shared.Command
{
	[Serializable()]
	public class StatusContentResponse
	{
		/// <summary>
		/// Update counter of this response, so a client can tell which state it reflects.
		/// </summary>
		public long thisUpdate;//this response update state

		//admin the configuration that is entitled to send
		public ArrayList objectsToUpdate = new ArrayList();	//ID:s of updated objects...
		public BaseItem item; //the new/deleted item
		public ServerSessionInfo serverSessionInfo;//updated serversession info
		/// <summary>
		/// Each flag marks a part of the configuration that the client should reload.
		/// </summary>
		public bool host, redisplayAlarms, mapHiarchy, serverHiarchy,
			roleHiarchy, alarmDefinitions, destinations, userHiarchy;
		/// <summary>
		/// These lists may stay null when the response has no alarm changes.
		/// </summary>
		public ArrayList alarms;
		public ArrayList removeAlarms;
		public ArrayList reservedAlarms;
		public ArrayList changedMaps;
		public int mapCount;
		public int alarmsPending;
		public Hashtable info; //server object local monitor
		public bool plugInChanged=false;
		public bool timeProfileChanged=false;
		public StatusContentResponse()
		{
		}
	}
}
