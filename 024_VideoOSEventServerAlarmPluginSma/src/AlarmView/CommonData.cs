/*
 * Static helpers that turn alarm data into display text: localized priority and state names, a
 * two-way mapping between state numbers and list positions, colors keyed by number, camera name
 * lookup, reason-code and event-message translation, and formatting of alarm history either as
 * activity rows or as one multi-line text block. History formatting comes in two families, one
 * over AlarmUpdate records keyed by field name and one over AlarmHistory records with typed
 * fields. Both families turn a state number into a name through StateIndexFromValue minus one into
 * States, and a priority number minus one into Priorities, so those collections and the switch
 * tables must stay in step. All label and format fields are static initializers, so they hold
 * whatever the resources return when the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.Util;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The common alarm constants
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// Shown instead of the author or assignee name when FormatHistory(AlarmUpdate[], bool) is
        /// called with displayNames false.
        /// </summary>
        private const string NameMask = "********";

        /// <summary>
        /// a Image that should not be resized.
        /// set to null to make it work as before
        /// </summary>
        public static byte[] demoImage = null;

        #region Statics
        /// <summary>
        /// Read once, when the type is initialized; later changes to the UI culture do not refresh
        /// these labels or the collections built from them.
        /// </summary>
        private static string _priorityAny = StringResources.PriorityAll;

        private static string _priority1 = StringResources.PriorityHigh;

        private static string _priority2 = StringResources.PriorityMedium;

        private static string _priority3 = StringResources.PriorityLow;

        private static string _stateAny = StringResources.StateAll;

        private static string _stateNew = StringResources.StateNew;

        private static string _stateInProgress = StringResources.StateInProgress;

        private static string _stateOnHold = StringResources.StateOnHold;

        private static string _stateClosed = StringResources.StateClosed;

        /// <summary>
        /// Each format string is passed to string.Format with a single argument, so each resource
        /// is expected to use only the {0} placeholder.
        /// </summary>
        private static readonly string AlarmHistorySeparatorTimestampFormat = StringResources.AlarmHistorySeparatorTimestamp;

        private static readonly string AlarmHistoryAssignedToChangeFormat = StringResources.AlarmHistoryAssignedToChange;

        private static readonly string AlarmHistoryAuthorFormat = StringResources.AlarmHistoryAuthor;

        private static readonly string AlarmHistoryInitStateFormat = StringResources.AlarmHistoryInitState;

        private static readonly string AlarmHistoryStateChangeFormat = StringResources.AlarmHistoryStateChange;

        private static readonly string AlarmHistoryInitPriorityFormat = StringResources.AlarmHistoryInitPriority;

        private static readonly string AlarmHistoryPriorityChangeFormat = StringResources.AlarmHistoryPriorityChange;

        private static readonly string AlarmHistoryCommentFormat = StringResources.AlarmHistoryComment;

        private static readonly string AlarmHistoryReasonFormat = StringResources.AlarmHistoryReason;

        private static TimeSpan _validImageOffset = TimeSpan.MaxValue;

        /// <summary>
        /// Name of all priorities
        /// </summary>
        public static Collection<string> Priorities = new Collection<string>
        {_priority1, _priority2, _priority3};

        /// <summary>
        /// Name of all priorities with Any
        /// </summary>
        public static Collection<string> PrioritiesWithAny = new Collection<string>
        {_priorityAny, _priority1, _priority2, _priority3};
        /// <summary>
        /// Name of all states
        /// </summary>
        public static Collection<string> States = new Collection<string>
        {_stateNew, _stateInProgress, _stateOnHold, _stateClosed};

        /// <summary>
        /// Name of all states with Any
        /// </summary>
        public static Collection<string> StatesWithAny = new Collection<string>
        {_stateAny, _stateNew, _stateInProgress, _stateOnHold, _stateClosed};

        /// <summary>
        /// Priority colors matching priorities above
        /// color for shadows applied
        /// </summary>
        public static Dictionary<int, Color> PriorityColors = new Dictionary<int, Color>
        {
            {0, Color.LightGray},
            {1, Color.IndianRed},
            {2, Color.Pink},
            {3, Color.PeachPuff},
            {4, Color.LightSteelBlue},
            {5, Color.LightBlue},
            {6, Color.SeaShell},
            {7, Color.SeaGreen},
        };
        /// <summary>
        /// Return the numeric state value from a State Index (which is the index in the _states collection)
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public static int StateValueFromIndex(int idx)
        {
            // Maps a position in StatesWithAny (0 Any, 1 New, 2 In progress, 3 On hold, 4 Closed)
            // to the state number, e.g. 2 gives 4; any index outside 0 to 4 gives 0, the same
            // value as Any.
            switch (idx)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 4;
                case 3:
                    return 9;
                case 4:
                    return 11;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Return the State Index for a specific state value (which is the index in the _states collection)
        /// </summary>
        /// <param name="prio"></param>
        /// <returns></returns>
        public static int StateIndexFromValue(int prio)
        {
            // Inverse of StateValueFromIndex, e.g. 9 gives 3. Callers subtract one to index
            // States, which has no Any entry, so 9 gives States[2], On hold; an unknown number
            // gives 0, then -1, and callers print the raw number instead.
            switch (prio)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 4:
                    return 2;
                case 9:
                    return 3;
                case 11:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// State Name Any (from global resources)
        /// </summary>
        public static string StateAnyString => _stateAny;

        /// <summary>
        /// State Name 1 (from global resources)
        /// </summary>
        public static string State1String => _stateNew;

        /// <summary>
        /// State Name 4 (from global resources)
        /// </summary>
        public static string State4String => _stateInProgress;

        /// <summary>
        /// State Name 9 (from global resources)
        /// </summary>
        public static string State9String => _stateOnHold;

        /// <summary>
        /// State Name 11 (from global resources)
        /// </summary>
        public static string State11String => _stateClosed;

        /// <summary>
        /// Priority Name Any (from global resources)
        /// </summary>
        public static string PriorityAnyString => _priorityAny;

        /// <summary>
        /// Priority Name 1 (from global resources)
        /// </summary>
        public static string Priority1String => _priority1;

        /// <summary>
        /// Priority Name 2 (from global resources)
        /// </summary>
        public static string Priority2String => _priority2;

        /// <summary>
        /// Priority Name 3 (from global resources)
        /// </summary>
        public static string Priority3String => _priority3;

        /// <summary>
        /// The valid image offset
        /// </summary>
        public static TimeSpan ValidImageOffset => _validImageOffset;

        #endregion Statics

        /// <summary>
        /// get camera name from id
        /// </summary>
        /// <param name="guid">the id</param>
        /// <returns></returns>
        public static string GetCameraName(Guid guid)
        {
            // Yields null when the configuration holds no camera item for this id.
            return VideoOS.Platform.Configuration.Instance.GetItem(guid, Kind.Camera)?.Name;
        }


        /// <summary>
        /// Gets the resource string that is the localised value of the reason code. If this fails then return the raw value.
        /// </summary>
        /// <param name="reasonCodeValue"></param>
        /// <returns></returns>
        public static string GetTranslatedReasonCodeFromValueAsTag(string reasonCodeValue)
        {
            // Null or empty input returns an empty string without any resource lookup.
            if (string.IsNullOrEmpty(reasonCodeValue))
                return string.Empty;
            // The tag to look for is "AlarmHistoryReasonCode_" plus the value.
            var tag = "AlarmHistoryReasonCode_" + reasonCodeValue;
            // Looked up in the current UI culture, e.g. value "5" looks for the resource
            // "AlarmHistoryReasonCode_5"; if that is missing or empty the raw value is returned.
            var tagname = StringResources.ResourceManager.GetString(tag, Thread.CurrentThread.CurrentUICulture);
            if (!string.IsNullOrEmpty(tagname)) return tagname;
            return reasonCodeValue;
        }

        /// <summary>
        /// Format the alarm detail lines
        /// </summary>
        /// <param name="alarmHistory">the alarm history</param>
        /// <param name="settings">Alarm data from the server</param>
        /// <returns>the activity list</returns>
        public static List<ObservableAlarmActivity> FormatActivityLines(AlarmUpdate[] alarmHistory,
            AlarmDataSettings settings)
        {
            // Go through all lines and convert any category/priority/state to named value
            for (var i = 0; i < alarmHistory.Length; i++)
            {
                // Changes the caller's array: each Value that resolves to a name gets ": name"
                // appended. A second call on the same array adds nothing more, because a value
                // like "1: High" no longer parses as an integer.
                var name = GetKeyName(alarmHistory[i], settings);
                if (string.IsNullOrEmpty(name)) continue;
                // For example key "PriorityInt", value "1" and a server priority 1 named "High"
                // becomes "1: High".
                alarmHistory[i].Value = $"{alarmHistory[i].Value}: {name}";
            }

            // Convert to observable alarm
            var items = alarmHistory.Select(i => new ObservableAlarmActivity(i.Time, i.Key, i.Value, i.Author)).ToList();
            // List.Sort is not stable, so entries with identical times may come out in a different
            // order than they were given.
            items.Sort((x, y) => (DateTime.Compare(x.DateTime, y.DateTime)));
            return items;
        }

        /// <summary>
        /// Translates the int value of key to name if possible
        /// </summary>
        /// <param name="update">In data with text and value</param>
        /// <param name="settings">Alarm data from the server</param>
        /// <returns>name related to what the value for int was</returns>
        private static string GetKeyName(AlarmUpdate update, AlarmDataSettings settings)
        {
            // Parsed with the invariant culture; values that are not integers, such as comments or
            // assignee names, get no name.
            var res = int.TryParse(update.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number);
            if (!res)
                return string.Empty;
            // Keys must match exactly and case-sensitively; if the server lists two entries with
            // the same Number, FirstOrDefault takes the first.
            switch (update.Key)
            {
                case "CategoryInt":
                    var cat = settings.Categories.FirstOrDefault(c => c.Number == number);
                    return cat?.Name ?? string.Empty;
                case "PriorityInt":
                    {
                        var pri = settings.Priorities.FirstOrDefault(c => c.Number == number);
                        return pri?.Name ?? string.Empty;
                    }
                case "StateInt":
                    var state = settings.States.FirstOrDefault(c => c.Number == number);
                    return state?.Name ?? string.Empty;
                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// format history to textbox in Alarm Manager
        /// </summary>
        /// <param name="history">the history to format</param>
        /// <param name="displayNames">if author/asignee name should be displayed in full</param>
        /// <returns></returns>
        public static string FormatHistory(AlarmUpdate[] history, bool displayNames)
        {
            // Groups consecutive printed entries that share the same converted time and author
            // under one header: a blank line between groups, a timestamp line, then an author
            // line.
            var sb = new StringBuilder();

            if (history.Length == 0)
                return sb.ToString();

            var currentDateTime = DateTime.MinValue;
            var currentAuthor = string.Empty;
            var firstEntry = true;

            for (var i = 0; i < history.Length; i++)
            {
                // Each Append helper returns null unless the key is its own, so this chain selects
                // the one formatter for the key; entries no helper accepts, or with a null
                // assignee or empty comment or reason, end up null.
                var str = AppendAssignedTo(history[i], displayNames)
                        ?? AppendState(history[i])
                        ?? AppendPriority(history[i])
                        ?? AppendComment(history[i])
                        ?? AppendReasonCode(history[i]);

                if (str == null)
                    continue;

                // Converted into the time zone selected in the client; grouping compares these
                // converted values, so two entries join a group only when their times are exactly
                // equal.
                var updateDateTime = TimeZoneInfo.ConvertTime(history[i].Time, ClientControl.Instance.SelectedTimeZoneInfo);
                var updateAuthor = history[i].Author;
                // Skipped entries never reach this point, so a group boundary depends only on
                // entries that actually produce a line.
                if ((currentDateTime != updateDateTime) || (currentAuthor != updateAuthor))
                {
                    currentDateTime = updateDateTime;
                    currentAuthor = updateAuthor;

                    // Keeps the text from starting with a blank line; every later group is
                    // separated by one.
                    if (!firstEntry)
                    {
                        sb.AppendLine();
                    }

                    sb.AppendLine(string.Format(CultureInfo.CurrentCulture, AlarmHistorySeparatorTimestampFormat,
                        TimeZoneInfo.ConvertTime(history[i].Time, ClientControl.Instance.SelectedTimeZoneInfo).ToString(CultureInfo.CurrentCulture)));

                    // The author line is omitted when the author is null or empty, but the
                    // timestamp header is still written.
                    AppendAuthor(history[i].Author, displayNames, sb);
                }
                
                sb.AppendLine(str);
                firstEntry = false;
            }
            return sb.ToString();
        }


        private static string AppendAssignedTo(AlarmUpdate history, bool displayNames)
        {
            if (history.Key != "AssignedTo")
                return null;

            var assignedTo = history.Value;
            if (assignedTo == null)
                return null;

            // The assignee is masked unless full names are requested; an empty or whitespace
            // value, as when an alarm is unassigned, is shown unchanged either way.
            var assignedToName = displayNames || string.IsNullOrEmpty(assignedTo) || string.IsNullOrWhiteSpace(assignedTo) ? assignedTo : NameMask;
            return string.Format(CultureInfo.InvariantCulture, AlarmHistoryAssignedToChangeFormat, assignedToName);
        }

        private static void AppendAuthor(string author, bool displayNames, StringBuilder sb)
        {
            if (string.IsNullOrEmpty(author))
                return;

            var userName = displayNames ? author : NameMask;

            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, AlarmHistoryAuthorFormat, userName));
        }

        private static string AppendState(AlarmUpdate history)
        {
            if (history.Key != "StateInt")
                return null;

            // A null author marks the initial value set at creation, which selects the "initial"
            // wording instead of the "changed" wording.
            var formatStringIndex = (history.Author == null) ? AlarmHistoryInitStateFormat : AlarmHistoryStateChangeFormat;

            // int.Parse throws on a value that is not an integer; nothing here catches it, so the
            // exception leaves FormatHistory.
            var state = int.Parse(history.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            // For example state 4 gives index 2, minus one is 1, so States[1], In progress, is
            // shown; state 0 or an unknown number gives -1 and the number itself is printed.
            var stateIndex = CommonData.StateIndexFromValue(state) - 1;
            if (stateIndex >= 0 && stateIndex < 4)
            {
                return string.Format(CultureInfo.CurrentCulture, formatStringIndex, CommonData.States[stateIndex]);
            }
            return string.Format(CultureInfo.CurrentCulture, formatStringIndex, state);
        }

        private static string AppendPriority(AlarmUpdate history)
        {
            if (history.Key != "PriorityInt")
                return null;

            var formatStringIndex = (history.Author == null) ? AlarmHistoryInitPriorityFormat : AlarmHistoryPriorityChangeFormat;

            // Priorities 1 to 3 map to Priorities[0] to [2], e.g. 2 shows Medium; 0 or 5 falls
            // outside the range and the number is printed.
            var priority = int.Parse(history.Value, CultureInfo.InvariantCulture);
            var priorityIndex = priority - 1;
            if (priorityIndex >= 0 && priorityIndex < 3)
            {
                return string.Format(CultureInfo.CurrentCulture, formatStringIndex, CommonData.Priorities[priorityIndex]);
            }
            return string.Format(CultureInfo.CurrentCulture, formatStringIndex, priority);
        }

        private static string AppendComment(AlarmUpdate history)
        {
            if (history.Key != "Comment")
                return null;

            // An empty comment returns null, so FormatHistory drops the entry and writes no header
            // for it.
            if (string.IsNullOrEmpty(history.Value))
                return null;

            return string.Format(CultureInfo.InvariantCulture, AlarmHistoryCommentFormat, history.Value);
        }

        private static string AppendReasonCode(AlarmUpdate history)
        {
            if (history.Key != "ReasonCode")
                return null;

            if (string.IsNullOrEmpty(history.Value))
                return null;

            // The reason value is shown through its localized resource text when one exists,
            // otherwise as is.
            return string.Format(CultureInfo.CurrentCulture, AlarmHistoryReasonFormat, GetTranslatedReasonCodeFromValueAsTag(history.Value));
        }
		/// <summary>
		/// Format the activity lines from the alarm history
		/// </summary>
		/// <param name="alarmHistory">The alarm history</param>
		/// <returns>The formatted history lines</returns>
		public static System.Collections.Generic.List<ObservableAlarmActivity> FormatActivityLines(AlarmHistory[] alarmHistory)
        {
            // Treats the array as newest first: the last element holds the initial values, and the
            // loop below runs from the second-to-last back to index 0, so rows come out oldest
            // first. An empty array gives an empty list.
            var activityList = new System.Collections.Generic.List<ObservableAlarmActivity>();

            if (alarmHistory.Length > 0)
            {
                //Last history log data is the initial values set by creation or alarm obtained from Alarm Definition.
                DateTime dateTime = ((DateTime)alarmHistory[alarmHistory.Length - 1].Time).ToLocalTime();
                
                // The initial assignee is added as a row only when non-empty, using the
                // two-argument row constructor with no comment.
                if (!string.IsNullOrEmpty(alarmHistory[alarmHistory.Length - 1].AssignedTo))
                {
                    activityList.Add(new ObservableAlarmActivity(dateTime, alarmHistory[alarmHistory.Length - 1].AssignedTo));
                }

                // A state or priority of 0 or less means no value was recorded, so no row is
                // added.
                if (alarmHistory[alarmHistory.Length - 1].State > 0)
                {
                    int index = StateIndexFromValue((int)alarmHistory[alarmHistory.Length - 1].State) - 1;

                    if(index >= 0 && index < 4)
                    {
                        activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryInitState, CommonData.States[index])));
                    }
                    else
                    {
                        activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryInitState, alarmHistory[alarmHistory.Length - 1].State)));
                    }
                    
                }

                if (alarmHistory[alarmHistory.Length - 1].Priority > 0)
                {
                    int index = (int)alarmHistory[alarmHistory.Length - 1].Priority - 1;

                    if (index >= 0 && index < 3)
                    {
                        activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryInitPriority, CommonData.Priorities[index])));
                    }
                    else
                    {
                        activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryInitPriority, alarmHistory[alarmHistory.Length - 1].Priority)));
                    }
                }

                for (int i = alarmHistory.Length - 2; i >= 0; i--)
                {
                    // Uses the machine's local time zone, unlike the AlarmUpdate overloads, which
                    // use the time zone selected in the client.
                    dateTime = alarmHistory[i].Time.ToLocalTime();
                    var comment = String.Empty;

                    // The row comment starts as the author, but a non-null AssignedTo, even an
                    // empty one, replaces it with the assignment text, so the author does not
                    // appear on that entry's rows.
                    if (!String.IsNullOrEmpty(alarmHistory[i].Author))
                    {
                        comment = alarmHistory[i].Author;
                    }
                    if (alarmHistory[i].AssignedTo != null)
                    {
                        comment = String.Format(StringResources.AlarmHistoryAssignedToChange, alarmHistory[i].AssignedTo);
                    }

                    // One history entry can add up to three rows (state, priority, text), all with
                    // the same time and comment.
                    if (alarmHistory[i].State > 0)
                    {
                        int index = StateIndexFromValue((int)alarmHistory[i].State) - 1;

                        if (index >= 0 && index < 4)
                        {
                            activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryStateChange, CommonData.States[index]), comment));
                        }
                        else
                        {
                            activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryStateChange, alarmHistory[i].State), comment));
                        }
                    }

                    if (alarmHistory[i].Priority > 0)
                    {
                        int index = (int)alarmHistory[i].Priority - 1;

                        if (index >= 0 && index < 3)
                        {
                            activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryPriorityChange, CommonData.Priorities[index]), comment));
                        }
                        else
                        {
                            activityList.Add(new ObservableAlarmActivity(dateTime, String.Format(StringResources.AlarmHistoryPriorityChange, alarmHistory[i].Priority), comment));
                        }
                    }

                    if (!String.IsNullOrEmpty(alarmHistory[i].Text)) //Only add if there are comments
                    {
                        activityList.Add(new ObservableAlarmActivity(dateTime, alarmHistory[i].Text, comment));
                    }
                }
            }

            return activityList;
        }

		/// <summary>
		/// Format a history object as a string
		/// </summary>
		/// <param name="history">The history object</param>
		/// <returns>The formatted string</returns>
		public static string FormatHistory(AlarmHistory[] history)
        {
            // Writes every entry except the last as a change block with a timestamp line and a
            // blank line after it, in array order, then writes the last entry as the initial block
            // using the "initial" formats.
            var sb = new StringBuilder();

            if (history.Length > 0)
            {
                for (int i = 0; i < history.Length - 1; i++)
                {
                    sb.AppendLine(String.Format(StringResources.AlarmHistorySeparatorTimestamp, history[i].Time.ToLocalTime().ToString()));

                    if (!String.IsNullOrEmpty(history[i].Author))
                        sb.AppendLine(String.Format(StringResources.AlarmHistoryAuthor, history[i].Author));

                    // Names are never masked in this overload; it has no displayNames switch.
                    if (history[i].AssignedTo != null)
                        sb.AppendLine(String.Format(StringResources.AlarmHistoryAssignedToChange, history[i].AssignedTo));

                    if (history[i].State > 0)
                    {
                        int index = StateIndexFromValue((int)history[i].State) - 1;

                        if (index >= 0 && index < 4)
                        {
                            sb.AppendLine(String.Format(StringResources.AlarmHistoryStateChange, CommonData.States[index]));
                        }
                        else
                        {
                            sb.AppendLine(String.Format(StringResources.AlarmHistoryStateChange, history[i].State));
                        }
                    }
                    if (history[i].Priority > 0)
                    {
                        int index = (int)history[i].Priority - 1;

                        if (index >= 0 && index < 3)
                        {
                            sb.AppendLine(String.Format(StringResources.AlarmHistoryPriorityChange, CommonData.Priorities[index]));
                        }
                        else
                        {
                            sb.AppendLine(String.Format(StringResources.AlarmHistoryPriorityChange, history[i].Priority));
                        }
                    }
                    if (!String.IsNullOrEmpty(history[i].Text))
                        sb.AppendLine(String.Format(StringResources.AlarmHistoryComment, history[i].Text));
                    sb.AppendLine();
                }
                // The initial block has no author line, and a non-null assignee uses the
                // AlarmHistoryInitAssignedTo wording.
                sb.AppendLine(String.Format(StringResources.AlarmHistorySeparatorTimestamp, history[history.Length - 1].Time.ToLocalTime().ToString()));

                if (history[history.Length - 1].AssignedTo != null)
                {
                    sb.AppendLine(String.Format(StringResources.AlarmHistoryInitAssignedTo, history[history.Length - 1].AssignedTo));
                }
                if (history[history.Length - 1].State > 0)
                {
                    int index = StateIndexFromValue((int)history[history.Length - 1].State) - 1;

                    if (index >= 0 && index < 4)
                    {
                        sb.AppendLine(String.Format(StringResources.AlarmHistoryInitState, CommonData.States[index]));
                    }
                    else
                    {
                        sb.AppendLine(String.Format(StringResources.AlarmHistoryInitState, history[history.Length - 1].State));
                    }
                }
                if (history[history.Length - 1].Priority > 0)
                {
                    int index = (int)history[history.Length - 1].Priority - 1;

                    if (index >= 0 && index < 3)
                    {
                        sb.AppendLine(String.Format(StringResources.AlarmHistoryInitPriority, CommonData.Priorities[index]));
                    }
                    else
                    {
                        sb.AppendLine(String.Format(StringResources.AlarmHistoryInitPriority, history[history.Length - 1].Priority));
                    }
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Format event message.
        /// Refactored to be able to enhanced with updates Related by extension ConfigFilterDetail
        /// </summary>
        /// <param name="configFilterDetail">ConfigFilterDetail</param>
        /// <returns></returns>
        public static string FormatEventMessage(ConfigFilterDetail configFilterDetail)
        {
            // Every character that is not an ASCII letter or digit is removed to build the
            // resource key, e.g. "Motion started" looks up "EventMessageMotionstarted".
            var eventMsgResourceId = Regex.Replace(configFilterDetail.Message, "[^a-zA-Z0-9]", "");
            var eventsMsgResource = StringResources.ResourceManager.GetString(string.Format(CultureInfo.CurrentCulture, "EventMessage{0}", eventMsgResourceId), Thread.CurrentThread.CurrentUICulture);
            // With no resource for that key the message is returned unchanged and no extension is
            // added.
            if (string.IsNullOrEmpty(eventsMsgResource))
                return configFilterDetail.Message;

            // The resource text is the format string and the product name extension, possibly
            // empty, fills {0}; a resource without a placeholder ignores it.
            return string.Format(CultureInfo.CurrentCulture, eventsMsgResource, GetEventMessageExtension(configFilterDetail));
        }
        /// <summary>
        /// Get extension to event message from ConfigFilterDetail
        /// </summary>
        /// <param name="configFilterDetail"></param>
        /// <returns></returns>
        private static string GetEventMessageExtension(ConfigFilterDetail configFilterDetail)
        {
            // Searches the detail's ToString text; the XPCO name is checked first, so if both
            // names appear it wins, and if neither appears the extension is an empty string.
            string detailString = configFilterDetail.ToString();

            if (detailString.Contains(ConfigFilterDetail.XPCO_ProductName))
                return ConfigFilterDetail.XPCO_ProductName;

            if (detailString.Contains(ConfigFilterDetail.XPE_ProductName))
                return ConfigFilterDetail.XPE_ProductName;

            return "";
        }
    }
}
