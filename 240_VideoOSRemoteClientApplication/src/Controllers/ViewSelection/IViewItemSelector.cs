using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary> Interface for setting the current selected viewitem from this class and derived classes
    /// </summary>
    internal interface IViewItemSelector
    {
        /// <summary>
        /// The force flag and the level default to false and Application, so a plain call sets the
        /// selection at application level.
        /// </summary>
        void InternalOnlySetSelectedViewItem(ViewItemBase viewItem, bool force = false, SelectionSetterLevel selectionSetterLevels = SelectionSetterLevel.Application);
    }
}
