using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using VideoOS.EventServer.Util;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using ResStrings = VideoOS.Event.PlatformPlugin.Resources.Strings;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{

    /// <summary>
    /// The class contains some shared resources - priorities and states
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// The byte buffer demo image placeholder
        /// </summary>
        public static byte[] demoImage = null;

        /// <summary>
        /// The string representation of included states
        /// </summary>
        private static string _stateAny = ResStrings.StringResources.StateAll;

        /// <summary>
        /// The string representation of new state
        /// </summary>
        private static string _stateNew = ResStrings.StringResources.StateNew;

        /// <summary>
        /// The string representation of in progress state
        /// </summary>
        private static string _stateInProgress = ResStrings.StringResources.StateInProgress;

        /// <summary>
        /// The string representation of on hold state
        /// </summary>
        private static string _stateOnHold = ResStrings.StringResources.StateOnHold;

        /// <summary>
        /// The string representation of closed state
        /// </summary>
        private static string _stateClosed = ResStrings.StringResources.StateClosed;

        /// <summary>
        /// The array string state
        /// </summary>
        public static Collection<string> States = new Collection<string>() { _stateNew, _stateInProgress, _stateOnHold, _stateClosed };

        /// <summary>
        /// The array string with any state
        /// </summary>
        public static Collection<string> StatesWithAny = new Collection<string>() { _stateAny, _stateNew, _stateInProgress, _stateOnHold, _stateClosed };

        /// <summary>
        /// The string representation of included priorities
        /// </summary>
        private static string _priorityAny = ResStrings.StringResources.PriorityAll;

        /// <summary>
        /// The string representation of high priority
        /// </summary>
        private static string _priority1 = ResStrings.StringResources.PriorityHigh;

        /// <summary>
        /// The string representation of medium priority
        /// </summary>
        private static string _priority2 = ResStrings.StringResources.PriorityMedium;

        /// <summary>
        /// The string representation of low priority
        /// </summary>
        private static string _priority3 = ResStrings.StringResources.PriorityLow;

        /// <summary>
        /// The array string priority
        /// </summary>
        public static Collection<string> Priorities = new Collection<string>() { _priority1, _priority2, _priority3 };

        /// <summary>
        /// The array string with any priority
        /// </summary>
        public static Collection<string> PrioritiesWithAny = new Collection<string>() { _priorityAny, _priority1, _priority2, _priority3 };

		/// <summary>
		/// The colors to use for each priority level.
		/// </summary>
		public static Dictionary<int, Color> PriorityColors = new Dictionary<int, Color>
		{
			{ 0,System.Drawing.Color.LightGray },
			{ 1,System.Drawing.Color.IndianRed },
			{ 2,System.Drawing.Color.Pink },
			{ 3,System.Drawing.Color.PeachPuff },
			{ 4,System.Drawing.Color.LightSteelBlue },
			{ 5,System.Drawing.Color.LightBlue },
			{ 6,System.Drawing.Color.SeaShell },
			{ 7,System.Drawing.Color.SeaGreen }
		};

		/// <summary>
		/// Converts State between MeltaLio and string
		/// </summary>
		/// <param name="idx">The index of the state: 0 - All, 1 - New, 2 - InProgress, 3 - OnHold, 4 - Closed</param>
		/// <returns>The int state value</returns>
		public static int StateValueFromIndex(int idx)
        {
            // Maps a list position (the order of StatesWithAny) to the numeric state value the
            // server uses; unknown indexes fall back to 0, which means no state filter.
            switch (idx)
            {
                case 0: return 0; // All
                case 1: return 1; // New or NEW
                case 2: return 4; // In progress or INPR
                case 3: return 9; // On hold or ONHD
                case 4: return 11; // Closed or CLOS
                default:
                    return 0; // All
            }
        }

		/// <summary>
		/// Converts State between MeltaLio and string - reverse
		/// </summary>
		/// <param name="prio">The state value: 0 - All, 1 - New, 4 - InProgress, 9 - OnHold, 11 - Closed</param>
		/// <returns>The state index</returns>
		public static int StateIndexFromValue(int prio)
        {
            // Inverse of StateValueFromIndex: a value of 0 or any value not in the table gives
            // index 0, so an unknown state reads as "All" rather than throwing.
            switch (prio)
            {
                case 0: return 0; // All
                case 1: return 1; // New or NEW
                case 4: return 2; // In progress or INPR
                case 9: return 3; // On hold or ONHD
                case 11: return 4; // Closed or CLOS
                default:
                    return 0; // All
            }
        }

		/// <summary>
		/// Gets for State any as string
		/// </summary>
		/// <returns>String of the state 'any'</returns>
		public static string StateAnyString
        {
            get { return _stateAny; }
        }

		/// <summary>
		/// Gets for State new as string
		/// </summary>
		/// <returns>String of the state 'new'</returns>
		public static string State1String
        {
            get { return _stateNew; }
        }

		/// <summary>
		/// Gets for State in progress as string
		/// </summary>
		/// <returns>String of the state 'in progress'</returns>
		public static string State4String
        {
            get { return _stateInProgress; }
        }

		/// <summary>
		/// Gets for State on hold as string
		/// </summary>
		/// <returns>String of the state 'on hold'</returns>
		public static string State9String
        {
            get { return _stateOnHold; }
        }

		/// <summary>
		/// Gets for State closed as string
		/// </summary>
		/// <returns>String of the state 'closed'</returns>
		public static string State11String
        {
            get { return _stateClosed; }
        }

		/// <summary>
		/// Gets for Priority any as string
		/// </summary>
		/// <returns>String of the priority 'any'</returns>
		public static string PriorityAnyString
        {
            get { return _priorityAny; }
        }

		/// <summary>
		/// Gets for Priority 1 (high) as string
		/// </summary>
		/// <returns>String of the priority 1 (high)</returns>
		public static string Priority1String
        {
            get { return _priority1; }
        }

		/// <summary>
		/// Gets for Priority 2 (medium) as string
		/// </summary>
		/// <returns>String of the priority 2 (medium)</returns>
		public static string Priority2String
        {
            get { return _priority2; }
        }

		/// <summary>
		/// Gets for Priority 3 (low) as string
		/// </summary>
		/// <returns>String of the priority 3 (low)</returns>
		public static string Priority3String
        {
            get { return _priority3; }
        }

		/// <summary>
		/// Gets the time offset which defines if an alarm will have an available image or not
		/// </summary>
		public static TimeSpan ValidImageOffset
        {
            get { return _validImageOffset; }
        }
        /// <summary>
        /// MaxValue means every alarm is treated as having an image; no code here ever changes it.
        /// </summary>
        private static TimeSpan _validImageOffset = TimeSpan.MaxValue;

		/// <summary>
		/// Get a name from its unique ID
		/// </summary>
		/// <param name="guid">The unique ID for this data set</param>
		/// <returns>The name of the data set</returns>
		public static string GetName(Guid guid)
        {
            // Searches the whole configuration item tree on every call, so the cost grows with the
            // number of configured items; returns null when no item has this ID.
            return GetNameFromGuid(guid, Configuration.Instance.GetItems());
        }

		/// <summary>
		/// Format the activity lines from the alarm update history
		/// </summary>
		/// <param name="alarmHistory">The alarm update history</param>
		/// <returns>The formatted history lines</returns>
		public static System.Collections.Generic.List<ObservableAlarmActivity> FormatActivityLinesVersion3(AlarmUpdate[] alarmHistory)
        {
            // handle Categories
            string mainCategory = null;
            // Stops one short of the end because each step looks at the next entry; an entry of
            // the last kind has no partner and is left as it is.
            for (int i = 0; i < alarmHistory.Length - 1; i++)
            {
                // A numeric key such as "CategoryInt" is followed by its name key
                // ("CategoryName"); any other key gives an empty string and no merging.
                mainCategory = GetNextKey(alarmHistory[i].Key);
                if (!string.IsNullOrEmpty(mainCategory) && alarmHistory[i + 1].Key == mainCategory) // no detail category
                {
                    // When both entries have the same timestamp the number is folded into the name
                    // entry, e.g. "2: Medium", and the numeric entry is hidden by setting its key
                    // to null.
                    if (alarmHistory[i + 1].Time == alarmHistory[i].Time)
                    {
                        alarmHistory[i + 1].Value = string.Format("{0}: {1}", alarmHistory[i].Value, alarmHistory[i + 1].Value);
                        alarmHistory[i].Key = null;
                    }
                    else
                    {
                        int j = 0;
                        // Otherwise searches the whole array for a name entry with the same time,
                        // and j keeps step with the position of the foreach item.
                        foreach (AlarmUpdate a in alarmHistory)
                        {
                            if (a.Key != null && a.Key == mainCategory && a.Time == alarmHistory[i].Time)
                            {
                                alarmHistory[j].Value = string.Format("{0}: {1}", alarmHistory[i].Value, alarmHistory[j].Value);
                                alarmHistory[i].Key = null;
                            }
                            j++;
                        }
                    }
                    // Skips the name entry that was just handled so it is not read as a numeric
                    // key.
                    i++;
                }
            }

            // Entries with a null key were merged above and are dropped here; Value must not be
            // null or Length throws.
            var activityList =
                alarmHistory.Where(i => i.Key != null && i.Value.Length > 0).Select(i => new ObservableAlarmActivity(i.Time, 
																												     i.Key, 
                                                                                                                     i.Value, 
                                                                                                                     i.Author)).ToList();
            // Sorts oldest first no matter the order the server sent; List.Sort is not stable, so
            // entries with equal times may change order.
            activityList.Sort((x, y) => DateTime.Compare(x.DateTime, y.DateTime));

            return activityList;
        }

        /// <summary>
        /// Gives the name key that goes with a numeric history key, so FormatActivityLinesVersion3
        /// can merge the pair.
        /// </summary>
        private static string GetNextKey(string key)
        {
            switch (key)
            {
                case "CategoryInt":
                    return "CategoryName";
                case "PriorityInt":
                    return "PriorityName";
                case "StateInt":
                    return "StateName";
                default: 
                    return string.Empty;
            }
        }

        /// <summary>
        /// Searches depth first and goes into an item only when it is a folder; returns the first
        /// match in tree order, or null.
        /// </summary>
        private static string GetNameFromGuid(Guid guid, System.Collections.Generic.List<Item> items)
        {
            foreach (Item item in items)
            {
                if (item.FQID.ObjectId.Equals(guid))
                {
                    return item.Name;
                }
                else if (item.FQID.FolderType != FolderType.No)
                {
                    string name = GetNameFromGuid(guid, item.GetChildren());
                    if (name != null)
                    {
                        return name;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Format event message.
        /// </summary>
        /// <param name="configFilterDetail">The config filter detail</param>
        /// <returns>The formatted message</returns>
        public static string FormatEventMessage(ConfigFilterDetail configFilterDetail)
        {
            // Removes every character that is not an ASCII letter or digit to build a resource
            // key, e.g. "Low disk: C" becomes "EventMessageLowdiskC".
            string formattedMsg = Regex.Replace(configFilterDetail.msg, "[^a-zA-Z0-9]", "");
            string resString = ResStrings.StringResources.ResourceManager.GetString("EventMessage" + formattedMsg, System.Threading.Thread.CurrentThread.CurrentUICulture);
            // When no localized resource exists, the raw message is returned unchanged and no
            // formatting is applied.
            if (string.IsNullOrEmpty(resString))
            {
              return configFilterDetail.msg;
            }
            // The resource string may contain {0}; it is filled with a product name or an empty
            // string.
            return String.Format(resString, GetEventMessageExtension(configFilterDetail));
        }

        private static string GetEventMessageExtension(ConfigFilterDetail configFilterDetail)
        {
            string eventMessageExtension = configFilterDetail.ToString();
            // The XPCO name is checked first, so when the text contains both names the XPCO name
            // is used.
            if (eventMessageExtension.Contains(ConfigFilterDetail.XPCO_ProductName))
            {
                return ConfigFilterDetail.XPCO_ProductName;
            }
            else if (eventMessageExtension.Contains(ConfigFilterDetail.XPE_ProductName))
            {
                return ConfigFilterDetail.XPE_ProductName;
            }
            return "";
        }
    }
}
