using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Static registry of all action plugins, indexed by full name and by concrete type; every read
    /// and change of the shared collections happens under _lock.
    /// </summary>
    public class ActionsManager
    {
        #region Private fields

        private static IControllerManager _controllerManager;

        /// <summary>
        /// Built lazily by AllActions and set back to null by Close, so the next read reloads the
        /// plugins.
        /// </summary>
        private static List<IAction> _allActions = null;
        private static Dictionary<Type, List<IAction>> _actionsByType = null;
        /// <summary>
        /// Maps full names, plus any extra names that dynamic actions add, to one action each; a
        /// later action with the same name replaces the earlier one.
        /// </summary>
        private static Dictionary<string, IAction> _actionsByName = new Dictionary<string, IAction>();
        private static object _lock = new Object();

        #endregion

        #region Init and Close

        public static void Init([NotNull] IControllerManager controllerManager)
        {
            // Must be set before the loop below, since InitAction is handed this controller
            // manager.
            controllerManager.NullCheck();

            _controllerManager = controllerManager;

            // Subscribing to these events lets every action attach to each main window manager
            // that is created later.
            _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;

            lock (_lock)
            {
                // Reading AllActions here loads the plugins on the first call, so the load happens
                // under the lock.
                foreach (IAction action in AllActions)
                {
                    (action as ActionBase)?.InitAction(_controllerManager);

                    // When two actions share a full name, the last one enumerated wins the name
                    // lookup.
                    if (!_actionsByName.TryGetValue(action.FullName, out _))
                    {
                        _actionsByName.Add(action.FullName, action);
                    }
                    else
                    {
                        _actionsByName[action.FullName] = action;
                    }
                }
            }
        }

        /// <summary>
        /// Called when tearing down - breaking references to allow garbage collection.
        /// </summary>
        public static void Close()
        {
            // Init must have run first, because _controllerManager is dereferenced here without a
            // check.
            _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent -= MultiWindowController_MainUIWindowManagerCreatedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent -= MultiWindowController_MainUIWindowManagerDestroyedEvent;

            lock (_lock)
            {
                foreach (IAction action in AllActions)
                {
                    (action as ActionBase)?.CloseAction();
                }

                // Clearing the caches means a later read of AllActions runs the plugin load again.
                _actionsByName.Clear();
                _actionsByType = null;
                _allActions = null;
            }
        }

        #endregion

        /// <summary>
        /// Returns null both for an unknown name and for an action whose license check currently
        /// fails.
        /// </summary>
        public static IAction GetAction(string fullName)
        {
            lock (_lock)
            {
                if (_actionsByName.TryGetValue(fullName, out IAction action))
                {
                    return action.PluginLicenseOk ? action : null;
                }

                return null;
            }
        }

        /// <summary>
        /// Callers must hold _lock, because this getter both builds and changes the shared caches.
        /// </summary>
        private static IList AllActions
        {
            get
            {
                // Both caches are rebuilt together, so a null in either one triggers a full reload
                // of the plugins.
                if (_allActions == null || _actionsByType == null)
                {
                    _allActions = new List<IAction>();
                    _actionsByType = new Dictionary<Type, List<IAction>>();

                    var actions = VideoOS.CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IActionPlugin), false);
                    foreach (IAction action in actions)
                    {
                        _allActions.Add(action);

                        var actionType = action.GetType();
                        // Several instances of one concrete type are kept in a single list, in the
                        // order they were loaded.
                        if (!_actionsByType.ContainsKey(actionType))
                        {
                            _actionsByType.Add(actionType, new List<IAction>());
                        }

                        _actionsByType[actionType].Add(action);
                    }
                }
                return _allActions;
            }
        }

        /// <summary>
        /// Read all registered actions
        /// </summary>
        public static ICollection Actions
        {
            get
            {
                // Returns a fresh snapshot of the licensed actions. PluginLicenseOk can change
                // while the app runs (offline state, for example), so it is evaluated again on
                // every read.
                lock (_lock)
                {
                    var licensedActions = new ArrayList();

                    // Copying to an array first keeps the loop independent of later changes to the
                    // cached list.
                    var allActions = new IAction[AllActions.Count];
                    AllActions.CopyTo(allActions, 0);
                    foreach (var action in allActions)
                    {
                        if (action != null && action.PluginLicenseOk)
                        {
                            licensedActions.Add(action);
                        }
                    }

                    return licensedActions;
                }
            }
        }

        /// <summary>
        /// Read the action of a specific action type
        /// </summary>
        public static IAction GetAction(Type actionType)
        {
            lock (_lock)
            {
                // When several instances share the type, the first licensed one in load order is
                // returned.
                foreach (IAction action in Actions)
                {
                    if (action.GetType() == actionType)
                    {
                        return action;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Read the action with a specific Id
        /// </summary>
        public static IAction GetAction(Guid actionId)
        {
            lock (_lock)
            {
                foreach (IAction action in Actions)
                {
                    if (action.Id == actionId)
                    {
                        return action;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get a list of actions that conforms to the requested type
        /// </summary>
        public static IList GetActions(Type actionType)
        {
            return GetActions(actionType, false);
        }

        /// <summary>
        /// Get a list of actions that conforms to the requested type
        /// </summary>
        public static IList GetActions(Type actionType, bool sort)
        {
            return GetActions(actionType, sort, null);
        }

        /// <summary>
        /// Get a list of actions that conforms to the requested type
        /// </summary>
        public static IList GetActions(Type actionType, bool sort, IActionGroup actionGroup)
        {
            lock (_lock)
            {
                var actionList = new ArrayList();
                foreach (IAction action in Actions)
                {
                    // IsInstanceOfType also matches subclasses and implemented interfaces, so an
                    // interface such as IButtonAction can be passed here.
                    if (actionType.IsInstanceOfType(action))
                    {
                        // Groups are compared by reference.
                        if (actionGroup == null || action.Group == actionGroup)
                        {
                            actionList.Add(action);
                        }
                    }
                }

                if (sort)
                {
                    // Sorts by each action's ToString value.
                    actionList.Sort(new ToStringComparer());
                }

                return actionList;
            }
        }

        /// <summary>
        /// Invoke a specific action
        /// </summary>
        public static object Invoke(Guid actionId, params object[] parameters)
        {
            var action = GetAction(actionId);
            if (action != null)
            {
                return Invoke(action, parameters);
            }
            return null;
        }

        /// <summary>
        /// Invoke a specific action. When multiple instances of actions of requested type exist only the first is invoked
        /// For this reason is recommended using the Overloaded version of Invoke where the action instance is explicitly know
        /// </summary>
        /// <param name="actionType">Type of the concrete implementation of the IAction interface.</param>
        /// <param name="parameters">Array of the generic parameters. Number and type of the parameters is action specific.</param>
        public static object Invoke(Type actionType, params object[] parameters)
        {
            var action = GetAction(actionType);
            if (action != null)
            {
                return Invoke(action, parameters);
            }
            return null;
        }

        /// <summary>
        /// Invoke a specific action. 
        /// Most action have a unique instance so the name implies which instance is needed - but of cause multiple instances could exist.
        /// For explicit instances it is recommended using the Overloaded version of Invoke where the action instance is explicitly know
        /// </summary>
        /// <param name="actionName">The action name.</param>
        /// <param name="parameters">Array of the generic parameters. Number and type of the parameters is action specific.</param>
        public static object Invoke(string actionName, params object[] parameters)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                return Invoke(action, parameters);
            }
            return null;
        }

        /// <summary>
        /// Invoke a specific action
        /// </summary>
        /// <param name="action">Instance of the action. Explicitly refers to a specific instance</param>
        /// <param name="parameters">Array of the generic parameters. Number and type of the parameters is action specific.</param>
        public static object Invoke(IAction action, params object[] parameters)
        {
            // Only ActionBase subclasses can be invoked; any other IAction implementation returns
            // null.
            if (action is ActionBase act)
            {
                return Invoke(act, parameters);
            }
            return null;
        }
        
        public static object Invoke(ActionBase action, params object[] parameters)
        {
            // The license is checked again at call time, so a stale reference to an action cannot
            // bypass it.
            if (action != null && action.PluginLicenseOk)
            {
                return action.InvokeAction(parameters);
            }
            return null;
        }

        /// <summary>
        /// Invoke the main function of an action
        /// </summary>
        public static object Invoke2(Guid actionId, params object[] parameters)
        {
            // Returns null when the action is not a double action or is not licensed.
            if (GetAction(actionId) is IDoubleAction action)
            {
                return Invoke2(action, parameters);
            }
            return null;
        }

        /// <summary>
        /// Invoke the main function of an action 
        /// </summary>
        /// <param name="actionType">Type of the concrete implementation of the IAction interface.</param>
        /// <param name="parameters">Array of the generic parameters. Number and type of the parameters is action specific.</param>
        public static object Invoke2(Type actionType, params object[] parameters)
        {
            if (GetAction(actionType) is IDoubleAction action)
            {
                return Invoke2(action, parameters);
            }
            return null;
        }

        /// <summary>
        /// Invoke the main function of an action
        /// </summary>
        /// <param name="actionName">The action name.</param>
        /// <param name="parameters">Array of the generic parameters. Number and type of the parameters is action specific.</param>
        public static object Invoke2(string actionName, params object[] parameters)
        {
            if (GetAction(actionName) is IDoubleAction action)
            {
                return Invoke2(action, parameters);
            }
            return null;
        }

        /// <summary>
        /// Invoke the main function of an action
        /// </summary>
        /// <param name="action">Instance of the action. Explicitly refers to a specific instance</param>
        /// <param name="parameters">Array of the generic parameters. Number and type of the parameters is action specific.</param>
        public static object Invoke2(IDoubleAction action, params object[] parameters)
        {
            if (action is DoubleActionBase act)
            {
                return Invoke2(act, parameters);
            }
            return null;
        }

        /// <summary>
        /// Calls the action's second method (MethodInfo2) rather than its main one.
        /// </summary>
        public static object Invoke2(DoubleActionBase action, params object[] parameters)
        {
            if (action != null && action.PluginLicenseOk)
            {
                return action.InvokeAction2(parameters);
            }
            return null;
        }

        /// <summary>
        /// Dynamic actions are indexed by their full name and also by their PreSC55FullNames.
        /// Unlike the primary name, an alias never replaces an existing entry.
        /// </summary>
        internal static void AddDynamicActions(List<IDynamicAction> dynamicActions)
        {
            lock (_lock)
            {
                foreach (var action in dynamicActions)
                {
                    (action as ActionBase)?.InitAction(_controllerManager);

                    // The AllActions getter loads the plugins first if the caches are empty, so
                    // the added actions join the full set.
                    AllActions.Add(action);

                    Type actionType = action.GetType();
                    if (!_actionsByType.ContainsKey(actionType))
                    {
                        _actionsByType.Add(actionType, new List<IAction>());
                    }
                    _actionsByType[actionType].Add((IAction)action);

                    // The primary name always replaces any existing entry, which may be an alias
                    // or a static action.
                    _actionsByName[((IAction)action).FullName] = (IAction)action;
                    foreach (string name in action.PreSC55FullNames)
                    {
                        if (!_actionsByName.ContainsKey(name))
                        {
                            _actionsByName.Add(name, (IAction)action);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove all the actions of specific action type
        /// </summary>
        internal static void RemoveAllDynamicActionsOfType(Type dynamicActionType)
        {
            lock (_lock)
            {
                // When nothing of this type is registered, the call returns without doing
                // anything.
                if (_actionsByType == null || !_actionsByType.ContainsKey(dynamicActionType))
                {
                    return;
                }

                // The names are removed before CloseAction runs, so a closing action can no longer
                // be found by name.
                foreach (IAction action in _actionsByType[dynamicActionType])
                {
                    var dynamicAction = (IDynamicAction)action;
                    foreach (string name in dynamicAction.PreSC55FullNames)
                    {
                        if (_actionsByName.ContainsKey(name))
                        {
                            // An alias that an earlier action of another type registered first is
                            // removed here too.
                            _actionsByName.Remove(name);
                        }
                    }
                    if (_actionsByName.ContainsKey(action.FullName))
                    {
                        _actionsByName.Remove(action.FullName);
                    }

                    (action as ActionBase)?.CloseAction();
                }
                // A new list replaces the old one, so the enumerated per-type list stays untouched
                // until this point.
                _allActions = _allActions.Except(_actionsByType[dynamicActionType]).ToList();
                _actionsByType.Remove(dynamicActionType);
            }
        }

        #region Private Methods

        private static void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
        {
            AttachTo(e.MainWindowManager);
        }

        private static void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
        {
            Detach(e.MainWindowManager);
        }

        private static void AttachTo([NotNull] VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager windowManager)
        {
            lock (_lock)
            {
                // Every registered action must derive from ActionBase; any other type throws an
                // InvalidCastException in this cast.
                foreach (var action in AllActions)
                {
                    ((ActionBase)action).AttachTo(windowManager);
                }
            }
        }

        private static void Detach([NotNull] VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager windowManager)
        {
            lock (_lock)
            {
                foreach (var action in AllActions)
                {
                    ((ActionBase)action).Detach(windowManager);
                }
            }
        }

        #endregion Private Methods
    }

    #region Class ToStringComparer

    class ToStringComparer : IComparer
    {
        #region Public methods

        /// <summary>
        /// Ordinal-insensitive culture comparison of the ToString values; it throws if either x or
        /// y is null.
        /// </summary>
        public int Compare(object x, object y)
        {
            return x.ToString().CompareTo(y.ToString());
        }
        #endregion Public methods
    }
    #endregion Class ToStringComparer
}
