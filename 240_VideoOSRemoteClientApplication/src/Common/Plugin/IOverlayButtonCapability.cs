using System.Drawing;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action that can be placed as an overlay button on a view item.
    /// </summary>
    public interface IOverlayButtonCapability : IAction
    {
        Image Icon { get; }
    }
}
