/*
 * Serves as the map layer for OpenStreetMap: it is data-ready from construction and keeps an
 * IsDisabled flag that follows the OpenStreetMap validity check of the OSM controller against the
 * application's option manager. The constructor subscribes to key manager changes, and the handler
 * rechecks validity when either OpenStreetMap key option changes. IsDisabledChanged fires only
 * when the flag's value actually changes. Dispose removes the key manager subscription.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using IOptionManager = VideoOS.RemoteClient.Application.IOptionManager;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers;

[Datagram(typeof(OpenStreetMapLayerData))]
public class OpenStreetMapLayer : MapLayer, IFixedZOrderMapLayer, IDisableableFeature
{
    /// <summary>
    /// Nullable so the first assignment always counts as a change, even when the value assigned is
    /// false.
    /// </summary>
    private bool? __isDisabled;
    private IOptionManager OptionManager { get; }

    public event EventHandler IsDisabledChanged = (_, _) => { };

    public OpenStreetMapLayer(IGisMapModel model) : base(model)
    {
        // The name is read with the en-US culture whatever the UI culture is; the localized name
        // shown to users comes from FlyoutName.
        Name = Strings.ResourceManager.GetString("OpenStreetMapLayerName", new CultureInfo("en-US"));
        ItemsLoadState = LoadStates.DataReady;
        RepositoryLoadState = LoadStates.DataReady;

        Model.KeyManager.KeyChangedEvent += KeyManager_KeyChangedEvent;
        OptionManager = model.ControllerManager.ApplicationController.OptionManager;
        // Runs after OptionManager is assigned because the check reads it; since the field starts
        // as null, this assignment raises IsDisabledChanged before any handler from outside can be
        // attached.
        IsDisabled = !Model.GisMapOsmController.GetIsOpenStreetMapValid(OptionManager);
    }

    /// <summary>
    /// Load the OpenStreetMap layer data from the proxy class
    /// </summary>
    /// <param name="datagram">the data for this map layer as a server datagram</param>
    public override async Task<bool> LoadAsync([NotNull] object datagram, UIContext context)
    {
        datagram.NullCheck(nameof(datagram));

        var data = (OpenStreetMapLayerData)datagram;
        var result = await base.LoadAsync(data, context);

        // Only the layer whose Id derives from the predefined OpenStreetMap seed gets its name
        // overwritten with the flyout name.
        if (MakeLayerIdFromSeed(Model, PredefinedLayerSeedIds.OpenStreetMapLayerSeedId) == Id)
        {
            OverwrittenName = Model.GisMapOsmController.GetGisMapLayerFlyoutName(context.CurrentUICulture, OptionManager);
        }

        LoadState = LoadStates.DataReady;
        CheckChildrenState();
        IsDirty = false;
        return result;
    }

    /// <summary>
    /// Provides the OpenStreetMap layer flyout name
    /// </summary>
    public override string FlyoutName => Model.GisMapOsmController.GetGisMapLayerFlyoutName(Model.UiContext.CurrentUICulture, OptionManager);

    public bool IsDisabled
    {
        // Reads false until the first assignment.
        get { return __isDisabled ?? default(bool); }
        set
        {
            if (__isDisabled != value)
            {
                __isDisabled = value;
                IsDisabledChanged(this, EventArgs.Empty);
            }
        }
    }

    private void KeyManager_KeyChangedEvent(object sender, OptionChangedEventArgs e)
    {
        // Other option changes are ignored, so IsDisabled only moves when one of these two options
        // changes.
        if (e.HasOptionChanged(OptionId.OpenStreetMapUseEntitySpecificKey) ||
            e.HasOptionChanged(OptionId.OpenStreetMapKey))
        {
            IsDisabled = !Model.GisMapOsmController.GetIsOpenStreetMapValid(OptionManager);
        }
    }

    private bool _disposed;
    protected override void Dispose(bool disposing)
    {
        if (_disposed || !disposing)
        {
            return;
        }
        _disposed = true;

        // This balances the subscription made in the constructor; the guard above keeps it from
        // running twice.
        Model.KeyManager.KeyChangedEvent -= KeyManager_KeyChangedEvent;

        base.Dispose(disposing);
    }
}
