/*
 * Defines the map layer that holds legacy link items, as the partial half with construction,
 * loading and delete-prompt text. Its context menu is in the other partial half. The constructor
 * sets both names, marks the repository data ready and then builds the context menu, so the layer
 * is usable before any datagram arrives. LoadAsync hands the datagram to the base layer and
 * afterwards marks the layer ready and unchanged.
 */
namespace VideoOS.RemoteClient.GisMapData.MapLayers.LegacyLinks
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading.Tasks;

    using VideoOS.RemoteClient.Data.Common;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.GisMapData.MapItems;
    using VideoOS.RemoteClient.GisMapData.resources;
    using VideoOS.RemoteClient.UI.Common.WPF.Controls.NotificationBar;
    using VideoOS.RemoteClient.UI.Common.WPF.Core;
    using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
    using VideoOS.RemoteClient.UI.Common.WPF.Utils.ContextMenu;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    using VideoOS.UI.Common.WPF.Utils.Threading;
    using VideoOS.RemoteClient.UI.Common.WPF.Windows.Map.MapLayers.LegacyLinks;
    using VideoOS.Platform;
    using VideoOS.Platform.Messaging;
    using VideoOS.GisMapSharedData.Constants;
    using VideoOS.GisMapSharedData.DataContracts.Attributes;
    using VideoOS.GisMapSharedData.DataContracts.Layer;
    using VideoOS.Utilities.Validation;

    [Datagram(typeof(LegacyLinkItemsLayerData))]
    public partial class LegacyLinkItemsMapLayer : MapItemLayer, IContextMenuAwareMapLayer
    {
        public LegacyLinkItemsMapLayer(IGisMapModel model) : base(model, PredefinedLayerSeedIds.LegacyLinkLayerSeedId)
        {
            // Name is always read from the en-US resources so it is the same in every culture,
            // while OverwrittenName holds the text for the user's current UI culture.
            Name = Strings.ResourceManager.GetString("LegacyLinkItemMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("LegacyLinkItemMapLayerName", model.UiContext.CurrentUICulture);
            RepositoryLoadState = LoadStates.DataReady;
            PrepareContextMenu();
        }

        /// <summary>
        /// Hex color string and localized name given to new legacy link items; both properties are
        /// read-only.
        /// </summary>
        public static string DefaultLegacyLinkColor { get { return "#c0504d"; } }

        public static string DefaultLegacyLinkName { get { return Strings.NewLegacyLink; } }

        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            datagram.NullCheck();

            var layerData = datagram as LegacyLinkItemsLayerData;

            // State is updated only after the base load completes: CheckChildrenState runs before
            // IsDirty is cleared, and the layer ends up ready and unchanged whatever result the
            // base returned.
            var result = await base.LoadAsync(layerData, context);

            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;

            return result;
        }

        /// <summary>
        /// Picks the plural or singular caption and text for the delete confirmation; these are the
        /// same link strings the link layer uses.
        /// </summary>
        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
            => ((multipleItems ? Strings.ItemDeleteCaption_RemoveLinkMultiSelection : Strings.ItemDeleteCaption_RemoveLink), (multipleItems ? Strings.ItemDeleteText_MultipleLinks : Strings.ItemDeleteText_SingleLink));
    }
}
