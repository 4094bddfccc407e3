/*
 * Defines the map layer that holds link items, with construction, loading and delete-prompt text.
 * The context menu half is in the matching partial file. The constructor names the layer, marks
 * repository data ready and prepares the context menu. LoadAsync delegates to the base layer
 * before marking itself ready and unchanged. The layer works like the legacy link layer but has
 * its own seed id, datagram type, default color and default name.
 */
namespace VideoOS.RemoteClient.GisMapData.MapLayers.Links
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;

    using VideoOS.RemoteClient.Data.Common;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.GisMapData.MapItems;
    using VideoOS.RemoteClient.GisMapData.resources;
    using VideoOS.UI.Common.WPF.Controls;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    using VideoOS.UI.Common.WPF.Utils.Threading;
    using VideoOS.GisMapSharedData.Constants;
    using VideoOS.GisMapSharedData.DataContracts.Attributes;
    using VideoOS.GisMapSharedData.DataContracts.Layer;
    using VideoOS.Utilities.Validation;

    [Datagram(typeof(LinkItemsLayerData))]
    public partial class LinkItemsMapLayer : MapItemLayer, IContextMenuAwareMapLayer
    {
        /// <summary>
        /// Fixed id passed along with the client message posted when a link's target location is
        /// not among the model's locations.
        /// </summary>
        public static readonly Guid InvalidDestinationMessageId = new Guid("D394A4E6-7A61-469D-8E9B-7838E28C4A33");

        public LinkItemsMapLayer(IGisMapModel model) : base(model, PredefinedLayerSeedIds.LinkLayerSeedId)
        {
            // Name always comes from the en-US resources; OverwrittenName is the text for the
            // current UI culture.
            Name = Strings.ResourceManager.GetString("LinkItemsMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("LinkItemsMapLayerName", model.UiContext.CurrentUICulture);
            RepositoryLoadState = LoadStates.DataReady;
            PrepareContextMenu();
        }

        public static string DefaultLinkColor { get { return "#363636"; } }

        public static string DefaultLinkName { get { return Strings.NewLink; } }

        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            datagram.NullCheck();

            var layerData = datagram as LinkItemsLayerData;

            // The ready, child-state and clean flags are set only after the base load finishes,
            // whatever its result.
            var result = await base.LoadAsync(layerData, context);

            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;

            return result;
        }

        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
            => ((multipleItems ? Strings.ItemDeleteCaption_RemoveLinkMultiSelection : Strings.ItemDeleteCaption_RemoveLink), (multipleItems ? Strings.ItemDeleteText_MultipleLinks : Strings.ItemDeleteText_SingleLink));
    }
}
