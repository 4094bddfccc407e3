/*
 * Backs the camera navigation content area. It builds the camera preview control with its own view
 * model and holds the hot zone list, title bar and image viewer as bindable properties. Hyperlink
 * clicks in the list, the up, home and back buttons and title bar double-clicks are subscribed in
 * the constructor and raised again as this view model's own events, with a clicked map passed
 * along in MapChangedEvent. Splitter drags store the new panel size and then raise a change event.
 * The interface methods set the title, button states, related maps and info-text mode, and Close,
 * run by the unloaded command, removes the constructor's subscriptions.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.Wpf;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using ViewModelBase = VideoOS.UI.Common.WPF.Utils.MvvmHelpers.ViewModelBase;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using VideoOS.RemoteClient.Application.Annotations;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.UI.Common.WPF.HyperlinkListView;
using VideoOS.UI.Common.WPF.Utils.Threading;
using WpfFrameworkElement = System.Windows.FrameworkElement;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    internal class CameraNavigationContentHolderViewModel : ViewModelBase, ICameraNavigationContentHolder
    {
        /// <summary>
        /// The preview control's DataContext, handed out by GetPreviewControl.
        /// </summary>
        private readonly CameraPreviewControlWpfViewModel _cameraPreviewControlViewModel;

        #region TitlebarDoubleClickedEvent event
        public event EventHandler TitlebarDoubleClickedEvent;
        private void FireTitlebarDoubleClickedEvent()
        {
            // Raised through a null-conditional call, so with no subscribers nothing happens;
            // every Fire method here works the same way.
            TitlebarDoubleClickedEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region ViewItemClickedEvent event
        public event EventHandler ViewItemClickedEvent;
        private void FireViewItemClickedEvent()
        {
            ViewItemClickedEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region NavigationBackEvent event
        public event EventHandler NavigationBackEvent;
        private void FireNavigationBackEvent()
        {
            NavigationBackEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region NavigationUpEvent event
        public event EventHandler NavigationUpEvent;
        private void FireNavigationUpEvent()
        {
            NavigationUpEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region NavigationHomeEvent event
        public event EventHandler NavigationHomeEvent;
        private void FireNavigationHomeEvent()
        {
            NavigationHomeEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region MapChangedEvent
        public event EventHandler<MapChangedEventArgs> MapChangedEvent;
        /// <summary>
        /// Wraps the chosen map in MapChangedEventArgs for subscribers.
        /// </summary>
        private void FireMapChangedEvent(TypeForTree newMap)
        {
            MapChangedEvent?.Invoke(this, new MapChangedEventArgs(newMap));
        }
        #endregion

        #region RightPanelWidthChangedEvent
        public event EventHandler RightPanelWidthChangedEvent;
        private void FireRightPanelWidthChangedEvent()
        {
            RightPanelWidthChangedEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region MapsListPanelHeightChangedEvent
        public event EventHandler MapsListPanelHeightChangedEvent;
        private void FireMapsListPanelHeightChangedEvent()
        {
            MapsListPanelHeightChangedEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        public CameraNavigationContentHolderViewModel()
        {
            _cameraPreviewControlViewModel = new CameraPreviewControlWpfViewModel();
            // The control is bound to the view model created just above, and both stay paired for
            // the life of this object.
            var cameraPreviewControlWpf = new CameraPreviewControlWpf
            {
                DataContext = _cameraPreviewControlViewModel
            };
            CameraPreviewControl = cameraPreviewControlWpf;

            //subscriptions
            HotZoneList.HotzoneControl.HyperlinkClickedEvent += HotzoneControl_HyperlinkClickedEvent;
            // Handlers are attached to the HotZoneList and TitleBar instances held at this point,
            // including the hyperlink handler above. Both home buttons share HomeButton_Click, so
            // either one raises NavigationHomeEvent. Close detaches the same set.
            HotZoneList.UpButton.Click += UpButton_Click;
            HotZoneList.HomeButton.Click += HomeButton_Click;

            TitleBar.MouseDoubleClick += Titlebar_MouseDoubleClick;
            TitleBar.HomeButton.Click += HomeButton_Click;
            TitleBar.BackButton.Click += BackButton_Click;
        }

        # region public interface

        [NotNull]
        private CameraPreviewControlWpf _cameraPreviewControl;
        [NotNull]
        public CameraPreviewControlWpf CameraPreviewControl
        {
            get { return _cameraPreviewControl; }
            set
            {
                SetProperty(ref _cameraPreviewControl, value);
            }
        }

        /// <summary>
        /// Created inline so the constructor can subscribe to its controls right away; _titleBar is
        /// created the same way.
        /// </summary>
        [NotNull]
        private HotzoneList _hotZoneList = new HotzoneList();

        [NotNull]
        public HotzoneList HotZoneList
        {
            get { return _hotZoneList; }
            set
            {
                SetProperty(ref _hotZoneList, value);
            }
        }

        [NotNull]
        private Titlebar _titleBar = new Titlebar();

        [NotNull]
        public Titlebar TitleBar
        {
            get { return _titleBar; }
            set
            {
                SetProperty(ref _titleBar, value);
            }
        }

        [NotNull]
        private WpfFrameworkElement _imageViewerControl;

        [NotNull]
        public WpfFrameworkElement ImageViewerControl
        {
            get { return _imageViewerControl; }
            set
            {
                SetProperty(ref _imageViewerControl, value);
            }
        }

        private Visibility _mainGridVisibility;
        public Visibility MainGridVisibility
        {
            get { return _mainGridVisibility; }
            set
            {
                SetProperty(ref _mainGridVisibility, value);
            }
        }

        private int _rightPanelWidth;
        public int RightPanelWidth
        {
            get { return _rightPanelWidth; }
            set
            {
                SetProperty(ref _rightPanelWidth, value);
            }
        }

        private int _mapsListPanelHeight;
        public int MapsListPanelHeight
        {
            get { return _mapsListPanelHeight; }
            set
            {
                SetProperty(ref _mapsListPanelHeight, value);
            }
        }

        private string _infoText;
        public string InfoText
        {
            get { return _infoText; }
            set
            {
                SetProperty(ref _infoText, value);
            }
        }

        private Visibility _infoTextVisibility;
        public Visibility InfoTextVisibility
        {
            get { return _infoTextVisibility; }
            set
            {
                SetProperty(ref _infoTextVisibility, value);
            }
        }

        private DelegateCommand _contentHolderClickedCommand;
        public DelegateCommand ContentHolderClickedCommand
        {
            get
            {
                // Each command is created on first read and cached, so every binding gets the same
                // instance.
                return _contentHolderClickedCommand ??
                       (_contentHolderClickedCommand = new DelegateCommand(param =>
                       {
                           FireViewItemClickedEvent();
                       }));
            }
        }
       
        private DelegateCommand _mainGridSplitterDragCompletedCommand;
        public DelegateCommand MainGridSplitterDragCompletedCommand
        {
            get
            {
                return _mainGridSplitterDragCompletedCommand ??
                       (_mainGridSplitterDragCompletedCommand = new DelegateCommand(param =>
                       {
                           // The new width is stored before the event, so handlers reading
                           // RightPanelWidth see it. Convert.ToInt32 with the invariant culture
                           // rounds a double parameter to the nearest integer, so 312.6 becomes
                           // 313, and a null parameter gives 0.
                           RightPanelWidth = Convert.ToInt32(param, CultureInfo.InvariantCulture);
                           FireRightPanelWidthChangedEvent();
                       }));
            }
        }

        private DelegateCommand _rightGridSplitterDragCompletedCommand;
        public DelegateCommand RightGridSplitterDragCompletedCommand
        {
            get
            {
                return _rightGridSplitterDragCompletedCommand ??
                       (_rightGridSplitterDragCompletedCommand = new DelegateCommand(param =>
                       {
                           // Follows the same order as the width command, storing the height and
                           // then notifying; a double 180.4 is stored as 180.
                           MapsListPanelHeight = Convert.ToInt32(param, CultureInfo.InvariantCulture);
                           FireMapsListPanelHeightChangedEvent();
                       }));
            }
        }

        private DelegateCommand _contentHolderUnloadedCommand;
        public DelegateCommand ContentHolderUnloadedCommand
        {
            get
            {
                return _contentHolderUnloadedCommand ??
                       (_contentHolderUnloadedCommand = new DelegateCommand(param =>
                       {
                           // Unloading the view detaches all event subscriptions through Close.
                           Close();
                       }));
            }
        }
        
        /// <summary>
        /// Shows only the info text: the main grid is collapsed, and the title bar is given Hidden
        /// rather than Collapsed.
        /// </summary>
        private void HidePlugin()
        {
            MainGridVisibility = Visibility.Collapsed;
            _titleBar.SetVisibility(Visibility.Hidden);
            InfoTextVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Reverses HidePlugin: the info text is collapsed and the main grid and title bar are made
        /// visible.
        /// </summary>
        private void DisplayPlugin()
        {
            InfoTextVisibility = Visibility.Collapsed;
            MainGridVisibility = Visibility.Visible;
            TitleBar.SetVisibility(Visibility.Visible);
        }

        #endregion

        #region event handlers
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            FireNavigationBackEvent();
        }

        private void HotzoneControl_HyperlinkClickedEvent(object sender, HyperlinkClickedArgs args)
        {
            // Null args, a link without a tag, or a tag that is not a TypeForTree is ignored, and
            // no event is raised.
            TypeForTree map = args?.ClickedHyperLink?.Tag as TypeForTree;
            if (map != null)
            {
                FireMapChangedEvent(map);
            }
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            FireNavigationUpEvent();
        }

        private void HomeButton_Click(object sender, RoutedEventArgs e)
        {
            FireNavigationHomeEvent();
        }

        private void Titlebar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            FireTitlebarDoubleClickedEvent();
        }
        #endregion

        #region ICameraNavigationContentHolder-interface

        /// <summary>
        /// Only the viewer's WpfPanel is kept; the viewer object itself is not stored.
        /// </summary>
        public void SetImageViewerControl([NotNull] IImageViewerControlWithOverlay imageViewer)
        {
            ImageViewerControl = imageViewer.WpfPanel;
        }

        /// <summary>
        /// Replaces the list's items with one hyperlink per map, labelled with the map's name and
        /// tagged with the map itself so the click handler can recover it. A null array assigns an
        /// empty list, which clears the links.
        /// </summary>
        public void AddRelatedMaps(TypeForTree[] maps)
        {
            var items = new System.Collections.Generic.List<HyperlinkListViewData>();
            if (maps != null)
            {
                items.AddRange(Array.ConvertAll(maps, map => new HyperlinkListViewData(map.Name) { Tag = map }));
            }
            HotZoneList.HotzoneControl.ItemsSource = items;
        }

        public void SetTitle(string title)
        {
            // The title text is set inside a call made through the owning control's Dispatcher via
            // InvokeOrCall, not directly, and the back and up button states below are set the same
            // way.
            TitleBar.Dispatcher.InvokeOrCall(() => { TitleBar.Title.Text = title; });
        }

        public void SetBackButtonEnabled(bool isEnabled)
        {
            TitleBar.Dispatcher.InvokeOrCall(() => { TitleBar.BackButton.IsEnabled = isEnabled; });
        }

        /// <summary>
        /// Returns the view model created in the constructor, not the control.
        /// </summary>
        internal CameraPreviewControlWpfViewModel GetPreviewControl()
        {
            return _cameraPreviewControlViewModel;
        }

        public void SetUpButtonEnabled(bool isEnabled)
        {
            HotZoneList.Dispatcher.InvokeOrCall(() => { HotZoneList.UpButton.IsEnabled = isEnabled; });
        }

        /// <summary>
        /// isVisible true shows the info text and hides the plugin content, and false does the
        /// opposite; the text is stored in both cases.
        /// </summary>
        public void SetInfoTextVisible(bool isVisible, string text)
        {
            InfoText = text;
            if (isVisible)
                HidePlugin();
            else
                DisplayPlugin();
        }
        
        public void Close()
        {
            // Removes exactly the handlers added in the constructor, reading the HotZoneList and
            // TitleBar properties as they are at the time of this call.
            HotZoneList.HotzoneControl.HyperlinkClickedEvent -= HotzoneControl_HyperlinkClickedEvent;
            HotZoneList.UpButton.Click -= UpButton_Click;
            HotZoneList.HomeButton.Click -= HomeButton_Click;

            TitleBar.MouseDoubleClick -= Titlebar_MouseDoubleClick;
            TitleBar.HomeButton.Click -= HomeButton_Click;
            TitleBar.BackButton.Click -= BackButton_Click;
        }
        #endregion
    }
}
