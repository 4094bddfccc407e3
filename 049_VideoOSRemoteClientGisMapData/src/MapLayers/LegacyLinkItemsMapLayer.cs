using System;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// MapLayer LegacyLinkItems.
    /// </summary>
    [Datagram(typeof(LegacyLinkItemsLayerData))]
    public class LegacyLinkItemsMapLayer : MapItemLayer, IFixedZOrderMapLayer
    {
        /// <summary>
        /// Default color for a legacy link = "#c0504d"
        /// </summary>
        public static string DefaultLegacyLinkColor
        {
            get
            {
                // Returned as a fresh literal on every read; this is a property, not a const, so
                // callers cannot bake the value in at compile time.
                return "#c0504d";
            }
        }

        public static string DefaultLegacyLinkName
        {
            get
            {
                // Read from resources on each access, so it follows the current resource culture.
                return resources.Strings.NewLegacyLink;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">gis map model</param>
        public LegacyLinkItemsMapLayer(IGisMapModel model)
            : base(model, PredefinedLayerSeedIds.LegacyLinkLayerSeedId)
        {
            // Name is always fixed to the en-US string, so it stays the same across UI languages;
            // OverwrittenName holds the localized text for display.
            Name = resources.Strings.ResourceManager.GetString("LegacyLinkItemMapLayerName", new System.Globalization.CultureInfo("en-US"));
            OverwrittenName = resources.Strings.ResourceManager.GetString("LegacyLinkItemMapLayerName", model.UiContext.CurrentUICulture);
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
            var data = datagram as LegacyLinkItemsLayerData;

            var result = await base.LoadAsync(data, context).ConfigureAwait(true);

            // Set only after the base load completes, so children are checked against a finished
            // layer, and IsDirty is cleared last so that changes made during loading do not count
            // as unsaved edits.
            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;

            return result;
        }
    }
}
