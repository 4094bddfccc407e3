/*
 * Lets the Delete key remove the active building from a map user control after a yes/no
 * confirmation. The key handler reads the control's data context as a GisMapViewModel to reach the
 * map model and its controller. Delete does nothing outside setup mode. In setup mode the key is
 * always marked handled, but a building is removed only when no map items are selected. The
 * behavior detaches itself when the control unloads, which runs OnDetaching and removes both
 * subscriptions.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Xaml.Behaviors;

using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Plugin.GisMap.View
{
    internal sealed class GisMapViewBehavior : Behavior<UserControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.KeyDown += OnKeyDown;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.KeyDown -= OnKeyDown;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            var control = (UserControl)sender;
            // The cast throws if the DataContext is not a GisMapViewModel, so the behavior must
            // only be attached to controls bound to one.
            var gisMapModel = ((GisMapViewModel)control.DataContext).GisMapModel;
            var mapModelController = gisMapModel.ModelController;

            switch (e.Key)
            {
                case Key.Delete:
                    if (!mapModelController.IsApplicationInSetupMode)
                        return;

                    // With any item selected nothing is deleted, yet the key is still marked
                    // handled below.
                    if (!mapModelController.SelectedItems.Any())
                        DeleteActiveBuilding(gisMapModel);

                    e.Handled = true;
                    break;
            }
        }

        private void DeleteActiveBuilding(IGisMapModel gisMapModel)
        {
            if (!gisMapModel.BuildingsController.HasActiveBuilding)
                return;

            // The building's name is inserted into the localized prompt using the current culture.
            var message = string.Format(CultureInfo.CurrentCulture, Strings.BuildingDeleteText, gisMapModel.BuildingsController.ActiveBuilding.Name);
            var result = WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, message, Strings.BuildingDeleteCaption, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
            if (result == WpfMessageBoxResult.Yes)
            {
                // The returned task is not awaited, so this method returns before the deletion
                // completes.
                gisMapModel.BuildingsController.DeleteBuildingAsync(gisMapModel.BuildingsController.ActiveBuilding);
            }
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            Detach();
        }
    }
}
