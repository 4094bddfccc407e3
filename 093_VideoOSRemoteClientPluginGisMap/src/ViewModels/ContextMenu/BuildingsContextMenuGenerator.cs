/*
 * Builds the setup-mode context menu entries for buildings under the cursor, plus the active
 * building when it is not among them. Update clears the list and stops at once outside setup mode;
 * otherwise, for each building, it runs a LayersContextMenuGenerator scoped to that building and,
 * when the group qualifies, adds an unselectable header, that generator's items and a delete item.
 * The delete item carries the building as its command parameter. DeleteBuildingCommand passes it
 * to DeleteBuilding, which asks for Yes/No confirmation before asking the buildings controller to
 * delete.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.Messages.Style;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.ContextMenu
{
    using Application = System.Windows.Application;
    /// <summary>
    /// Fills the inherited MenuItems list; one instance is built per menu request by
    /// ContextMenuViewModel.
    /// </summary>
    internal sealed class BuildingsContextMenuGenerator : ContextMenuGeneratorBase
    {
        [NotNull]
        public DelegateCommand DeleteBuildingCommand { get; }

        public BuildingsContextMenuGenerator([NotNull] IGisMapViewModel viewModel, [NotNull] WeakReference<Popup> hostMenuControl)
            : base(viewModel, hostMenuControl)
        {
            // The parameter arrives as object; anything that is not an IMapBuilding becomes null
            // and makes DeleteBuilding throw ArgumentNullException.
            DeleteBuildingCommand = new DelegateCommand(
                building =>
                {
                    DeleteBuilding(building as IMapBuilding);
                });
        }

        public override void Update(ContextMenuRequestEventArgs e)
        {
            // Clearing first keeps a repeated Update from duplicating entries, and leaves the list
            // empty when the early return below is taken.
            MenuItems.Clear();

            if (!ParentViewModel.IsApplicationInSetupMode)
            {
                return;
            }

            var activeBuilding = ParentViewModel.GisMapModel.BuildingsController.ActiveBuilding;
            foreach (var b in GetHitTestBuildings(e.Buildings))
            {
                // A building-scoped layers generator supplies the items listed under this
                // building's header.
                var loc = new LayersContextMenuGenerator(ParentViewModel, HostMenuControl, b);
                loc.Update(e);

                // A group is skipped only when b is the active building, it was not hit, and it
                // has no layer items. Example: active A not under the cursor, hit list {B}: A is
                // visited first and shown only if its layers generator found items; B is always
                // shown.
                if (loc.MenuItems.Any() || activeBuilding != b || e.Buildings.Contains(activeBuilding))
                {
                    // The header shows the building name, plus the selected level when there is
                    // one.
                    var buildingNameItem = CreateUnselectableMenuItem("ImgGisMapBuildingIcon", MakeMenuHeaderFor(b));
                    buildingNameItem.Margin = GetHeaderItemPadding();
                    MenuItems.Add(buildingNameItem);

                    foreach (var mi in loc.MenuItems)
                    {
                        MenuItems.Add(mi);
                    }

                    // The delete item sits under the header with a wider left margin than the
                    // header's 5, so it reads as a child of that building.
                    var deleteMenuItem = new MenuItem()
                    {
                        Header = resources.Strings.MapContextMenuDeleteBuilding,
                        Command = DeleteBuildingCommand,
                        CommandParameter = b,
                        Margin = new Thickness(left: 28, top: 0, right: 0, bottom: 0) // 28 = 2 * 14, padding for items
                    };
                    // SetResourceReference resolves the icon from resources at runtime rather than
                    // taking a fixed image.
                    deleteMenuItem.SetResourceReference(MenuItem.IconProperty, "ImgGisMapDeleteRedIcon");

                    MenuItems.Add(deleteMenuItem);
                }
            }
        }

        /// <summary>
        /// Makes a header row that shows text but cannot be chosen; long names are cut with an
        /// ellipsis instead of widening the menu.
        /// </summary>
        private static MenuItem CreateUnselectableMenuItem(string iconResource, string text)
        {
            var valueText = new TextBlock()
            {
                Text = text,
                TextTrimming = TextTrimming.CharacterEllipsis
            };

            var toolTipValue = new ToolTipDecorator()
            {
                Child = valueText
            };

            // impose a max allowed width so it doesn't break the whole menu when the name is too long
            toolTipValue.MaxWidth = 400.0;
            // The negative right margin lets the text block reach 20 units past its slot.
            toolTipValue.Margin = new Thickness(left: 5, top: 0, right: -20, bottom: 0);

            return new UnselectableMenuItem
            {
                IconResource = iconResource,
                Content = toolTipValue,
                IconMargin = new Thickness(-1, 0, 7.5, 0) // this resource has no right margin, so we have to add one in order to keep the intended margin between the icon and the text
            };
        }

        /// <summary>
        /// Yields the active building first, but only when it is non-null and absent from the hit
        /// list, then each hit building in order. The active building therefore appears once at
        /// most.
        /// </summary>
        [NotNull]
        private IEnumerable<IMapBuilding> GetHitTestBuildings([NotNull] ICollection<IMapBuilding> hitTestBuildings)
        {
            var activeBuilding = ParentViewModel.GisMapModel.BuildingsController.ActiveBuilding;
            if (activeBuilding != null && !hitTestBuildings.Contains(activeBuilding))
            {
                yield return activeBuilding;
            }

            foreach (var b in hitTestBuildings)
            {
                yield return b;
            }
        }

        /// <summary>
        /// Two resource formats are used. With a selected level the arguments are the building name
        /// and the level name; otherwise only the name is passed to the short format.
        /// </summary>
        [NotNull]
        private static string MakeMenuHeaderFor([NotNull] IMapBuilding building)
        {
            var text = "";

            if (building.SelectedLevel != null)
            {
                text = string.Format(CultureInfo.CurrentCulture, resources.Strings.MapContextMenuBuildingHeader, building.Name, building.SelectedLevel.Name);
            }
            else
            {
                text = string.Format(CultureInfo.CurrentCulture, resources.Strings.MapContextMenuBuildingHeaderShort, building.Name);
            }

            return text;
        }

        /// <summary>
        /// A null building throws before any dialog opens.
        /// </summary>
        private void DeleteBuilding([NotNull] IMapBuilding building)
        {
            if (building is null)
            {
                throw new ArgumentNullException(nameof(building));
            }

            string text = string.Format(CultureInfo.CurrentCulture, resources.Strings.BuildingDeleteText, building.Name);

            // The dialog is owned by the application's main window, and the message text embeds
            // the building name.
            var messageBoxResult = WpfMessageBox.Show(Application.Current.MainWindow,
                text,
                resources.Strings.BuildingDeleteCaption,
                WpfMessageBoxButton.YesNo,
                WpfMessageBoxImage.Question);

            // Only Yes requests deletion; No or closing the dialog leaves the building untouched.
            if (messageBoxResult == WpfMessageBoxResult.Yes)
            {
                ParentViewModel.GisMapModel.BuildingsController.DeleteBuildingAsync(building);
            }
        }
    }
}
