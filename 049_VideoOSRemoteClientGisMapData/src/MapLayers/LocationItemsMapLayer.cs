using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// MapLayer displaying LocationItems.
    /// </summary>
    [Datagram(typeof(LocationItemsLayerData))]
    public class LocationItemsMapLayer : MapItemLayer
    {
        #region DefaultLocationColor
        /// <summary>
        /// Default color for a LocationItemsLayerData location = "#FFFF5611"
        /// </summary>
        public const string DefaultLocationColor = "#FFFF5611";
        #endregion DefaultLocationColor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">gis map model</param>
        public LocationItemsMapLayer(IGisMapModel model)
            : base(model, PredefinedLayerSeedIds.LocationLayerSeedId)
        {
            // Name is always the en-US string, so it stays identical whatever the UI language;
            // OverwrittenName carries the localized display text.
            Name = resources.Strings.ResourceManager.GetString("LocationItemsMapLayerName", new System.Globalization.CultureInfo("en-US"));
            OverwrittenName = resources.Strings.ResourceManager.GetString("LocationItemsMapLayerName", model.UiContext.CurrentUICulture);
            // Override RepositoryLoadState. LocationItems does not get loaded from the siteController.
            RepositoryLoadState = LoadStates.DataReady;
            // track Items collection change to notify model's collection
            Items.CollectionChanged += Items_CollectionChanged;
        }

        #region private methods
        /// <summary>
        /// Every change to the items, including each add made during loading, raises a location
        /// notification on the model.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Marshals onto the UI dispatcher because the collection may change off the UI thread,
            // while model notifications are expected on the dispatcher.
            Application.Current.Dispatcher.InvokeOrCall(() =>
            {
                Model.NotifyLocationsChanged();
            });
        }
        #endregion private methods

        #region public methods

        /// <summary>
        /// Load gis map according to the underlying datagram.
        /// </summary>
        /// <param name="datagram">The underlying datagram.</param>
        /// <param name="context">current UI context.</param>
        /// <returns>true if the datagram was loaded successfully</returns>
        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            if (datagram == null)
            {
                throw new ArgumentNullException(nameof(datagram));
            }

            // An 'as' cast: a datagram of the wrong type reaches the base as null instead of
            // throwing here.
            var data = datagram as LocationItemsLayerData;

            var result = await base.LoadAsync(data, context).ConfigureAwait(true);

            // Marked ready and clean only after the base load, so setting items during loading
            // does not leave the layer dirty.
            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;

            return result;
        }

        /// <summary>
        /// Release all resources acquired.
        /// </summary>
        /// <param name="disposing">
        /// Indicate whether to release managed resources or not.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Unsubscribed before base disposal so no location notifications fire while the base
            // clears its items.
            Items.CollectionChanged -= Items_CollectionChanged;

            // Call base class implementation.
            base.Dispose(disposing);
        }
        #endregion public methods
    }
}
