namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Why a map item is put in edit mode (<see cref="IEditableMapItem.BeginEdit"/>): the item's
    /// BeginEdit decides from it which of its settings may change.
    /// </summary>
    public enum MapItemEditContext
    {
        Default,
        InstanceCreatedByUser,
        InstanceLoaded,
        UserRequested,
        EnterSetupMode,
        Editing,
        EditOnMap,
        EditSetting,
        Drag,
        DragIntoMap,
        Move,
        Resize,
        Basic,
        Details,
        Properties,
        NameAndDescription,
        Live,
        Playback,
        MicrophoneCamera,
        FloatingWindow
    }
}
