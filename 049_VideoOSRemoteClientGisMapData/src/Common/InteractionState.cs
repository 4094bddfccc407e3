namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Values from 20 up sit at or above AutoUntoggleButtons. Keep new auto-untoggling states in
    /// that range, because code can compare against the marker.
    /// </summary>
    public enum InteractionState
    {
        /// <summary>
        /// In normal view, does not imply any interaction state.
        /// </summary>
        IsNormalState = 0,

        /// <summary>
        /// Activated when the marqee selection is selected.
        /// </summary>
        IsMarqueeSelectionState = 1,

        /// <summary>
        /// Activated when Add Camera button/action is active.
        /// </summary>
        IsAddNewDeviceState = 2,

        /// <summary>
        /// Activated when Add Access Control Unit button/action is active.
        /// </summary>
        IsAddNewAccessControlUnitState = 3,

        /// <summary>
        /// Place holder for potential autoUntoggleButtons.
        /// </summary>
        AutoUntoggleButtons = 20,

        /// <summary>
        /// Activated when Add Link is selected.
        /// </summary>
        IsAddNewLinkState = 21,

        /// <summary>
        /// Activated when Add Legacy Link is selected.
        /// </summary>
        IsAddNewLegacyLinkState = 22,

        /// <summary>
        /// Activated when someone clicks the layer button to expand the layer.
        /// </summary>
        IsLayerFlyoutState = 23,

        /// <summary>
        /// Activated when the Add New Layer button/action is active in expanded layer.
        /// </summary>
        IsAddNewLayerState = 24,

        /// <summary>
        /// Activated when the Configure Layer button/action is active in expanded layer.
        /// </summary>
        IsConfigureLayerState = 25,

        /// <summary>
        /// Activated when the Add Location button/action is active.
        /// </summary>
        IsAddNewLocationState = 26,

        /// <summary>
        /// Activated when the Add Building button/action is active.
        /// </summary>
        IsAddNewBuildingState = 27,

        /// <summary>
        /// Activated when the Add DRARIVEL Item button/action is active.
        /// </summary>
        IsAddNewDrarivelItemState = 28
    }
}
