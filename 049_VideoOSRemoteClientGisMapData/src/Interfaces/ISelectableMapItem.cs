using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map item that the user selects on its layer (<see cref="MapItems.PointMapItem"/>).
    /// </summary>
    public interface ISelectableMapItem
    {
        /// <summary>
        /// The item's layer when it offers a context menu, else null.
        /// </summary>
        IContextMenuAwareMapLayer ContextMenuAwareLayer { get; }

        IPointMapItem MapItem { get; }

        bool IsSelected { get; }

        bool CanSelect { get; }

        bool Select(SelectionOptions selectionOptions);

        void Deselect();

        void OnSelect(SelectionOptions selectionOptions);

        void OnWorkspaceStateChanged(bool isApplicationInSetupMode);
    }
}
