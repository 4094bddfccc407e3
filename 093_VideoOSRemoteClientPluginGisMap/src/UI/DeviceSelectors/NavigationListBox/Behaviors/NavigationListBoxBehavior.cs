using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.UI.Controls.NavigationListBoxes.Behaviors;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.DataObjects;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI.DeviceSelectors.NavigationListBox.Behaviors
{
    /// <summary>
    /// Interaction logic for <see cref="NavigationListBoxBehavior"/> that passes the selected component of the navigation list box on to the device selector window view model.
    /// </summary>
    internal sealed class NavigationListBoxBehavior : NavigationListBoxBehaviorBase<IDeviceSelectorWindowViewModel>
    {
        /// <inheritdoc />
        protected override void OnSelectionChanging([NotNull] IDeviceSelectorWindowViewModel viewModel, Guid selectedComponentId)
        {
            // The Guid passed here is the Id of the chosen component, and the view model decides
            // which component that Id matches.
            viewModel.SetSelectedComponent(selectedComponentId);
        }
    }
}
