using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.GisMaps.Positions;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations; 
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers;

/// <summary>
/// Base for backgrounds with a spatial reference, an extent and a transform, optionally tied to a
/// level of the active building.
/// </summary>
[Datagram(typeof(ProjectionSupportedLayerData))]
public abstract class ProjectionSupportedLayer : MapLayer, IRepositionableMapLayer, ISelectableMapLayer, ILevelBoundMapEntity
{
    #region Private fields
    private string _fileName = string.Empty;
    /// <summary>
    /// -1 until a datagram sets it.
    /// </summary>
    private int _srid = -1;
    private MapRectangle _originalExtent;
    private GisTransformInfo _transformInfo = GisTransformInfo.NotTransformed;
    private bool _isSelected;
    private bool _isInSetupMode;
    private bool _isRepositionMode;
    private bool _disposed;
    #endregion

    /// <summary>
    /// Constructs a Projection supported map layer
    /// </summary>
    /// <param name="model"></param>
    protected ProjectionSupportedLayer(IGisMapModel model)
        : base(model)
    {
    }

    /// <summary>
    /// File name of preview image
    /// </summary>
    public abstract string PreviewImageFileName(Guid repositoryId);

    /// <summary>
    /// The map layer filename
    /// </summary>
    public string FileName
    {
        get { return _fileName; }
        set { SetProperty(ref _fileName, value, nameof(FileName)); }
    }

    /// <summary>
    /// Gets or sets the transform info.
    /// </summary>
    [Datafield]
    public GisTransformInfo TransformInfo
    {
        get { return _transformInfo; }
        set { IsDirty |= SetProperty(ref _transformInfo, value, nameof(TransformInfo)); }
    }

    /// <summary>
    /// The "building" level the model is placed on - or rather if it is placed in a specific building level
    /// </summary>
    [CanBeNull]
    public MapLevel Level { get; set; }

    /// <summary>
    /// Binds these UI elements to the datagram
    /// </summary>
    public bool BindFrom(object datagram)
    {
        // Empty level id means not level bound and always succeeds; otherwise false if the level
        // is not found in the active building, and Level is then null.
        var levelId = GetLevelIdFrom(datagram);

        if (levelId != Guid.Empty)
        {
            return (Level = LookupLevelBy(levelId)) != null;
        }

        return true;
    }

    /// <summary>
    /// Finds the matching building
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns>the matching building</returns>
    [CanBeNull]
    protected MapLevel LookupLevelBy(Guid levelId)
    {
        var b = Model.BuildingsController.ActiveBuilding;

        // Null when there is no active building or no level with this id.
        return b?.Levels.FirstOrDefault(i => i.Id == levelId);
    }

    /// <summary>
    /// Returns level id from datagram
    /// </summary>
    protected abstract Guid GetLevelIdFrom(object datagram);


    /// <summary>
    /// Gets or sets whether the layer is in repositioning mode.
    /// </summary>
    public bool IsRepositionMode
    {
        get { return _isRepositionMode; }
        set { SetProperty(ref _isRepositionMode, value); }
    }

    /// <summary>
    /// The spatial reference id of the layer
    /// </summary>
    [Datafield]
    public int Srid
    {
        get { return _srid; }
        set { IsDirty |= SetProperty(ref _srid, value, nameof(Srid)); }
    }

    /// <summary>
    /// Original extent that the data contains (eventually could be updated)
    /// </summary>
    [Datafield]
    public MapRectangle OriginalExtent
    {
        get { return _originalExtent; }
        set { IsDirty |= SetProperty(ref _originalExtent, value, nameof(OriginalExtent)); }
    }

    /// <summary>
    /// How far the placement moved the layer's top-left corner from where its data puts it (the original extent's),
    /// in the map's meters.
    /// </summary>
    public System.Windows.Point GetOffSet()
    {
        var original = OriginalTopLeftInMeters();
        var placed = TransformInfo.TopLeftCornerPoint.FromLatLongToBing().ToPoint();
        return new System.Windows.Point(placed.X - original.X, placed.Y - original.Y);
    }

    /// <summary>
    /// How much the placement scaled the layer: the length of its placed top edge over the width of its original
    /// extent, both in the map's meters.
    /// </summary>
    public double GetScale()
    {
        var originalWidth = (OriginalTopRightInMeters() - OriginalTopLeftInMeters()).Length;
        var placedTopEdge = TransformInfo.TopRightCornerPoint.FromLatLongToBing().ToPoint()
                            - TransformInfo.TopLeftCornerPoint.FromLatLongToBing().ToPoint();
        return placedTopEdge.Length / originalWidth;
    }

    /// <summary>
    /// How far the placement turned the layer, in degrees clockwise: the original top edge runs along the X axis, so
    /// this is the placed top edge's angle with the opposite sign (a projection converter turns points by the angle
    /// less this rotation).
    /// </summary>
    public double GetRotation()
    {
        var placedTopEdge = TransformInfo.TopRightCornerPoint.FromLatLongToBing().ToPoint()
                            - TransformInfo.TopLeftCornerPoint.FromLatLongToBing().ToPoint();
        return -Math.Atan2(placedTopEdge.Y, placedTopEdge.X) * 180.0 / Math.PI;
    }

    private System.Windows.Point OriginalTopLeftInMeters()
    {
        return OriginalExtent.UpperLeft.FromLatLongToBing().ToPoint();
    }

    private System.Windows.Point OriginalTopRightInMeters()
    {
        return new MapPoint(OriginalExtent.LowerRight.Longitude, OriginalExtent.UpperLeft.Latitude).FromLatLongToBing().ToPoint();
    }

    /// <summary>
    /// Marks if the layer is selected in the layer list
    /// The layer will always be un-selected if the workspace changes to non-setup mode.
    /// </summary>
    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            // Deselecting also leaves repositioning mode.
            SetProperty(ref _isSelected, value);
            if (!value)
            {
                IsRepositionMode = false;
            }
        }
    }

    /// <summary>
    /// Informs the layer it should update element selection depending on selection state
    /// </summary>
    /// <param name="isInSetupMode">Is the workspace in setupMode</param>
    public void OnWorkspaceStateChanged(bool isInSetupMode)
    {
        // Only a selected layer follows the workspace mode; leaving setup mode then deselects it.
        if (_isSelected)
        {
            IsInSetupMode = isInSetupMode;
        }
    }

    private bool IsInSetupMode
    {
        get { return _isInSetupMode; }
        set
        {
            SetProperty(ref _isInSetupMode, value);
            if (!value)
            {
                IsSelected = false;
            }
        }
    }

    /// <summary>
    /// Initial setup from datagram
    /// </summary>
    /// <param name="datagram"></param>
    /// <param name="context"></param>
    /// <returns></returns>
    public override async Task<bool> LoadAsync(object datagram, UIContext context)
    {
        datagram.NullCheck(nameof(datagram));

        // Downcast datagram
        var data = datagram as ProjectionSupportedLayerData;
        var result = await base.LoadAsync(data, context);
        Srid = data.SRID;
        // Null extents and transforms become Empty and NotTransformed so later code never sees
        // null.
        OriginalExtent = data.OriginalExtent != null ? (MapRectangle)data.OriginalExtent : MapRectangle.Empty;
        TransformInfo = data.TransformInfo != null ? (GisTransformInfo)data.TransformInfo : GisTransformInfo.NotTransformed;

        // The setters above mark the layer dirty; loaded values are not unsaved changes.
        IsDirty = false;
        return result;
    }

    /// <summary>
    /// Packages properties into datagram
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public override object Save(UIContext context)
    {
        ProjectionSupportedLayerData data = base.Save(context) as ProjectionSupportedLayerData;
        data.SRID = _srid;
        data.OriginalExtent = (VideoOS.GisMapSharedData.DataContracts.Rectangle)OriginalExtent;   //Don't save zoomscale and point here!! It'll cause a visual mismatch when added to new model since the size of the container changes.
        data.TransformInfo = (VideoOS.GisMapSharedData.DataContracts.TransformInfo)TransformInfo;
        // Empty id when the layer is not bound to a level.
        data.LevelId = Level?.Id ?? Guid.Empty;
        IsDirty = false;
        return data;
    }

    protected override void Dispose(bool disposing)
    {
        if (_disposed || !disposing)
        {
            return;
        }
        _disposed = true;

        base.Dispose(disposing);
    }
}
