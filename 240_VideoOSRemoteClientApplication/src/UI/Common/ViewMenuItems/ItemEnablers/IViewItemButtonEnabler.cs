/*
 * Declares one yes/no check of whether a button is enabled for the view item it is given.
 */
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers
{
    /// <summary>
    /// Implemented by <see cref="ViewItemButtonEnabler"/>.
    /// </summary>
    public interface IViewItemButtonEnabler
    {
        bool ItemIsEnabled(ViewItemBase viewItem);
    }
}
