/*
 * Defines the map layer holding location items, with loading, deletion, disposal and delete-prompt
 * text; the context menu is in the partial file. The constructor subscribes to the layer's Items
 * collection, so every add, removal or reset tells the model that its locations changed. Dispose
 * removes that subscription again. Deleting items also clears the model's home location setting
 * when a deleted location was the home location.
 */
namespace VideoOS.RemoteClient.GisMapData.MapLayers.Locations
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.GisMapData.MapItems;
    using VideoOS.RemoteClient.GisMapData.resources;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    using VideoOS.UI.Common.WPF.Utils.Threading;
    using VideoOS.GisMapSharedData.Constants;
    using VideoOS.GisMapSharedData.DataContracts.Attributes;
    using VideoOS.GisMapSharedData.DataContracts.Layer;
    using VideoOS.Utilities.Validation;

    [Datagram(typeof(LocationItemsLayerData))]
    public partial class LocationItemsMapLayer : MapItemLayer, IContextMenuAwareMapLayer
    {
        /// <summary>
        /// ARGB hex color string, kept as a constant rather than a property.
        /// </summary>
        public const string DefaultLocationColor = "#FFFF5611";

        /// <summary>
        /// Gets or sets the set as home location command. This command sets the currently selected map item as home location.
        /// </summary>
        /// <value>The set as home location command.</value>
        public ICommand SetAsHomeLocationCommand { get; private set; }

        /// <summary>
        /// Set on the first disposing call so that later calls do nothing.
        /// </summary>
        private bool _disposed;

        public LocationItemsMapLayer(IGisMapModel model) : base(model, PredefinedLayerSeedIds.LocationLayerSeedId)
        {
            Name = Strings.ResourceManager.GetString("LocationItemsMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("LocationItemsMapLayerName", model.UiContext.CurrentUICulture);
            RepositoryLoadState = LoadStates.DataReady;
            // This handler stays attached until Dispose removes it.
            Items.CollectionChanged += Items_CollectionChanged;
            PrepareContextMenu();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The model is notified through the current WPF application's dispatcher using
            // InvokeOrCall, whichever thread raised the change.
            Application.Current.Dispatcher.InvokeOrCall(() => 
            { 
                Model.NotifyLocationsChanged(); 
            });
        }

        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            datagram.NullCheck();

            var layerData = datagram as LocationItemsLayerData;

            var result = await base.LoadAsync(layerData, context);

            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;

            return result;
        }

        public override void DeleteItems(IEnumerable<IMapItem> items, UIContext context)
        {
            items.NullCheck();
            // The input is materialized once, so the home check and the base delete see the same
            // items even when the sequence is lazily evaluated.
            var itemList = items.ToList();

            // The check runs before the base delete, on the same list that is passed to it.
            var checkingContainsHomeLocation = itemList.OfType<LocationMapItem>().Any(i => i.IsHomeLocation);

            //Invoke delete
            base.DeleteItems(itemList, context);
            
            // Writing Guid.Empty clears the stored home location id; when no deleted item was the
            // home location the setting is left unchanged.
            if (checkingContainsHomeLocation)
            {
                //If the home location was deleted -> reset the server value
                Model.Settings.HomeLocationId = Guid.Empty;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A call with disposing false, or any repeat call, returns without unsubscribing or
            // calling the base Dispose.
            if (_disposed || !disposing)
                return;

            _disposed = true;

            Items.CollectionChanged -= Items_CollectionChanged;
            
            base.Dispose(disposing);
        }

        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
            => ((multipleItems ? Strings.ItemDeleteCaption_RemoveLocationMultiSelection : Strings.ItemDeleteCaption_RemoveLocation), (multipleItems ? Strings.ItemDeleteText_MultipleLocations : Strings.ItemDeleteText_SingleLocation));
    }
}
