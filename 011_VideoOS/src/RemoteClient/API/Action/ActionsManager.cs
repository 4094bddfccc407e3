using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.API.Action
{
    /// <summary>
    /// This class is used to obtain Action of a Plug-In and to be able to invoke them.
    /// </summary>
    public static class ActionsManager
    {
        /// <summary>
        /// Built once on first read and then kept, so actions added to the client afterwards do not
        /// show up here.
        /// </summary>
        private static List<IAction> _actions;

        /// <summary>
        /// List of Actions that are available for all plug-ins loaded in the runtime
        /// </summary>
        public static List<IAction> Actions
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new List<IAction>();
                    
                    // Only actions the client marks as visible to the API are wrapped. The others
                    // cannot be listed here.
                    foreach (VideoOS.RemoteClient.Application.Common.Plugin.IAction action in VideoOS.RemoteClient.Application.Actions.ActionsManager.Actions)
                    {
                        if ((action as VideoOS.RemoteClient.Application.Actions.ActionBase)?.ApiVisible == true)
                            _actions.Add(new Action(action));
                    }
                }
                // Returns the same mutable list each time, so a caller that adds to it or removes
                // from it changes what every other caller sees.
                return _actions;
            }
        }

        /// <summary>
        /// Invokes an Action without parameters.
        /// </summary>
        /// <param name="action">The Action to invoke</param>
        /// <returns>The result of invoking the Action</returns>
        public static object Invoke(IAction action)
        {
            // Passes an empty array rather than null, so the client receives zero arguments.
            return Invoke(action, new object[]{});
        }

        /// <summary>
        /// Invokes an Action with parameter(s).
        /// </summary>
        /// <param name="action">The Action to invoke</param>
        /// <param name="parameters">The argument(s) to send to the action. Use the Action's MethodInfo to determine exact number of parameters and their types needed</param>
        /// <returns>The result of invoking the Action</returns>
        public static object Invoke(IAction action, params object[] parameters)
        {
            // Only the action's id is passed on, so any IAction whose id matches a client action
            // can be invoked, not just the ones in this list.
            return VideoOS.RemoteClient.Application.Actions.ActionsManager.Invoke(action.Id, parameters);
        }
    }
}
