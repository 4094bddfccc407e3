/*
 * Adapts the process-wide AccessControlManager.Instance singleton to the IAccessControlManager
 * interface so that callers can take the manager as an injected dependency. Every member forwards
 * straight to the singleton and keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public sealed class AccessControlManagerWrapper : IAccessControlManager
    {
        /// <summary>
        /// Handlers are attached directly to the singleton's event. They stay registered there
        /// until removed, regardless of when this wrapper object is disposed.
        /// </summary>
        public event EventHandler AccessControlSystemsChanged
        {
            add
            {
                AccessControlManager.Instance.AccessControlSystemsChanged += value;
            }
            remove
            {
                AccessControlManager.Instance.AccessControlSystemsChanged -= value;
            }
        }

        public void Dispose()
        {
            // Releases nothing and leaves event subscriptions in place; it only suppresses
            // finalization.
            GC.SuppressFinalize(this);
        }

        public IEnumerable<ACPluginWrapper> GetAccessControlPlugins()
        {
            return AccessControlManager.Instance.GetAccessControlPlugins();
        }

        public IAccessControlSystem GetAccessControlSystem(Guid accessControlSystemId)
        {
            return AccessControlManager.Instance.GetAccessControlSystem(accessControlSystemId);
        }

        public IEnumerable<IAccessControlSystem> GetAccessControlSystems()
        {
            return AccessControlManager.Instance.GetAccessControlSystems();
        }

        public IEnumerable<AccessControlState> GetStates(Guid accessControlSystemId, IEnumerable<Guid> accessControlOperationableInstanceIds)
        {
            return AccessControlManager.Instance.GetStates(accessControlSystemId, accessControlOperationableInstanceIds);
        }
    }
}
