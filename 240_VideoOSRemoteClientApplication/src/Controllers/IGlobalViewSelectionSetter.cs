using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Sets the selection across window, workroom, view and view item. The level controls how far
    /// down the selection cascades.
    /// </summary>
    public interface IGlobalViewSelectionSetter
    {
        /// <summary>
        /// Sets the view and view item explicitly within the workroom. The default level, Window,
        /// cascades to every sub-level.
        /// </summary>
        void SetSelected(IWorkroom workroom, View view, ViewItemBase viewItem, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window);

        /// <summary>
        /// Set selected ViewItem based on selected view
        /// </summary>
        /// <param name="workroom"></param>
        /// <param name="selectionSetterLevel">Controls scope of selection setter</param>
        void SetSelected(IWorkroom workroom, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window);
    }
}
