/*
 * Popup for selecting devices, placed by the sticky-popup base and bound to its view model. The
 * view model's close event closes the window, and OnClosed removes that subscription. If the base
 * Show throws because this instance was already closed, Show has the view model raise its close
 * notification and then rethrows.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using VideoOS.UI.Common.WPF.Annotations;

using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.Bases;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.DeviceSelectors;

/// <summary>
/// Interaction logic for DeviceSelectorWindow.xaml
/// </summary>
internal partial class DeviceSelectorWindow
    : StickyPopupWindow
{
    [NotNull] internal IDeviceSelectorWindowViewModel ViewModel { get; }

    internal DeviceSelectorWindow(
        [NotNull] IDeviceSelectorWindowViewModel viewModel,
        [NotNull] Lazy<IEnumerable<IWindowDecorator>> decorators,
        [NotNull] Window ownerWindow,
        Point initialOffset)
        : base(ownerWindow, decorators, initialOffset)
    {
        viewModel.NullCheck();
        decorators.NullCheck();

        ViewModel = viewModel;
        ViewModel.OnCloseDeviceSelectorWindowRaised += OnCloseHandler;

        InitializeComponent();
        DataContext = ViewModel;
    }

    /// <summary>
    /// Adds the point as an extra offset on top of the owner origin and the initial offset.
    /// </summary>
    public new void UpdateLocation(Point newLocation)
    {
        UpdateStickyPopupLocation(newLocation);
    }

    private void OnCloseHandler(object sender, EventArgs args)
    {
        Close();
    }

    public new void Show()
    {
        try
        {
            base.Show();
        }
        catch (InvalidOperationException ex)
        {
            // Window was previously closed, we are unsubscribing from control and exit to Overlay.
            ViewModel.RaiseDeviceSelectorWindowClose(this, EventArgs.Empty);
            // Re-throw the original error so that it isn't masked.
            throw;
        }
    }

    protected override void OnClosed(EventArgs e)
    {
        // Removing the handler stops the view model from keeping a reference to this closed window
        // or closing it again.
        ViewModel.OnCloseDeviceSelectorWindowRaised -= OnCloseHandler;

        base.OnClosed(e);
    }
}
