using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Internal;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// One dynamic action per server event type; the whole set is rebuilt each time the system
    /// information changes.
    /// </summary>
    class EventAction : ActionBase, IOverlayButtonCapability, IDynamicAction, INotStartupScriptSupportedAction
    {
        private Guid _id;
        private EventType _eventType;

        private string _nameId;           // id of constant string for display
        private string _displayName;
        private static IControllerManager _staticControllerManager;

        private static VideoOSIconSourceBase _actionIcon = null;

        // Initialize the actions
        internal static void AttachControllerManager(IControllerManager controllerManager)
        {
            // The handler is static and subscribed once per attach; without the detach it would
            // stay subscribed.
            _staticControllerManager = controllerManager;
            _staticControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
        }
        // Clean up during disconnect
        internal static void DetachControllerManager(IControllerManager controllerManager)
        {
            _staticControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            _staticControllerManager = null;
        }

        private List<string> _preSC55FullNames = new List<string>();
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventType">
        /// The event type that the user login profile has to the configuration(Master) Server.
        /// </param>
        /// <param name="name">
        /// The name of the event action, very similar to namePath.
        /// </param>
        /// <param name="nameId">
        /// The name path of the event.
        /// </param>
        /// <param name="preSC55FullNames">
        /// A string List of the names used before 5.5 for the predefined events.
        /// Typically created paths look like: "Events.DigitalInput.Device_Input_Terminals_Groups.Input_Terminals.Device_Input_Terminals.Input_Terminal_3",
        /// </param>
        public EventAction(EventType eventType, string name, string nameId, List<string> preSC55FullNames)
        {
            // New id on every rebuild, so these ids are only stable until the next system
            // information change.
            _id = Guid.NewGuid();
            _eventType = eventType;
            _displayName = StringResourceManager.GetString("Events.EventAction.ActivateEvent", CultureInfo.CurrentUICulture) + " " + name;
            _nameId = nameId;
            _preSC55FullNames = preSC55FullNames;
        }

        /// <summary>
        /// Old actions and lookup entries are dropped before anything else, so after a disconnect
        /// none are left.
        /// </summary>
        private static void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            ActionsManager.RemoveAllDynamicActionsOfType(typeof(EventAction));
            _activateEventActionLookupDictionary.Clear();
            if (_staticControllerManager.ApplicationController.SystemInformation == null)
            {
                // Disconnect has happened
                return;
            }

            List<IDynamicAction> eventActions = new List<IDynamicAction>();
            var eventTypeGroups = _staticControllerManager.ApplicationController.SystemInformation.ServerConfiguration.EventTypeGroups;
            foreach (var eventTypeGroup in eventTypeGroups)
            {
                // Each top-level group starts both paths, the display path and the identifier-safe
                // name id path.
                AddEventActions(eventTypeGroup, eventTypeGroup.Name, GetNameIdFromName(eventTypeGroup.Name), eventActions);
            }
            ActionsManager.AddDynamicActions(eventActions);
        }

        private static void AddEventActions(EventTypeGroup eventTypeGroup, string namePath, string nameIdPath, List<IDynamicAction> eventActions)
        {
            if (eventTypeGroup.EventTypeGroups != null)
            {
                foreach (var eventSubTypeGroup in eventTypeGroup.EventTypeGroups)
                {
                    // Nested groups add their own segment to both paths, e.g. "Server.Group" and
                    // "Server._Group".
                    AddEventActions(eventSubTypeGroup, string.Format(CultureInfo.InvariantCulture, "{0}.{1}", namePath, eventSubTypeGroup.Name), string.Format(CultureInfo.InvariantCulture, "{0}.{1}", nameIdPath, GetNameIdFromName(eventSubTypeGroup.Name)), eventActions);
                }
            }
            foreach (var eventType in eventTypeGroup.EventTypes)
            {
                string namePathForEvent = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", namePath, eventType.Name);
                string nameIdPathForEvent = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", nameIdPath, GetNameIdFromName(eventType.Name));

                List<string> preSC55FullNames = new List<string>();
                if (eventType.ServerId == Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId)
                {
                    // So that before 5.5 "use profiles" that were predefined in SystemEvents are supported
                    // I.e. for input device output, turn on light, and turn off light
                    // These are only instatiated on the configuration server, not the individual NVRs
                    string namePath2 = nameIdPathForEvent.Substring(nameIdPathForEvent.IndexOf('.') + 1);
                    // Expects at least two dots in the path; with fewer, IndexOf gives -1 and
                    // Substring throws.
                    namePath2 = "Events." + namePath2.Substring(0, namePath2.IndexOf('.')) + "." + namePath2;
                    preSC55FullNames.Add(namePath2);
                }

                eventActions.Add(new EventAction(eventType, namePathForEvent, nameIdPathForEvent, preSC55FullNames));

                // this API is used for both the "Language agnostic" and specific path.
                _activateEventActionLookupDictionary[eventType.EventTypeId.ToString()] = eventType;
                _activateEventActionLookupDictionary[namePathForEvent] = eventType;

                // This checks to see if it was a predefined EventType,if so supports users using the shortened path to trigger.  Must be first item of master server.
                if (eventType.ServerId == Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId)
                {
                    // Strip off Server name for mapping to _activateEventActionLookupDictionary.
                    string namePathForMaster = namePathForEvent.Substring(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerName.Length + 1);
                    // If not already in triggerable definition then update as 'pre-5.5', i.e. it will make sure User's using older version access events.
                    if (!_activateEventActionLookupDictionary.ContainsKey(namePathForMaster))
                    {
                        _activateEventActionLookupDictionary[namePathForMaster] = eventType;
                    }
                }
            }
        }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("ActivateEvent"); }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Gets value indicating if a the action local ok (not used)
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.AddGroup("Events.All"); }
        }

        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_event.png")
                    };
                }

                return _actionIcon;
            }
        }

        /// <summary>
        /// Makes an identifier-safe segment: each non-letter-or-digit becomes "_", and an empty or
        /// digit-led name gets "_" in front, e.g. "3 Door" becomes "_3_Door".
        /// </summary>
        private static string GetNameIdFromName(string name)
        {
            string newName = "";

            foreach (char c in name.ToCharArray())
            {
                if (!char.IsLetterOrDigit(c))
                    newName += "_";
                else
                    newName += c.ToString();
            }
            if (newName.Length == 0 || char.IsDigit(newName[0]))
                newName = "_" + newName;

            return newName;
        }

        /// <summary>
        /// Used by dynamic action manager to map and update events given to users
        /// </summary>
        internal static Dictionary<string, EventType> _activateEventActionLookupDictionary = new Dictionary<string, EventType>();

        #region ActionBase Members
        /// <summary>
        /// Id - returns GUID
        /// </summary>
        public override Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Name - returns the name id path of the event
        /// </summary>
        public override string Name
        {
            get { return _nameId; }
        }

        public override string DisplayName
        {
            get { return _displayName; }
        }

        public EventType EventType
        {
            get { return _eventType; }
        }

        /// <summary>
        /// Provides a collection of names that were used before the event type system redesign (SC 5.5) and how they map to the current name and Guid.
        /// Typical creation form Path: "Events.DigitalInput.Device_Input_Terminals_Groups.Input_Terminals.Device_Input_Terminals.Input_Terminal_3"
        /// </summary>
        public List<string> PreSC55FullNames
        {
            get { return _preSC55FullNames; }
        }
        #endregion

        public void ActivateEvent()
        {
            if (_eventType != null)
            {
                // Sent asynchronously with "OverlayButton" as the source; needs an attached
                // controller manager.
                _staticControllerManager.ServerCommandController.AsyncEventTrigger(_eventType.EventTypeId, null, true, "OverlayButton");
            }
        }
    }
}
