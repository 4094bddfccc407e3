using System;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// A settings page that the navigation list knows by its id.
    /// </summary>
    public interface IComponentIdentity
    {
        Guid Id { get; }
    }
}
