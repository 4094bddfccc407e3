using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI
{
    /// <summary>
    /// Used to store the identity of a UI component.
    /// </summary>
    public interface IComponentIdentity
    {
        /// <summary>
        /// Gets the ID of the component.
        /// </summary>
        System.Guid Id { get; }
    }
}
