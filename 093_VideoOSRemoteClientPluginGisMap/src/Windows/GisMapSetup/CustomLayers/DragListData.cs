/*
 * View model for one entry in the reorderable layer list, built from either a map layer or a
 * building, which supplies its id and name. Changes to Name, LayerVisibility and IsDeleted feed
 * into IsDirty. IsDirty can only turn true through these setters, and each assignment to it is
 * reported through the host rather than this object. DragLocation only holds the drop indicator
 * and never touches IsDirty.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using VideoOS.UI.Common.WPF.Annotations;

using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapObjects;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.CustomLayers;

public class DragListData : ViewModelBase
{
    private readonly IViewModel _host;
    public DelegateCommand DeleteLayerCommand { get; private set; }

    private string _name;
    private bool _layerVisibility;
    private DragLocation _dragLocation;
    private bool _isDeleted;
    private bool _isDirty;

    public bool IsDirty
    {
        get => _isDirty;
        // The change notification goes to the host, under the IsDirty name, not to this object's
        // own listeners.
        set { _isDirty = value; _host.NotifyPropertyChange(nameof(IsDirty)); }
    }

    public string Name
    {
        get => _name;
        // IsDirty is OR-ed with SetProperty's result, so these setters can set it to true but
        // never back to false.
        set => IsDirty |= SetProperty(ref _name, value);
    }

    public bool LayerVisibility
    {
        get => _layerVisibility;
        set => IsDirty |= SetProperty(ref _layerVisibility, value);
    }
    public DragLocation DragLocation
    {
        get => _dragLocation;
        set => SetProperty(ref _dragLocation, value);
    }

    public Guid ItemId { get; set; }

    public bool IsDeleted
    {
        get => _isDeleted;
        set => IsDirty |= SetProperty(ref _isDeleted, value);
    }

    public DragListData([NotNull] IViewModel host,
        [NotNull] MapLayer mapLayer)
    {
        if (host == null) throw new ArgumentNullException(nameof(host));
        if (mapLayer == null) throw new ArgumentNullException(nameof(mapLayer));

        _host = host;
        ItemId = mapLayer.Id;
        _name = mapLayer.Name;
        _layerVisibility = mapLayer.IsVisible;

        // The command toggles IsDeleted, so invoking it a second time removes the deletion mark.
        DeleteLayerCommand = new DelegateCommand((src) =>
        {
            IsDeleted = !IsDeleted;
        });
    }

    /// <summary>
    /// Id and name come from the building. mapLayer is only null-checked, and the visibility field
    /// keeps its default of false.
    /// </summary>
    public DragListData([NotNull] IViewModel host,
        [NotNull] MapLayer mapLayer, [NotNull] IMapBuilding building)
    {
        if (host == null) throw new ArgumentNullException(nameof(host));
        if (mapLayer == null) throw new ArgumentNullException(nameof(mapLayer));

        _host = host;
        ItemId = building.Id;
        _name = building.Name;

        DeleteLayerCommand = new DelegateCommand((src) =>
        {
            IsDeleted = !IsDeleted;
        });
    }
}
