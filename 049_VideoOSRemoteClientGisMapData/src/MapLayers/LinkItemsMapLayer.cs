using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.resources;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// MapLayer displaying MapLinkItems.
    /// </summary>
    [Datagram(typeof(LinkItemsLayerData))]
    public class LinkItemsMapLayer : MapItemLayer
    {
        /// <summary>
        /// Default color for a LinkItemsLayerData link = "#363636"
        /// </summary>
        public static string DefaultLinkColor
        {
            // Returned as a fresh literal on every read; this is a property, not a const, so
            // callers cannot bake the value in at compile time.
            get
            {
                return "#363636";
            }
        }

        public static string DefaultLinkName
        {
            get
            {
                return Strings.NewLink;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">gis map model</param>
        public LinkItemsMapLayer(IGisMapModel model)
            : base(model, PredefinedLayerSeedIds.LinkLayerSeedId)
        {
            // Name is always the en-US string, so it stays identical whatever the UI language;
            // OverwrittenName carries the localized display text.
            Name = Strings.ResourceManager.GetString("LinkItemsMapLayerName", new System.Globalization.CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("LinkItemsMapLayerName", model.UiContext.CurrentUICulture);
            // Override RepositoryLoadState. Link item does not get loaded from the siteController.
            RepositoryLoadState = LoadStates.DataReady;
        }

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
            var data = datagram as LinkItemsLayerData;

            var result = await base.LoadAsync(data, context).ConfigureAwait(true);

            // Marked ready and clean only after the base load, so items added while loading are
            // not counted as unsaved changes.
            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;
            return result;
        }
    }
}
