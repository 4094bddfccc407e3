/*
 * Builds context-menu entries for the repositionable map layers under a right-clicked map point,
 * and only does so while the application is in setup mode. Update clears the menu, then hit-tests
 * the model's visible layers first by extent and then by transformed polygon. It keeps either
 * global layers or layers on one building's levels, depending on the constructor used, and adds a
 * header and three commands for each match. The commands close the popup, then request
 * repositioning or confirm and delete the layer. The properties item is created but kept
 * collapsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.ContextMenu
{
    using Application = System.Windows.Application;
    /// <summary>
    /// Context menu generator for map layers.
    /// </summary>
    internal sealed partial class LayersContextMenuGenerator : ContextMenuGeneratorBase
    {
        /// <summary>
        /// True only for the global-layers constructor; the building-filter constructor sets it to
        /// false and supplies a building instead.
        /// </summary>
        private readonly bool _includeGlobalLayers;
        private readonly IMapBuilding _includeLayersBoundToBuilding;
        /// <summary>
        /// Left indent shared by all items of this menu: 0 for global menus and 28 for building
        /// menus.
        /// </summary>
        private readonly int _menuItemsMarginLeft;
        /// <summary>
        /// The negative left padding shifts the content of command items 12 units to the left.
        /// </summary>
        private static readonly Thickness _backPadding = new Thickness(-12, 5, 0, 5);

        #region .ctors

        /// <summary>
        /// Context menu generator for map layers placed gloablly, not within any particular building
        /// </summary>
        public LayersContextMenuGenerator([NotNull] IGisMapViewModel parentViewModel,
            WeakReference<Popup> hostMenuControl)
            : this(parentViewModel, hostMenuControl, true, null, 0)
        {
        }

        /// <summary>
        /// Context menu generator for map layers placed withing particular building
        /// </summary>
        public LayersContextMenuGenerator([NotNull] IGisMapViewModel parentViewModel,
            WeakReference<Popup> hostMenuControl, IMapBuilding buildingFilter)
            : this(parentViewModel, hostMenuControl, false, buildingFilter, 1)
        {
        }

        private LayersContextMenuGenerator([NotNull] IGisMapViewModel parentViewModel,
            WeakReference<Popup> hostMenuControl, bool includeGlobalLevels,
            IMapBuilding includeLayersBoundToBuilding, int offset)
            : base(parentViewModel, hostMenuControl)
        {
            parentViewModel.NullCheck(nameof(parentViewModel));

            _includeGlobalLayers = includeGlobalLevels;
            _includeLayersBoundToBuilding = includeLayersBoundToBuilding;
            // Example: offset 1 gives 1 × 28 = 28. Header items use this margin, and command items
            // add another 28, giving 56.
            _menuItemsMarginLeft = offset * _menuItemStaticMarginLeft;

            // Each command receives the layer through CommandParameter and casts it; a parameter
            // that is not a MapLayer arrives as null and fails the null check.
            EditPropertiesCommand = new DelegateCommand(layer => StartEditProperties(layer as MapLayer));
            EditPositionCommand = new DelegateCommand(layer => StartEditPosition(layer as MapLayer));
            DeleteLayerCommand = new DelegateCommand(layer => DeleteLayer(layer as MapLayer));
        }

        #endregion

        [NotNull]
        public DelegateCommand EditPropertiesCommand { get; private set; }

        [NotNull]
        public DelegateCommand EditPositionCommand { get; private set; }

        /// <summary>
        /// A layer's properties have no editor of their own in this version (the menu item stays collapsed): the menu
        /// closes.
        /// </summary>
        public void StartEditProperties([NotNull] MapLayer mapLayer)
        {
            mapLayer.NullCheck(nameof(mapLayer));
            ClosePopup();
        }

        public void StartEditPosition([NotNull] MapLayer mapLayer)
        {
            mapLayer.NullCheck(nameof(mapLayer));
            ClosePopup();
            // The popup closes before the transform is requested. The cast needs the layer to
            // implement IRepositionableMapLayer, which is true for every layer this generator
            // lists.
            ParentViewModel.RequestLayerTransform((IRepositionableMapLayer)mapLayer);
        }

        [NotNull]
        public DelegateCommand DeleteLayerCommand { get; private set; }

        public async void DeleteLayer([NotNull] MapLayer mapLayer)
        {
            mapLayer.NullCheck(nameof(mapLayer));
            // The menu closes before the modal confirmation is shown.
            ClosePopup();

            string deleteConf = string.Format(CultureInfo.CurrentCulture, Strings.BuildingDeleteLayerText,
                mapLayer.Name);

            WpfMessageBoxResult deleteConfResult =
                WpfMessageBox.Show(Application.Current.MainWindow, deleteConf, Strings.BuildingDeleteCaption,
                    WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);

            if (deleteConfResult == WpfMessageBoxResult.Yes)
            {
                // Deletion runs only after Yes and is done by the layer's own model, using a load
                // token made from a null argument.
                await mapLayer.Model.DeleteLayerAsync(new[] {mapLayer},
                    mapLayer.Model.LoadTokenFactory(null));
            }
        }

        private void AddMenuItemsForLayer(MapLayer layer)
        {
            // Each layer adds four items in a fixed order: a non-clickable header, then
            // properties, position and delete.
            MenuItem headerLayer = CreateHeaderMenuItem(layer);
            MenuItem editProperties = CreateMenuItem(layer, Strings.MapContextMenuEditProperties, EditPropertiesCommand);
            editProperties.Visibility = Visibility.Collapsed;
            MenuItem editPosition = CreateMenuItem(layer, Strings.MapContextMenuEditPosition, EditPositionCommand);
            MenuItem deleteLayer = CreateMenuItem(layer, Strings.MapContextMenuDeleteOverlay, DeleteLayerCommand);

            MenuItems.Add(headerLayer);
            MenuItems.Add(editProperties);
            MenuItems.Add(editPosition);
            MenuItems.Add(deleteLayer);
        }

        private MenuItem CreateMenuItem(MapLayer layer, string header, ICommand command)
        {
            // Each item carries the layer id in Tag and the layer itself as the command parameter,
            // indented one static step past the header.
            MenuItem menuItem = new MenuItem
            {
                Header = header,
                Tag = layer.Id,
                Command = command,
                CommandParameter = layer,
                Padding = _backPadding,
                Margin = new Thickness(_menuItemsMarginLeft + _menuItemStaticMarginLeft, 0, 0, 0)
            };

            return menuItem;
        }

        private MenuItem CreateHeaderMenuItem(MapLayer layer)
        {
            MenuItem menuItem = new MenuItem
            {
                Header = string.Format(CultureInfo.CurrentCulture, Strings.MapContextMenuLayerHeader, layer.Name),
                Tag = layer.Id,
                IsHitTestVisible = false,
                Margin = new Thickness(_menuItemsMarginLeft, 0, 0, 0)
            };
            // The icon is set as a resource reference, so it is resolved by key from the element's
            // resources at runtime.
            menuItem.SetResourceReference(MenuItem.IconProperty, "ImgGisMapLayerIcon");

            return menuItem;
        }

        public override void Update(ContextMenuRequestEventArgs e)
        {
            MenuItems.Clear();

            // Outside setup mode the menu is left empty.
            if (!ParentViewModel.IsApplicationInSetupMode)
            {
                return;
            }

            List<MapLayer> repoMapLayersUnderCursor = GetRepositionableMapLayersHitTestResult(e.MapPoint);
            // The hit list is reversed before items are added, so layers later in the model's
            // collection appear first in the menu.
            repoMapLayersUnderCursor.Reverse();
            repoMapLayersUnderCursor.ForEach(AddMenuItemsForLayer);
        }

        private List<MapLayer> GetRepositionableMapLayersHitTestResult(MapPoint pointOfInterest)
        {
            // The map point is converted to Bing projection coordinates for the polygon test; the
            // extent test uses the original point.
            Point point = pointOfInterest.FromLatLongToBing().ToPoint();
            // Search main canvas layer using Bing projection coordinates

            List<MapLayer> foundLayer = new List<MapLayer>();

            // A quick extent check against the original point narrows the candidates before the
            // more expensive transformed-polygon test.
            foreach (IRepositionableMapLayer mapLayer in
                ParentViewModel.GisMapModel.Layers
                               .Where(layer => layer.IsVisible && layer.Extent.ContainsPoint(pointOfInterest))
                               .OfType<IRepositionableMapLayer>())
            {
                // Use WPF projection to find if layer is visible
                if (IsContainingPoint(mapLayer, point))
                {
                    // Include only global layers (not bound to any building),
                    // or if requested, layers bound to the building which filter was specified
                    if (_includeGlobalLayers && IsGlobalLayer(mapLayer) ||
                        _includeLayersBoundToBuilding != null && IsBuildingLayer(mapLayer))
                    {
                        foundLayer.Add(mapLayer as MapLayer);
                    }
                }
            }

            return foundLayer;
        }

        private bool IsBuildingLayer(IRepositionableMapLayer mapLayer)
        {
            // Guards the filter; GetRepositionableMapLayersHitTestResult only calls this when a
            // building is set.
            if (_includeLayersBoundToBuilding == null)
            {
                throw new InvalidOperationException("_includeLayersBoundToBuilding must point to filtering building.");
            }

            ILevelBoundMapEntity levelMapEntity = mapLayer as ILevelBoundMapEntity;
            // A layer that is not level-bound, or has no level, never matches a building.
            return levelMapEntity?.Level?.Building == _includeLayersBoundToBuilding;
        }

        private bool IsGlobalLayer(IRepositionableMapLayer mapLayer)
        {
            ILevelBoundMapEntity levelMapEntity = mapLayer as ILevelBoundMapEntity;
            // A layer counts as global when it is not level-bound or its level is null.
            return levelMapEntity?.Level == null;
        }

        /// <summary>
        /// A layer that has never been transformed counts as containing every point. Otherwise its
        /// transformed outline in metres is tested against the projected point.
        /// </summary>
        private static bool IsContainingPoint(IRepositionableMapLayer repositionableMapLayer, Point pointToCheck)
        {
            // 2. position specified - we have to recalculate boundary conditions in metric coordinates and check if it contains point
            return repositionableMapLayer.TransformInfo == GisTransformInfo.NotTransformed ||
                   repositionableMapLayer.TransformInfo
                                         .ToPolygon_Meters()
                                         .ContainsPoint(pointToCheck);
        }

        /// <summary>
        /// Indent step used both per nesting level and between header and command items.
        /// </summary>
        private static int _menuItemStaticMarginLeft = 28;
    }
}
