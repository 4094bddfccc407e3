namespace VideoOS.RemoteClient.GisMapData.Interfaces;

public interface IEditableMapItem
{
    /// <summary>
    /// True between a successful BeginEdit and the matching EndEdit.
    /// </summary>
    bool IsEditMode { get; }

    /// <summary>
    /// Puts the MapItem <see cref="IEditableMapItem"/> in EditMode.
    /// </summary>
    /// <param name="context"></param>
    /// <returns>True if successful otherwise false</returns>
    bool BeginEdit(MapItemEditContext context);

    /// <summary>
    /// Ends the EditMode and calls finalize on the item.
    /// </summary>
    void EndEdit();
}
