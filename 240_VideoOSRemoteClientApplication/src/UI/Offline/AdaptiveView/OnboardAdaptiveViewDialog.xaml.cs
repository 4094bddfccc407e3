/*
 * A modal dialog that offers to switch to an adaptive view. The constructor puts the product name
 * into the title and loads the onboarding picture. The Try button selects the view given by GUID
 * through SelectViewAction, Cancel just closes, and both record that a button was pressed.
 * OnClosing records try or dismiss telemetry. The caller reads ShouldNotShowThisAgain after the
 * dialog closes, and it reports the opt-out only when one of the buttons closed the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Offline.Resources;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.UI.Offline.AdaptiveView;

/// <summary>
/// OnboardAdaptiveViewDialog.xaml.cs
/// </summary>
public partial class OnboardAdaptiveViewDialog
{
    [NotNull]
    private readonly IControllerManager _controllerManager;
    [NotNull]
    private readonly string _viewGuid;

    /// <summary>
    /// Only the two buttons set this. Closing the window any other way leaves it false, so the
    /// checkbox by itself does not suppress later dialogs.
    /// </summary>
    private bool _anyButtonWasClicked;

    /// <summary>
    /// Initializes a new instance of the <see cref="OnboardAdaptiveViewDialog"/> class.
    /// </summary>
    public OnboardAdaptiveViewDialog([NotNull] IControllerManager controller, [NotNull] string viewGuid)
    {
        InitializeComponent();
        _controllerManager = controller ?? throw new ArgumentNullException(nameof(controller));
        _viewGuid = viewGuid ?? throw new ArgumentNullException(nameof(viewGuid));

        TryAdaptiveViewTitle.Text = string.Format(CultureInfo.CurrentCulture, Strings.OnboardTryAdaptiveViewTitle, OemResourceController.Instance.ProductNameOfflineString);

        Instantiate();
    }

    private void Instantiate()
    {
        Icon = OemResourceController.Instance.ApplicationIcon;

        // OEM builds hide the picture and size the window to the height of the remaining content.
        if (OemResourceController.Instance.IsOem)
        {
            SizeToContent = SizeToContent.Height;
            Image.Visibility = Visibility.Collapsed;
        }

        var adaptiveViewOnboardingImage = VideoOS.RemoteClient.Application.resources.Strings.AdaptiveViewOnboardingImage;
        using var stream = new MemoryStream();
        // Re-encodes the resource image as PNG in memory, because BitmapImage is loaded here from
        // a stream.
        adaptiveViewOnboardingImage.Save(stream, ImageFormat.Png);
        var bitmapImage = new BitmapImage();
        bitmapImage.BeginInit();
        // OnLoad decodes all the data during EndInit, so the stream can be disposed when the using
        // declaration ends this method.
        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
        bitmapImage.StreamSource = stream;
        bitmapImage.EndInit();
        Image.Source = bitmapImage;
    }

    public bool ShouldNotShowThisAgain()
    {
        // An indeterminate (null) checkbox counts as unchecked.
        bool checkBoxState = CheckBoxSmall.IsChecked ?? false;
        return _anyButtonWasClicked && checkBoxState;    
    }

    /// <summary>
    /// This command handler and the Help button both open the same help topic and track the same
    /// telemetry event.
    /// </summary>
    private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        ShowHelp();
    }

    private void ShowHelp()
    {
        Controllers.ApplicationController.ApplicationController.ShowHelp(Managers.FileManagers.HelpManager.OFFLINE_ADAPTIVE_VIEW);
        _controllerManager.ApplicationController.TelemetryManager.TrackEvent("AdaptiveView: OnboardHelp");
    }

    /// <summary>
    /// Shows the help on click.
    /// </summary>
    private void Help_OnClick(object sender, EventArgs e)
    {
        ShowHelp();
    }

    /// <summary>
    /// Tries the adaptive view on click.
    /// </summary>
    private void VideoOSDialogActionButtonBase_OnClick(object sender, EventArgs e)
    {
        _anyButtonWasClicked = true;
        // Set before closing, so OnClosing reports a try event.
        DialogResult = true;

        // The view to select is passed as the GUID string given to the constructor.
        Actions.ActionsManager.Invoke(typeof(Actions.SelectViewAction), new object[] {_viewGuid});
        
        Close();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // DialogResult is null when the window is closed without a button. GetValueOrDefault
        // treats that as false, so it counts as a dismiss.
        var telemetryEventName = DialogResult.GetValueOrDefault()
            ? "AdaptiveView: OnboardTry"
            : "AdaptiveView: OnboardDismiss";

        // IsChecked.ToString() gives True, False, or an empty string when the value is null.
        _controllerManager.ApplicationController.TelemetryManager.TrackEvent(telemetryEventName, new Dictionary<string, string>
        {
            { "Do not show again", CheckBoxSmall.IsChecked.ToString() }
        });

        base.OnClosing(e);
    }

    /// <summary>
    /// Dismiss button event handler.
    /// </summary>
    private void VideoOSDialogActionCancelButton_OnClick(object sender, EventArgs e)
    {
        _anyButtonWasClicked = true;
        // False makes OnClosing record this as a dismiss.
        DialogResult = false;
        Close();
    }
}
