using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;

namespace VideoOS.Shared
{
	public class CommStatusEventArgs : System.EventArgs
	{
		private bool connected;

		public CommStatusEventArgs(bool connected)
		{
			this.connected = connected;
		}

		public bool Connected { get { return connected; } }
	}


	[Serializable()]
	public class ServerCommunicationException : System.Exception
	{
		private string _methodName;
		public ServerCommunicationException(string methodName, string message, Exception innerException) : base(message, innerException)
		{
			_methodName = methodName;
		}

		public string MethodName { get { return _methodName; } }
	}
}

namespace VideoOS.Shared.Security
{
	public class SecurityPermissionDevice
	{
		private VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceRow _datarow;
		private SecurityManager _manager;

		public SecurityPermissionDevice(SecurityManager manager, VideoOS.Shared.Security.DataSet.SecurityDataset.SecurityPermissionsDeviceRow row)
		{
			_manager = manager;
			_datarow = row;
		}

		public string DeviceID
		{
			get { return (_datarow.IDDevice); }
			set { _datarow.IDDevice = value; }
		}

		public Role Role
		{
			get { return (_manager.Roles[new Guid(_datarow.IDRole)]); }
			set { _datarow.IDRole = value.IDRole.ToString(); }
		}

		public string Value
		{
			get { return (_datarow.Value); }
			set { _datarow.Value = value; }
		}

		public SecurityAttribute SecurityAttribute
		{
			get { return (_manager.SecurityAttributes[_datarow.SecurityAttributeID]); }
			set { _datarow.SecurityAttributeID = value.ID; }
		}
	}
}

namespace VideoOS.Shared.Rule
{
	public class LinkParam
	{
		static private int id = 0;
		private string defaultText;
        private string linkId;
        private string linkText;
        private string selection;
        private PickerType pickerType;
        private int dependency;
        private string dependencyErrorText;
        private bool missingSelection;

        private PickerParamBase pickerParams;

		static public string GetNewId()
		{
			id++;
			if (id>1000)
			{
				id = 0;
			}
			return(String.Format(System.Globalization.CultureInfo.InvariantCulture, "LinkId={0}", id.ToString(System.Globalization.CultureInfo.InvariantCulture)));
		}


        public LinkParam(PickerType pickerType, string defaultText, int dependency, string dependencyErrorText)
            : this(pickerType, defaultText)
		{
            this.dependency = dependency;
            this.dependencyErrorText = dependencyErrorText;
		}

        public LinkParam(PickerType pickerType, string defaultText, string selection)
            : this(pickerType, defaultText)
		{
            this.selection = selection;
        }

        public LinkParam(PickerType pickerType, PickerParamBase pickerParams, string defaultText, string selection)
            : this(pickerType, defaultText, selection)
        {
            this.pickerParams = pickerParams;
        }

        public LinkParam(PickerType pickerType, PickerParamBase pickerParams, string defaultText)
            : this(pickerType, defaultText)
        {
            this.pickerParams = pickerParams;
        }


        public LinkParam(PickerType pickerType, string defaultText)
        {
	        this.pickerType = pickerType;
            this.defaultText = defaultText;
            linkId = GetNewId();
            linkText = "";
            selection = "";
            dependency = -1;
            dependencyErrorText = "";
            missingSelection = false;
            pickerParams = null;
        }

        public string LinkId { get { return linkId; } }
        public PickerType PickerType { get { return pickerType; } }
        public PickerParamBase PickerParams { get { return pickerParams; } }
        public string Selection { get { return selection; } set { selection = value; } }

        /// <summary>
        /// The 'LinkText' to be shown for this 'LinkParam'
        /// </summary>
        public string LinkText
        {
            get
            {
                if (selection == "")
                {
                    return (defaultText);
                }
                else
                {
                    return (linkText);
                }
            }
        }
        
        /// <summary>
        /// Used to decide which tags in the "description string" to show as un-/bold
        /// </summary>
        public bool IsSelected { get { return selection != ""; } } 

        /// <summary>
        /// The index of the 'LinkParam' that this 'LinkParam' depends on
        /// </summary>
        public int Dependency { get { return dependency; } }
        public string DependencyErrorText { get { return dependencyErrorText; } }

        /// <summary>
        /// Used to hold a missing selection in 'LinkParam' if the 'Picker' was invoked
        /// </summary>
        public bool MissingSelection { get { return missingSelection; } set { missingSelection = value; } }

        /// <summary>
        /// Update the 'LinkParam' to point to the chosen selection in the picker form.
        /// also reset the missing selection flag to false, since the picker just closed.
        /// if the passed selection is "", then selection and link text are cleared indicating no selection.
        /// </summary>
        /// <param name="selection"></param>
        /// <param name="linkText"></param>
        public void SetSelection(string selection, string linkText)
		{
            if (selection != "")
            {
                this.selection = selection;
                this.linkText = linkText;
            }
            else
            {
                this.selection = "";
                this.linkText = "";
            }
            missingSelection = false;
        }

        /// <summary>
        /// Validate the 'LinkParam'. If nothing is selected, return false
        /// </summary>
        /// <returns></returns>
        public bool Validate()
		{
            bool success = (selection != "");
            missingSelection = !success;
            return (success);
        }
    }

	/// <summary>
	/// Base type for rule wizard definition. 
	/// </summary>
	public abstract class WizDefinitionBase : IWizDefinition
	{
		protected const string DEVICEIDTXT = "DeviceId";
		/// <summary>
		/// XML tag for device ids
		/// </summary>
		protected const string DEVICEIDSTXT = "DeviceIds";
		/// <summary>
		/// XML tag for device grop ids
		/// </summary>
		protected const string DEVICEGROUPIDSTXT = "DeviceGroupIds";
		/// <summary>
		/// XML tag for plugin id
		/// </summary>
		protected const string PLUGINIDTXT = "PluginId";

		/// <summary>
		/// XML tag for plugin ids
		/// </summary>
		protected const string PLUGINIDSTXT = "PluginIds";

		/// <summary>
		/// XML tag for frame rate
		/// </summary>
		protected const string FRAMERATETXT = "Framerate";

		/// <summary>
		/// XML tag for time delay
		/// </summary>
		protected const string DELAYTXT = "Delay";

		/// <summary>
		/// XML for state value
		/// </summary>
		protected const string STATETXT = "State";

		/// <summary>
		/// XML for text value
		/// </summary>
		protected const string TEXTTXT = "Text";
	


		/// <summary>
		/// injected selection interface
		/// </summary>
		protected ISelection iSelection;

		/// <summary>
		/// default is not selected
		/// </summary>
		protected bool selected = false; 
		
		/// <summary>
		/// default is not read only
		/// </summary>
		protected bool readOnly = false;
		
		/// <summary>
		/// default is no counter action
		/// </summary>
		protected bool hasCounterAction = false;

		/// <summary>
		/// For implementing unique Id, default is type name
		/// </summary>
		protected string uniqueId;

		/// <summary>
		/// Base function name, "time" and "event" for most
		/// </summary>
		protected string functionName;

        /// <summary>
        /// Base selection text
        /// </summary>
        protected string selectionText;
		
		/// <summary>
        /// sentence(s) describing the rule for this definition.
        /// may contain plain text and/or links.
        /// </summary>
        protected string[] descriptionText;

		/// <summary>
        /// link(s) for one or more links in the sentence.
        /// </summary>
        protected LinkParam[] descriptionLink;


		//constructor
		///<summary>
		/// constructor
		///</summary>
		public WizDefinitionBase()
		{
            //Dummy selectiontext, defaultvalues
            selectionText = "";
            descriptionText = new String[0];
            descriptionLink = new LinkParam[0];
            functionName = "";
            uniqueId = GetType().Name;
            selected = false;
            readOnly = false;
            hasCounterAction = false;
		}

		//properties
		#region properties
		/// <summary>
		/// used to maintain user selection of this wizard defintiion.
		/// </summary>
		public virtual bool Selected
		{
            get { return (selected); }
            set { selected = value; }
		}

		/// <summary>
		/// whether the user selection of this definition can be updated.
		/// </summary>
		public virtual bool ReadOnly
		{
            get { return(readOnly); }
            set { readOnly = value; }
		}

		/// <summary>
		/// whether there exists a counter action for this wizard definition.
		/// </summary>
		public virtual bool HasCounterAction
		{
            get { return(hasCounterAction); }
            set { hasCounterAction = value; }
		}

		/// <summary>
		/// an unique id identifying this class of wizard definition.
		/// </summary>
		public virtual string UniqueId
		{ get { return (uniqueId); } }

		/// <summary>
		/// the name of the function invoked in a MeltaLio runtime for implementing the functionality.
		/// </summary>
		public virtual string FunctionName
		{ get { return (functionName); } }

		/// <summary>
		/// text representing the selection for this definition, use as 'selected value'.
		/// </summary>
		public virtual string SelectionText
		{ get { return (selectionText); } }

		/// <summary>
		/// sentence(s) describing this definition's rule. may contain one or more links.
		/// </summary>
		public virtual string[] DescriptionText
		{ get { return (descriptionText); } }

		/// <summary>
		/// link(s) for this definition's description text, IF ANY.
		/// </summary>
		public virtual LinkParam[] DescriptionLink
		{ get { return (descriptionLink); } }
		#endregion
		//methods

        /// <summary>
        /// The host will call this before calling functions in this instance
        /// </summary>
        /// <param name="iSelection"></param>
        public virtual void Init(ISelection iSelection)
        {
            this.iSelection = iSelection;
        }

        /// <summary>
        /// Called if a picker returned a value
        /// </summary>
        /// <param name="linkId"></param>
        public virtual void SelectionChanged(string linkId)
        {
        }

		/// <summary>
		/// validate the selection.
		/// </summary>
		/// <param name="errorString"></param>
		/// <returns></returns>
		public virtual bool Validate(out string errorString)
		{
			//override as needed
            errorString = null;
            return (true);
		}

		/// <summary>
		/// get the persistence xml for this wiz def, to be embedded into a rule.
		/// </summary>
		/// <returns></returns>
		public virtual string GetXML()
		{
			//override
            return ("");
		}

		/// <summary>
		/// given persistence xml of this wiz def type, set the user selection for this wiz def.
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public virtual bool SetXML(string xml)
		{
			//override
            return (true);
		}
	}
}

namespace VideoOS.Shared.Rule.ConditionToken
{
#if !EXPORT
	internal class TimeOfDayBetweenFunctionToken : FunctionToken, IEvaluate
	{
		private static TimeOfDayBetweenFunctionToken _instance = new TimeOfDayBetweenFunctionToken();
		private TimeOfDayBetweenFunctionToken()
		{
		}

		public static TimeOfDayBetweenFunctionToken Instance
		{
			get
			{
				return (_instance);
			}
		}

		public void Evaluate(TriggerEvent triggerEvent, System.Collections.Stack resultStack)
		{
			StringValueToken endToken = (StringValueToken)resultStack.Pop();
			StringValueToken startToken = (StringValueToken)resultStack.Pop();

			//get start and end timespans
			TimeSpan startTimeSpan = TimeSpan.Parse(startToken.Value);
			TimeSpan endTimeSpan = TimeSpan.Parse(endToken.Value);

			BooleanValueToken booleanValueToken = new BooleanValueToken();
			//check for the the time defined window
			DateTime currentTime = triggerEvent.Time.ToLocalTime();

			if (startTimeSpan < endTimeSpan)
			{
				booleanValueToken.Value = (currentTime.TimeOfDay >= startTimeSpan && currentTime.TimeOfDay < endTimeSpan);
			}
			else
			{
				booleanValueToken.Value = ( currentTime.TimeOfDay >= startTimeSpan || currentTime.TimeOfDay < endTimeSpan);
			}
			
			//pushing semi-newly boolean value token to the stack to show the result
			resultStack.Push(booleanValueToken);
		}
	}
#endif
}

namespace VideoOS.Shared.Log
{
	/// <summary>
	/// This class defines the query which are communicated to the Log services
	/// </summary>
	[Serializable]
	public class LogQuery
	{
		private LogType _logType;
		private int _page;
		private int _pageSize;
		private LogFilter[] _logFilters;

		/// <summary>
		/// Gets or set the Log Type to be filtered
		/// </summary>
		public LogType LogType
		{
			get { return _logType; }
			set { _logType = value; }
		}

		/// <summary>
		/// Gets or sets the page to be retrieved of the filtered log
		/// </summary>
		public int Page
		{
			get { return _page; }
			set { _page = value; }
		}

		/// <summary>
		/// Gets or sets the number of log entries in a page
		/// </summary>
		public int PageSize
		{
			get { return _pageSize; }
			set { _pageSize = value; }
		}

		/// <summary>
		/// Gets the filtering to be carried out
		/// </summary>
		public LogFilter[] LogFilters
		{
			get { return _logFilters; }
		}

		/// <summary>
		/// Constructor for the LogQuery
		/// </summary>
		/// <param name="logType">Type of log to be queried</param>
		public LogQuery(LogType logType)
		{
			_logType = logType;
		}

		/// <summary>
		/// Constructor for the LogQuery
		/// </summary>
		/// <param name="logType">Type of log to be queried</param>
		/// <param name="page">The page to be retrieved of the filtered log. Note that index starting at 0</param>
		/// <param name="pageSize">Number of journal entries in a page</param>
		public LogQuery(LogType logType, int page, int pageSize) : this(logType)
		{
			_page = page;
			_pageSize = pageSize;
		}

		/// <summary>
		/// This set a filter on the LogQuery 
		/// </summary>
		/// <param name="logFilter">The LogFilter describing the filtering</param>
		public void SetFilter(LogFilter logFilter)
		{
			if (logFilter == null)
				throw new ArgumentNullException("logFilter");

			if (String.IsNullOrEmpty(logFilter.Value))
			{
				RemoveFilter(logFilter);
				return;
			}

			if (_logFilters == null)
			{
				_logFilters = new LogFilter[] {logFilter};
				return;
			}

			RemoveFilter(logFilter);
			AddFilter(logFilter);
		}

		private Dictionary<LogFilterEntry,LogFilter> BuildDictionary()
		{
			Dictionary<LogFilterEntry,LogFilter> dictionary = new Dictionary<LogFilterEntry,LogFilter>();

			if (_logFilters != null)
			{
				foreach (LogFilter logFilter in _logFilters)
					dictionary.Add(logFilter.LogFilterEntry, logFilter);
			}
		
			return dictionary;
		}

		private void RemoveFilter(LogFilter logFilter)
		{
			Dictionary<LogFilterEntry,LogFilter> dictionary = BuildDictionary();
			dictionary.Remove(logFilter.LogFilterEntry);

			_logFilters = new LogFilter[dictionary.Count];
			dictionary.Values.CopyTo(_logFilters, 0);
		}

		private void AddFilter(LogFilter logFilter)
		{
			Dictionary<LogFilterEntry,LogFilter> dictionary = BuildDictionary();
			dictionary.Add(logFilter.LogFilterEntry, logFilter);

			_logFilters = new LogFilter[dictionary.Count];
			dictionary.Values.CopyTo(_logFilters, 0);
		}

		/// <summary>
		/// Clear LogFilter array. This removed all LogFilter from array of LogFilters.
		/// </summary>
		public void ClearLogFilters()
		{
			_logFilters = null;
		}
	}

#if !EXPORT
	/// <summary>
	/// The LogQueryResult define the result of a LogQuery call in the Log service. 
	/// </summary>
	[Serializable]
	public class LogQueryResult
	{
		private LogType _logType;
		private int _totalPages;
		private int _currentPage;
		private int _pageSize;
		private int _autualPageSize;
		private LogEntry[] _logEntries;

		/// <summary>
		/// Gets or serets the LogType
		/// </summary>
		public LogType LogType
		{
			get { return _logType; }
			set { _logType = value; }
		}

		/// <summary>
		/// Gets or sets the total number of pages generated for the query
		/// </summary>
		public int TotalPages
		{
			get { return _totalPages; }
			set { _totalPages = value; }
		}

		/// <summary>
		/// Gets or sets the current page. This page number is used in combination with <see cref="PageSize"/> to select the result to be returned
		/// </summary>
		public int CurrentPage
		{
			get { return _currentPage; }
			set { _currentPage = value; }
		}

		/// <summary>
		/// Gets or sets the nominal number of log entries in a page
		/// </summary>
		public int PageSize
		{
			get { return _pageSize; }
			set { _pageSize = value; }
		}

		/// <summary>
		/// Gets or sets the actual pagesize. Mainly used if there is less events on the last page than the nominal page size.
		/// </summary>
		public int ActualPageSize
		{
			get { return _autualPageSize; }
			set { _autualPageSize = value; }
		}

		/// <summary>
		/// Gets or sets the result of the log query
		/// </summary>
		public LogEntry[] LogEntries
		{
			get { return _logEntries; }
			set { _logEntries = value; }
		}
	}
#endif
}

#if !EXPORT
namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Collection of patrolling profile groups
	/// </summary>
	public class PatrollingProfileGroups : GroupsBase
	{
		/// <summary>
		/// Create a new <see cref="VideoOS.Shared.Configuration.PatrollingProfileGroups"/>
		/// </summary>
		public PatrollingProfileGroups(ConfigurationManager manager) : 
			base(manager, manager.Dataset.PatrollingProfileGroups)
		{}

		/// <summary>
		/// Converts the row into an PatrollingProfileGroup object
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{
			return new PatrollingProfileGroup(manager, row as VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.PatrollingProfileGroupsRow);
		}

		/// <summary>
		/// Add new <see cref="PatrollingProfileGroup"/>
		/// </summary>
		/// <param name="ID">ID of this group</param>
		/// <param name="name">Name and short description of this group.</param>
		/// <param name="parent"><see cref="PatrollingProfileGroup"/> that is used as parent of this group.</param>
		/// <param name="description">Longer description of this group</param>
		/// <param name="builtIn">Flag indication if this is a builtin group.</param>
		/// <param name="autoInsertNew">Flag indicating if new profiles should automatically be placed in this group.</param>
		/// <param name="isUserControlled">Flag indicating whether this group is user controlled.</param>
		/// <returns>The newly added patrollingprofilegoup</returns>
		public PatrollingProfileGroup Add(Guid ID, string name, 
			PatrollingProfileGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			string parentID = (parent == null) ? null : parent.ID.ToString();
			PatrollingProfileGroup group = new PatrollingProfileGroup(_manager,  
				_manager.Dataset.PatrollingProfileGroups.AddPatrollingProfileGroupsRow(
				DateTime.UtcNow, 
				ID.ToString(), 
				parentID, 
				name, 
				description, 
				builtIn, 
				autoInsertNew,
				isUserControlled));

			Dictionary.Add(group.ID, group);

			return group;
		}

		/// <summary>
		/// Gets a <see cref="PatrollingProfileGroup"/> by using it's ID.
		/// </summary>
		public PatrollingProfileGroup this[Guid ID]
		{
			get
			{
				return(base[ID] as PatrollingProfileGroup);
			}
		}
	}

	/// <summary>
	/// Collection of notification type.
	/// </summary>
	public class NotificationTypes : System.Collections.DictionaryBase
	{
		private ConfigurationManager _configurationManager;
		private VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.NotificationTypesDataTable _table; 

		public NotificationTypes(ConfigurationManager manager)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.NotificationTypes;

			foreach(DataRow row in _table)
			{
				this.Add((VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.NotificationTypesRow)row);
			}
		}

		/// <summary>
		/// Return a collection of all NotificationType IDs
		/// </summary>
		public ICollection Keys { get { return Dictionary.Keys; } }

		/// <summary>
		/// Return all NotificationTypes
		/// </summary>
		public ICollection Values { get { return Dictionary.Values; } }

		/// <summary>
		/// Get the NotificationType with the specified ID.
		/// </summary>
		/// <param name="IDNotificationType">ID of the NotificationType to get.</param>
		/// <returns>NotificationType with the specified ID.</returns>
		public NotificationType this[Guid IDNotificationType] { get { return (NotificationType)Dictionary[IDNotificationType];} }

		/// <summary>
		/// Add a new NotificationType object to the collection.
		/// </summary>
		/// <param name="row">DataRow represeting the NotificationType.</param>
		/// <returns>The added NotificationType object.</returns>
		public NotificationType Add(VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.NotificationTypesRow row)
		{
			NotificationType notificationType = new NotificationType(_configurationManager, row);
			Dictionary.Add(notificationType.IDNotificationType, notificationType);
			return notificationType;
		}

		/// <summary>
		/// Add a new NotificationType object to the collection.
		/// </summary>
		/// <param name="IDNotificationType">ID of NotificationType</param>
		/// <param name="name">Name of NotificationType</param>
		/// <param name="pageName">PageName of NotificationType.</param>
		/// <returns>The added NotificationType object.</returns>
		public NotificationType Add(Guid IDNotificationType, string name, string pageName)
		{
			NotificationType notificationType = new NotificationType(_configurationManager, 
				_table.AddNotificationTypesRow(DateTime.UtcNow, IDNotificationType.ToString(), name, pageName));
			Dictionary.Add(notificationType.IDNotificationType, notificationType);
			return notificationType;
		}
	}

	/// <summary>
	/// This class is used to hold a alert type on the server.
	/// </summary>
	public class AlertType : ICollectionSort, IConfigurationItemRow
	{
		private ConfigurationManager _configurationManager;
		private VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.AlertTypesRow _datarow;	

		/// <summary>
		/// Get the underlying datarow.
		/// </summary>
		public DataRow DataRow { get { return (_datarow);} }

		///<summary>
		/// ID of this AlertType.
		///</summary>
		public Guid ID { get { return new Guid(_datarow.IDAlertType); } set { _datarow.IDAlertType = value.ToString(); } }
		///<summary>
		/// Name of this AlertType.
		///</summary>
		public string Name { get { return _datarow.Name; } set { _datarow.Name = value; } }
		///<summary>
		/// Description of this AlertType.
		///</summary>
		public string Description { get { return _datarow.Description; } set { _datarow.Description = value; } }
		///<summary>
		/// Key used for sorting the AlertType by Name.
		///</summary>
		public string DisplaySortKey { get { return this.Name; } }

		public AlertType (ConfigurationManager manager, VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.AlertTypesRow row)
		{
			_configurationManager = manager;
			_datarow = row;
		}
	}
}
#endif

namespace VideoOS.Shared.Commands
{

	/// <summary>
	/// Instructs the Service to update the hardware configuration
	/// </summary>
    [Serializable()]
    public sealed class UpdateHardwareDefinitionCommand : VideoOS.Shared.CommandHandling.Command
	{
		private Guid hardwareId;
		private string hardwareDefinition;

		/// <summary>
		/// Intstantiates an UpdateHardwareDefinitionCommand
		/// </summary>
		/// <param name="hardwareId">The unique hardwareId</param>
		/// <param name="hardwareDefinition">The definition for the new hardware</param>
		public UpdateHardwareDefinitionCommand(Guid hardwareId,
			string hardwareDefinition)
		{
			this.hardwareId = hardwareId;
			this.hardwareDefinition = hardwareDefinition;
		}
		/// <summary>
		/// Gets the unique id of the hardware
		/// </summary>
		public Guid HardwareId
		{
			get { return hardwareId; }
		}

		/// <summary>
		/// Gets the new hardware definition 
		/// </summary>
		public string HardwareDefinition
		{
			get { return hardwareDefinition; }
		}

		/// <summary>
		/// Returns an instance of the response belonging to this command
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		override public VideoOS.Shared.CommandHandling.Response ResponseMapper(VideoOS.Shared.CommandHandling.Response response)
		{
			return new UpdateHardwareDefinitionResponse(hardwareId, response);
		}
	}

    [Serializable()]
    public class UpdateHardwareDefinitionResponse : VideoOS.Shared.CommandHandling.Response
	{
		private Guid _hardwareId;
		private VideoOS.Shared.CommandHandling.Response _response;

		public UpdateHardwareDefinitionResponse(Guid hardwareId, VideoOS.Shared.CommandHandling.Response response)
		{
			this._hardwareId = hardwareId;
			this._response = response;
		}

		///<summary>
		/// The ID of the hardware that has been updated.
		///</summary>
		public Guid HardwareId { get { return _hardwareId; } }

		///<summary>
		/// The response object.
		///</summary>
		public VideoOS.Shared.CommandHandling.Response Response { get { return _response; } }
	}

	/// <summary>
	/// Instructs the Service to send a notification
	/// </summary>
	[Serializable()]
    public class SendNotificationCommand : VideoOS.Shared.CommandHandling.Command
	{
		private Guid _notificationProfileId;
		private Guid _eventTypeId;
		private Guid _sourceId;
		private Guid _triggerId;
		private Guid _ruleId;
		private DateTime _time;

		/// <summary>
		/// ID of the NotificationProfile that is the notification configuration for this event
		/// The event should be sent 
		/// </summary>
		public Guid IDNotificationProfile { get { return _notificationProfileId; } set { _notificationProfileId = value; } }
		/// <summary>
		/// Type of event that should be sent. This is used as subject for notification.
		/// </summary>
		public Guid EventTypeId { get { return _eventTypeId; } set { _eventTypeId = value; } }
		/// <summary>
		/// ID of the source of the event.
		/// </summary>
		public Guid SourceId { get { return _sourceId; } set { _sourceId = value; } }
		/// <summary>
		/// ID of the trigger that started this event, used to get a more detailed text in the notification
		/// </summary>
		public Guid TriggerId { get { return _triggerId; } set { _triggerId = value; } }
		/// <summary>
		/// ID of the rule that started this event, used to get a more detailed text in the notification
		/// </summary>
		public Guid RuleId { get { return _ruleId; } set { _ruleId = value; } }
		/// <summary>
		/// The time this event occurred.
		/// </summary>
		public DateTime Time { get { return _time; } set { _time = value; } }

		/// <summary>
		/// Intstantiates a SendNotificationCommand
		/// </summary>
		public SendNotificationCommand(Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid sourceId, DateTime time)
		{
			_notificationProfileId = notificationProfileId;
			_ruleId = ruleId;
			_eventTypeId = eventTypeId;
			_triggerId = triggerId;
			_sourceId = sourceId;
			_time = time;
		}

		/// <summary>
		/// Returns an instance of the response belonging to this command
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		override public VideoOS.Shared.CommandHandling.Response ResponseMapper(VideoOS.Shared.CommandHandling.Response response)
		{
			return new SendNotificationResponse(response);
		}
	}

	[Serializable()]
	public class SendNotificationResponse : VideoOS.Shared.CommandHandling.Response
	{
		private VideoOS.Shared.CommandHandling.Response _response;
		public VideoOS.Shared.CommandHandling.Response Response { get { return _response; } }

		public SendNotificationResponse(VideoOS.Shared.CommandHandling.Response reponse)
		{
			_response = reponse;
		}

	}
}
