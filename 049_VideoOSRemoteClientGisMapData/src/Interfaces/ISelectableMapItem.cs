using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map item that the user selects on its layer (<see cref="MapItems.PointMapItem"/>).
    /// </summary>
    public interface ISelectableMapItem
    {
        IPointMapItem MapItem { get; }

        bool IsSelected { get; }

        bool CanSelect { get; }

        bool Select(SelectionOptions selectionOptions);

        void Deselect();

        void OnSelect(SelectionOptions selectionOptions);

        void OnWorkspaceStateChanged(bool isApplicationInSetupMode);
    }
}
