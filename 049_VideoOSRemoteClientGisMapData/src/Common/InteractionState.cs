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
        IsAddNewDrarivelItemState = 28,

        // The same states under the names that the Smart Map plug-in's (093) markers, tools and views read and set
        // (several generations of names): the normal (pan) state, the selection state and the add-item states.
        Default = IsNormalState,
        None = IsNormalState,
        Standard = IsNormalState,
        Navigation = IsNormalState,
        FreeMode = IsNormalState,
        Active = IsNormalState,
        Interact = IsNormalState,
        Browse = IsNormalState,
        Selection = IsMarqueeSelectionState,
        ItemSelection = IsMarqueeSelectionState,
        SelectMapItem = IsMarqueeSelectionState,
        Selected = IsMarqueeSelectionState,
        ObjectSelection = IsMarqueeSelectionState,
        FromObjectModelSelection = IsMarqueeSelectionState,
        MarqueeSelect = IsMarqueeSelectionState,
        DeviceSelect = IsAddNewDeviceState,
        AccessControlUnitSelect = IsAddNewAccessControlUnitState,
        AddLink = IsAddNewLinkState,
        PreparingToDrawLink = IsAddNewLinkState,
        AddLayer = IsAddNewLayerState,
        AddingOverlayLayer = IsAddNewLayerState,
        AddLocation = IsAddNewLocationState,
        AddingLocation = IsAddNewLocationState,
        AddBuilding = IsAddNewBuildingState,
        AddingBuilding = IsAddNewBuildingState,
        AddMobileServerItem = IsAddNewDrarivelItemState,

        // States of the Smart Map's own tools and editors, which the map data never sets.
        Pan = 40,
        HandDragMap = 41,
        RotateMap = 42,
        SelectBuilding2D = 43,
        SelectBuilding3D = 44,
        DefiningCameraViewZone = 45,
        EditingCameraViewZone = 46,
        DrawingLink = 47,
        PointerEntered = 48,
        FilterDeviceStatuses = 49,
        AddingGisPoint = 50,
        Setup = 51
    }
}
