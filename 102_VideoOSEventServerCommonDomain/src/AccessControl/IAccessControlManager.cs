using System;

namespace VideoOS.EventServer.AccessControl.Common
{
    /// <summary>
    /// Interface responsible for managing access control systems within an <see cref="VideoOS.Platform.AccessControl.AccessControlPlugin"/> instance.
    /// </summary>
    public interface IAccessControlManager : IDisposable
    {
        /// <summary>
        /// Gets a reference to an <see cref="IAccessControlSystem"/> instance that can be used to communicate with the 
        /// accesscontrol system represented by the access control system id sent as parameter.
        /// </summary>
        /// <param name="accessControlSystemId">The ID of the actual access control system. See <see cref="VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem"/>.</param>
        /// <returns>An instance of <see cref="IAccessControlSystem"/>.</returns>
        IAccessControlSystem GetAccessControlSystem(Guid accessControlSystemId);

        /// <summary>
        /// Gets the access control systems that are managed.
        /// </summary>
        System.Collections.Generic.IEnumerable<IAccessControlSystem> GetAccessControlSystems();

        /// <summary>
        /// Raised when access control systems are added, changed or removed.
        /// </summary>
        event EventHandler AccessControlSystemsChanged;

        /// <summary>
        /// Gets the loaded access control plug-ins.
        /// </summary>
        System.Collections.Generic.IEnumerable<VideoOS.Platform.AccessControl.Internal.PluginWrappers.ACPluginWrapper> GetAccessControlPlugins();

        /// <summary>
        /// Gets the states of the given operationable instances of an access control system.
        /// </summary>
        System.Collections.Generic.IEnumerable<VideoOS.Platform.AccessControl.Internal.Data.AccessControlState> GetStates(Guid accessControlSystemId, System.Collections.Generic.IEnumerable<Guid> accessControlOperationableInstanceIds);
    }
}
