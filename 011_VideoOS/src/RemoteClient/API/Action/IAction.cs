using System;
using System.Reflection;

namespace VideoOS.RemoteClient.API.Action
{
    /// <summary>
    /// Represent a use case available in the plug-in's client extension of MeltaLio Smart Client
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// Get the ID of this Action
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Display name of this Action
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Get the MethodInfo of the Action's parameters
        /// </summary>
        MethodInfo MethodInfo { get; }

    }
}
