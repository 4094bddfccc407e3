/*
 * Presents a carousel view item's display, live buffering, point-and-click and camera-list
 * settings as bindable properties. On construction and on UpdateCarouselControls(viewItem), it
 * copies the item's stored values in while _suppressSettingsChangedEvent is set, so loading raises
 * no SettingsChangedEvent and shows no buffering warning. After that, each setter that sees a
 * change raises SettingsChangedEvent. MaintainImageAspectRatio is the exception: it writes
 * straight to the view item and calls NotifyModified. The setup command opens a modal dialog and,
 * only if it is accepted, stores the new default time and cameras and raises the event with
 * forceSerialize true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Plugin.Carrousel.ViewModels;
using VideoOS.RemoteClient.Plugin.Carrousel.Views;
using VideoOS.RemoteClient.Plugin.Carrousel.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Carrousel;


public class CarouselPropertiesViewModel : ViewModelBase
{
    /// <summary>
    /// Listeners learn whether the change should force serialization; within this class only
    /// SetupCarousel passes true.
    /// </summary>
    public delegate void SettingsChangedEventHandler(object sender, ForceSerializeEventArgs e);

    public event SettingsChangedEventHandler SettingsChangedEvent;


    private CarrouselViewItem _viewItem;
    private IControllerManager _controllerManager;

    /// <summary>
    /// Shared by every instance. The int tags are matched against the view item's
    /// PointAndClickMode, and index 0 is the fallback selection.
    /// </summary>
    private static List<TaggedItem> _pointAndClickModeOptions = new List<TaggedItem>
    {
        new TaggedItem(Strings.PointAndClickModeUseDefault, 0),
        new TaggedItem(Strings.PointAndClickModeClickToCenter, 1),
        new TaggedItem(Strings.PointAndClickModeVirtualJoystick, 2)
    };

    private TaggedItem _selectedPointAndClickMode;

    private TaggedItem _selectedLiveVideoBufferingPriority;
    private TaggedItem[] _liveVideoBufferingOptions;

    private bool _maintainImageAspectRatio;
    private bool _useDefaultDisplaySettings;
    private bool _showTitleBar;
    private bool _showTitleBarEnabled;
    private bool _useDefaultVideoBuffer;
    private bool _liveVideoBufferingEnabled;
    private Visibility _liveVideoBufferingVisibility;
    private DelegateCommand _carouselSetupCommand;
    /// <summary>
    /// True while stored settings are being copied in. It blocks SettingsChangedEvent and the live
    /// buffering warning dialog, so a reload does not look like a user edit.
    /// </summary>
    private bool _suppressSettingsChangedEvent;

    public CarouselPropertiesViewModel(CarrouselViewItem viewItem, IControllerManager controllerManager)
    {
        _viewItem = viewItem;
        _controllerManager = controllerManager;
        _selectedPointAndClickMode = _pointAndClickModeOptions[0];

        LiveVideoBufferingOptions = VideoQualityManager.LiveVideoBufferingOptions;

        CarouselSetupCommand = new DelegateCommand(_ => SetupCarousel());

        // Same suppression as the reload path, so loading the initial values is not reported as a
        // change.
        _suppressSettingsChangedEvent = true;
        UpdateCarouselControls();
        _suppressSettingsChangedEvent = false;
    }

    public static List<TaggedItem> PointAndClickModeOptions
    {
        get { return _pointAndClickModeOptions; }
    }

    public TaggedItem SelectedPointAndClickMode
    {
        get { return _selectedPointAndClickMode; }
        set
        {
            // Raises SettingsChangedEvent only when SetProperty reports a new value; the other
            // persisted setters follow the same pattern.
            if (SetProperty(ref _selectedPointAndClickMode, value))
                FireSettingsChanged(false);
        }
    }

    public bool MaintainImageAspectRatio
    {
        get { return _maintainImageAspectRatio; }
        set
        {
            // Unlike the other settings, this one is pushed into the view item directly instead of
            // through SettingsChangedEvent.
            if (SetProperty(ref _maintainImageAspectRatio, value))
                MaintainImageAspectRatioChanged();
        }
    }

    public bool UseDefaultDisplaySettings
    {
        get { return _useDefaultDisplaySettings; }
        set
        {
            if (SetProperty(ref _useDefaultDisplaySettings, value))
            {
                FireSettingsChanged(false);
                // The title bar option can be edited only while the default display settings are
                // not in use.
                ShowTitleBarEnabled = !value;
            }
        }
    }
    public bool ShowTitleBar
    {
        get { return _showTitleBar; }
        set
        {
            if (SetProperty(ref _showTitleBar, value))
                FireSettingsChanged(false);
        }
    }

    public bool ShowTitleBarEnabled
    {
        get { return _showTitleBarEnabled; }
        set { SetProperty(ref _showTitleBarEnabled, value); }
    }

    public bool UseDefaultVideoBuffer
    {
        get { return _useDefaultVideoBuffer; }
        set
        {
            if(SetProperty(ref _useDefaultVideoBuffer, value))
                ActivateLiveVideoBuffering();
        }
    }

    public bool LiveVideoBufferingEnabled
    {
        get { return _liveVideoBufferingEnabled; }
        set { SetProperty(ref _liveVideoBufferingEnabled, value); }
    }

    public Visibility LiveVideoBufferingVisibility
    {
        get { return _liveVideoBufferingVisibility; }
        set { SetProperty(ref _liveVideoBufferingVisibility, value); }
    }

    public TaggedItem[] LiveVideoBufferingOptions
    {
        get { return _liveVideoBufferingOptions; }
        set { SetProperty(ref _liveVideoBufferingOptions, value); }
    }

    public TaggedItem SelectedLiveVideoBufferingPriority
    {
        get { return _selectedLiveVideoBufferingPriority; }
        set
        {
            if (SetProperty(ref _selectedLiveVideoBufferingPriority, value))
                FireSettingsChanged(false);
        }
    }

    public DelegateCommand CarouselSetupCommand
    {
        get { return _carouselSetupCommand; }
        set { SetProperty(ref _carouselSetupCommand, value); }
    }

    /// <summary>
    /// Does nothing when there are no subscribers or while stored values are being loaded.
    /// </summary>
    public void FireSettingsChanged(bool forceSerialize)
    {
        if (SettingsChangedEvent != null && !_suppressSettingsChangedEvent) 
            SettingsChangedEvent(this, new ForceSerializeEventArgs(forceSerialize));
    }

    internal void UpdateCarouselControls(CarrouselViewItem viewItem)
    {
        // Later edits and the setup dialog act on this new item.
        _viewItem = viewItem;
        _suppressSettingsChangedEvent = true;
        UpdateCarouselControls();
        _suppressSettingsChangedEvent = false;
    }

    /// <summary>
    /// Copies the view item's stored settings into the bound properties. The public overload does
    /// this with events suppressed, so a reload does not raise SettingsChangedEvent.
    /// </summary>
    private void UpdateCarouselControls()
    {
        MaintainImageAspectRatio = _viewItem.MainTainImageAspectRatio;
        UseDefaultDisplaySettings = _viewItem.UseDefaultDisplaySettings;
        ShowTitleBar = _viewItem.ShowTitlebar;
        // The UseDefaultDisplaySettings setter updates ShowTitleBarEnabled only on a change. For
        // example, on construction an item with UseDefaultDisplaySettings false leaves the field
        // unchanged at false, so without this line the title bar option would stay disabled.
        ShowTitleBarEnabled = !_useDefaultDisplaySettings;
        // The property means "use default", so it is the inverse of the item's own buffering flag.
        UseDefaultVideoBuffer = !VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem);

        // With the default buffer, the shown priority is the application-wide one, looked up by
        // index for the property pane; otherwise it is the item's own stored option.
        if (_useDefaultVideoBuffer)
            SelectedLiveVideoBufferingPriority = VideoQualityManager.LiveVideoBufferingOptions[VideoBufferValues.FindBufferingPriority(FindBufferPriorityUsage.PropertyPane)];
        else
            SelectedLiveVideoBufferingPriority = VideoQualityManager.GetLiveVideoBufferingPriorityOption(_viewItem);

        // Needed for the same reason as ShowTitleBarEnabled: an item with buffering enabled leaves
        // UseDefaultVideoBuffer unchanged at false on construction, so ActivateLiveVideoBuffering
        // never runs.
        LiveVideoBufferingEnabled = !_useDefaultVideoBuffer;
        // The buffering controls are collapsed when live buffering setup is not enabled in
        // VideoQualityManager.
        LiveVideoBufferingVisibility = VideoQualityManager.LiveVideoBufferingSetupEnabled ? Visibility.Visible : Visibility.Collapsed;

        int pointAndClickMode = _viewItem.PointAndClickMode;
        // Falls back to the first option (tag 0) when the stored mode matches no tag. For example,
        // stored 2 selects the third option, while 7 keeps the first.
        TaggedItem item = _pointAndClickModeOptions[0];

        foreach (TaggedItem taggedItem in _pointAndClickModeOptions)
        {
            // Tag is unboxed as int, so every option must carry an int tag.
            if ((int)taggedItem.Tag == pointAndClickMode)
                item = taggedItem;
        }
        SelectedPointAndClickMode = item;
    }

    private void MaintainImageAspectRatioChanged()
    {
        // Skips the write when the item already holds this value, as it does while values are
        // loaded from it, so loading does not mark the item modified.
        if (_viewItem.MainTainImageAspectRatio != _maintainImageAspectRatio)
        {
            _viewItem.MainTainImageAspectRatio = _maintainImageAspectRatio;
            _viewItem.NotifyModified();
        }
    }

    private void ActivateLiveVideoBuffering()
    {
        // The warning appears only when switching away from the default buffer outside a reload.
        if(!_useDefaultVideoBuffer && !_suppressSettingsChangedEvent)
            VideoQualityManager.ShowEnableLiveVideoBufferingWarningDialog();

        FireSettingsChanged(false);
        // The priority selection is editable only when the item uses its own buffer.
        LiveVideoBufferingEnabled = !_useDefaultVideoBuffer;
    }

    private void SetupCarousel()
    {
        // The dialog works on its own view model, seeded with the current default time and camera
        // list, so the view item stays unchanged unless the dialog is accepted.
        var vm = new SetupWindowViewModel(_controllerManager, _viewItem.DefaultTime, _viewItem.Items);

        var view = new SetupWindowView {DataContext = vm};
        view.ShowDialog();

        // Only an explicit true result commits the changes.
        if (view.DialogResult != null && view.DialogResult.Value)
        {
            _viewItem.DefaultTime = vm.DefaultTime;
            // ToList stores a new list rather than the dialog's collection.
            _viewItem.Items = vm.SelectedCameraItems.ToList();
            // Passes forceSerialize true, unlike the property setters.
            FireSettingsChanged(true);
        }
    }
}
