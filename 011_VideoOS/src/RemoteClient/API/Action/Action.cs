using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.API.Action
{
    /// <summary>
    /// This class represents an Action. New Actions can be obtained from the ActionsManager class
    /// </summary>
    public class Action : IAction
    {
        /// <summary>
        /// Wraps the client's own action so that callers only see the three public members of the
        /// API interface.
        /// </summary>
        private VideoOS.RemoteClient.Application.Common.Plugin.IAction _clientAction;
        internal Action(VideoOS.RemoteClient.Application.Common.Plugin.IAction clientAction)
        {
            _clientAction = clientAction;
        }
        /// <summary>
        /// Lets other API code reach the wrapped client action, which public callers cannot see.
        /// </summary>
        internal Application.Common.Plugin.IAction ClientAction
        {
            get { return _clientAction; }
        }

        #region IAction Members
        /// <summary>
        /// Get the ID of this Action
        /// </summary>
        public Guid Id
        {
            // Each property reads straight through to the client action, so values always match
            // the client and nothing is cached here.
            get { return _clientAction.Id; }
        }

        /// <summary>
        /// Display name of this Action
        /// </summary>
        public string DisplayName
        {
            get { return _clientAction.DisplayName; }
        }

        /// <summary>
        /// Get the MethodInfo of the Action's parameters
        /// </summary>
        public MethodInfo MethodInfo
        {
            get { return _clientAction.MethodInfo; }
        }
        #endregion
    }
}
