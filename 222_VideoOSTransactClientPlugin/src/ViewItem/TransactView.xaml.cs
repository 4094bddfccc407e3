/*
 * Shows a receipt panel for the selected transaction source, with up to two live camera viewers
 * beside it, in a 2x2 WPF grid. The constructor sets up the view model and waits for a
 * toolbar-created message, which then switches it to listening for font size messages tied to that
 * toolbar. Init subscribes to the view item manager's property changes and to workspace, workspace
 * state and configuration messages, then calls LoadProperties. The receipt and cameras are only
 * built once the control has loaded or rendered, since the receipt size depends on the control's
 * real height. Close stops the receipt, removes the camera viewers and unregisters every receiver
 * that is still held.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.ClientPlugin.Resources;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    /// <summary>
    /// Interaction logic for TransactView.xaml
    /// </summary>
    public partial class TransactView : UserControl
    {
        /// <summary>
        /// Set by Init and null until then; LoadProperties and InitializeReceiptControl return
        /// early while it is null.
        /// </summary>
        private TransactViewItemManager _viewItemManager;
        private readonly ReceiptViewModelFactory _receiptViewModelFactory;
        private readonly TransactSourceItemManager _sourceItemManager;
        private readonly TransactViewItemUserControl _parent;
        /// <summary>
        /// Tokens returned by RegisterReceiver, kept so Close and ToolbarCreatedHandler can
        /// unregister them; each is set back to null after unregistering so it is never
        /// unregistered twice.
        /// </summary>
        private object _workspaceChangeReceiver;
        private object _stateChangeReceiver;
        private object _configurationChangeReceiver;
        private object _fontSizeChangeReceiver;
        private object _createdToolbarReceiver;
        /// <summary>
        /// Becomes true only on first content render, or on Loaded when there is no presentation
        /// source; until then LoadProperties neither builds the receipt nor adds cameras.
        /// </summary>
        private bool _userControlLoaded;
        private FontSize _fontSize;
        /// <summary>
        /// Message id for font size messages: SetViewItemFontSize followed by the toolbar
        /// identifier text.
        /// </summary>
        private string identifier;

        /// <summary>
        /// DataContext of the control; the receipt view model and the selected font size are stored
        /// on it.
        /// </summary>
        private TransactViewModel _transactViewModel;

        /// <summary>
        /// Pass-through to the view model, which the constructor creates before any use, so reading
        /// this never sees a null _transactViewModel.
        /// </summary>
        private ReceiptViewModel _receiptViewModel
        {
            get
            {
                return _transactViewModel.ReceiptViewModel;
            }
            set
            {
                _transactViewModel.ReceiptViewModel = value;
            }
        }

        /// <summary>
        /// Number of receipt lines that fit at 15 units per line, rounded up: a height of 100 gives
        /// 100/15 = 6.67, so 7; a height of 0 gives 0.
        /// </summary>
        private int MaxReceiptItems
        {
            get
            {
                return (int)Math.Ceiling(_receiptUserControl.ActualHeight / 15d);
            }
        }

        public TransactView(ReceiptViewModelFactory receiptViewModelFactory, TransactSourceItemManager sourceItemManager, TransactViewItemUserControl parent)
        {
            InitializeComponent();
            _receiptViewModelFactory = receiptViewModelFactory;
            _sourceItemManager = sourceItemManager;
            _parent = parent;
            _transactViewModel = new TransactViewModel();
            DataContext = _transactViewModel;

            // Registered from construction onward; the handler removes this registration the first
            // time it runs.
            _createdToolbarReceiver = EnvironmentManager.Instance.RegisterReceiver(ToolbarCreatedHandler, new MessageIdFilter(TransactClientPluginDefinition.ToolbarCreated));
        }

        /// <summary>
        /// One-shot handler: builds the font size message id from the toolbar identifier, drops its
        /// own registration, and starts listening for font size messages under that id.
        /// </summary>
        private object ToolbarCreatedHandler(Message message, FQID destination, FQID sender)
        {
            string idfier = (message.Data as ToolbarCreatedMessageData).ToolbarIdentifier.ToString();
            identifier = string.Format("{0}{1}", TransactClientPluginDefinition.SetViewItemFontSize, idfier);
            if (_createdToolbarReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_createdToolbarReceiver);
                _createdToolbarReceiver = null;
            }
            _fontSizeChangeReceiver = EnvironmentManager.Instance.RegisterReceiver(FontSizeChangedHandler, new MessageIdFilter(identifier));
            return identifier;
        }

        /// <summary>
        /// With a null manager nothing is subscribed and no properties are loaded.
        /// </summary>
        public void Init(TransactViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;
            if (_viewItemManager == null)
            {
                return;
            }

            _viewItemManager.PropertyChangedEvent += _viewItemManager_PropertyChangedEvent;
            _workspaceChangeReceiver = EnvironmentManager.Instance.RegisterReceiver(WorkspaceChangedHandler, new MessageIdFilter(MessageId.SmartClient.ShownWorkSpaceChangedIndication));
            _stateChangeReceiver = EnvironmentManager.Instance.RegisterReceiver(StateChangedHandler, new MessageIdFilter(MessageId.SmartClient.WorkSpaceStateChangedIndication));
            // A configuration change can rename or disable the source, so only the header is
            // refreshed.
            _configurationChangeReceiver = EnvironmentManager.Instance.RegisterReceiver(ConfigurationChangedHandler, new MessageIdFilter("Server.ConfigurationChangedIndication"));
            LoadProperties();
        }

        private object FontSizeChangedHandler(Message message, FQID destination, FQID sender)
        {
            // The font is stored on the view model for display and on the manager, whose FontSize
            // InitializeReceiptControl reapplies whenever the receipt is rebuilt.
            _fontSize = (message.Data as FontSizeMessageData).FontSize;
            _transactViewModel.SelectedReceiptFontSize = _fontSize;

            _viewItemManager.FontSize = _fontSize;
            return null;
        }

        private object ConfigurationChangedHandler(Message message, FQID destination, FQID sender)
        {
            SetHeaderText();

            return null;
        }

        /// <summary>
        /// The null checks let Close run even if Init never subscribed anything.
        /// </summary>
        public void Close()
        {
            if (_receiptViewModel != null) _receiptViewModel.StopAsync();
            CloseImageViewers();
            if (_workspaceChangeReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_workspaceChangeReceiver);
                _workspaceChangeReceiver = null;
            }
            if (_fontSizeChangeReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_fontSizeChangeReceiver);
                _fontSizeChangeReceiver = null;
            }
            if (_stateChangeReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_stateChangeReceiver);
                _stateChangeReceiver = null;
            }
            if (_configurationChangeReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_configurationChangeReceiver);
                _configurationChangeReceiver = null;
            }

            if (_viewItemManager != null)
            {
                _viewItemManager.PropertyChangedEvent -= _viewItemManager_PropertyChangedEvent;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void LoadProperties()
        {
            // Viewers are rebuilt from the current settings on every call; without removing them
            // first, each property change would add another host to the grid.
            CloseImageViewers();

            if (_viewItemManager == null)
            {
                return;
            }

            if (_userControlLoaded)
            {
                // The receipt is rebuilt only when none exists or the source changed, so layout or
                // font changes keep the running receipt.
                if (_receiptViewModel == null || _receiptViewModel.SourceId != _viewItemManager.SelectedSource)
                {
                    if (_receiptViewModel != null) _receiptViewModel.StopAsync();
                    InitializeReceiptControl();
                }
            }

            SetHeaderText();

            bool isCameraPositionTopOrBottom = _viewItemManager.CameraPosition == Dock.Top ||
                                               _viewItemManager.CameraPosition == Dock.Bottom;

            // The receipt takes the cells opposite the cameras. Cameras on Top: row 1, column 0,
            // column span 2, row span 1. Cameras on Left: row 0, column 1, column span 1, row span
            // 2. Cameras hidden: row 0, column 0, spanning the whole grid.
            Grid.SetRow(_receiptUserControl, _viewItemManager.ShowCameras && _viewItemManager.CameraPosition == Dock.Top ? 1 : 0);
            Grid.SetColumn(_receiptUserControl, _viewItemManager.ShowCameras && _viewItemManager.CameraPosition == Dock.Left ? 1 : 0);
            Grid.SetColumnSpan(_receiptUserControl, (_viewItemManager.ShowCameras && !isCameraPositionTopOrBottom) ? 1 : 2);
            Grid.SetRowSpan(_receiptUserControl, (_viewItemManager.ShowCameras && isCameraPositionTopOrBottom) ? 1 : 2);

            // Add cameras
            if (_userControlLoaded && _viewItemManager.ShowCameras && _viewItemManager.FirstCameraSelection != Guid.Empty)
            {
                // A camera that can't be found returns null and is skipped; the second camera is
                // still tried.
                Item cameraItem = Platform.Configuration.Instance.GetItem(_viewItemManager.FirstCameraSelection, VideoOS.Platform.Kind.Camera);
                if (cameraItem != null)
                {
                    // The first camera sits on the camera side and spans that whole side when
                    // there is no second camera. Bottom with no second camera: row 1, column 0,
                    // column span 2.
                    InsertImageViewer(cameraItem.FQID, _viewItemManager.CameraPosition == Dock.Bottom ? 1 : 0,
                                      _viewItemManager.CameraPosition == Dock.Right ? 1 : 0, !isCameraPositionTopOrBottom && _viewItemManager.SecondCameraSelection == Guid.Empty,
                                      isCameraPositionTopOrBottom && _viewItemManager.SecondCameraSelection == Guid.Empty);
                }

                if (_viewItemManager.SecondCameraSelection != Guid.Empty)
                {
                    Item cameraItem2 = Platform.Configuration.Instance.GetItem(_viewItemManager.SecondCameraSelection, VideoOS.Platform.Kind.Camera);
                    if (cameraItem2 != null)
                    {
                        // The second camera takes the other cell on the camera side. Top gives row
                        // 0, column 1; Right gives row 1, column 1; Left gives row 1, column 0.
                        InsertImageViewer(cameraItem2.FQID, _viewItemManager.CameraPosition == Dock.Top ? 0 : 1,
                                          _viewItemManager.CameraPosition == Dock.Left ? 0 : 1, false, false);
                    }
                }

                SetRowColumnSizesForViewWithCamera();
            }
        }

        /// <summary>
        /// Gives the receipt side four times the height (cameras on top or bottom) or twice the
        /// width (cameras left or right). Only called when cameras are shown; otherwise the sizes
        /// set earlier stay as they are.
        /// </summary>
        private void SetRowColumnSizesForViewWithCamera()
        {
            switch(_viewItemManager.CameraPosition)
            {
                case Dock.Bottom:
                    _upperRow.Height = new GridLength(4, GridUnitType.Star);
                    _lowerRow.Height = new GridLength(1, GridUnitType.Star);
                    _leftColumn.Width = new GridLength(1, GridUnitType.Star);
                    _rightColumn.Width = new GridLength(1, GridUnitType.Star);
                    break;
                case Dock.Top:
                    _upperRow.Height = new GridLength(1, GridUnitType.Star);
                    _lowerRow.Height = new GridLength(4, GridUnitType.Star);
                    _leftColumn.Width = new GridLength(1, GridUnitType.Star);
                    _rightColumn.Width = new GridLength(1, GridUnitType.Star);
                    break;
                case Dock.Left:
                    _upperRow.Height = new GridLength(1, GridUnitType.Star);
                    _lowerRow.Height = new GridLength(1, GridUnitType.Star);
                    _leftColumn.Width = new GridLength(1, GridUnitType.Star);
                    _rightColumn.Width = new GridLength(2, GridUnitType.Star);
                    break;
                case Dock.Right:
                    _upperRow.Height = new GridLength(1, GridUnitType.Star);
                    _lowerRow.Height = new GridLength(1, GridUnitType.Star);
                    _leftColumn.Width = new GridLength(2, GridUnitType.Star);
                    _rightColumn.Width = new GridLength(1, GridUnitType.Star);
                    break;
            }
        }

        /// <summary>
        /// With no matching source a placeholder header is shown; a disabled source shows its name
        /// inside the disabled-header format.
        /// </summary>
        private void SetHeaderText()
        {
            var sourceItem = _sourceItemManager.GetSourceItem(_viewItemManager.SelectedSource);
            if (sourceItem == null)
            {
                _header.Text = Strings.TransactView_NoSourceSelectedHeader;
                return;
            }
            var name = sourceItem.Name;
            _header.Text = sourceItem.Enabled ? name : string.Format(CultureInfo.CurrentCulture, Strings.TransactView_HeaderTextDisabled, name);
        }

        private object WorkspaceChangedHandler(Message message, FQID destination, FQID sender)
        {
            // Detached first because InitializeReceiptControl attaches it again; without this the
            // handler would be attached twice.
            _receiptUserControl.SizeChanged -= OnSizeChanged;
            if (_receiptViewModel != null) _receiptViewModel.StopAsync();

            if (message.Data != null)
            {
                // Forces layout so ActualHeight, and with it MaxReceiptItems, is current before
                // the receipt is built; a message with null data leaves the receipt stopped.
                _receiptUserControl.UpdateLayout();
                InitializeReceiptControl();
            }
            return null;
        }

        private object StateChangedHandler(Message message, FQID destination, FQID sender)
        {
            // Setup state stops playback; any other state resumes it.
            if (_receiptViewModel != null && message.Data is WorkSpaceState)
            {
                if ((WorkSpaceState)message.Data == WorkSpaceState.Setup)
                {
                    _receiptViewModel.StopAsync();
                } else
                {
                    _receiptViewModel.PlayAsync();
                }
            }
            return null;
        }

        /// <summary>
        /// Order matters: the max item count comes from the current height, the font is applied,
        /// the control is bound, playback starts, then stops again if the workspace is in Setup,
        /// and only then is the size handler attached.
        /// </summary>
        private async void InitializeReceiptControl()
        {
            if (_viewItemManager == null || _viewItemManager.SelectedSource == Guid.Empty)
            {
                return;
            }

            _receiptViewModel = _receiptViewModelFactory.Create(_viewItemManager.SelectedSource, MaxReceiptItems, _parent.WindowInformation.Mode);

            // The factory may return null; the receipt control then keeps its previous binding.
            if (_receiptViewModel == null)
            {
                return;
            }

            _transactViewModel.SelectedReceiptFontSize = _viewItemManager.FontSize;

            _receiptUserControl.Init(_receiptViewModel);

            // ConfigureAwait(true) resumes on the UI thread, which the later WPF calls need.
            await _receiptViewModel.PlayAsync().ConfigureAwait(true);

            if (ClientControl.Instance.WorkSpaceState == WorkSpaceState.Setup)
            {
                await _receiptViewModel.StopAsync().ConfigureAwait(true);
            }

            _receiptUserControl.SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the receipt's item limit matched to the current height as the control resizes.
            if (_receiptViewModel != null) _receiptViewModel.MaxItems = MaxReceiptItems;
        }

        [SuppressMessage ("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification="Handled by CloseImageViewers()")]
        private void InsertImageViewer(FQID cameraId, int row, int column, bool spanRow, bool spanColumn)
        {
            ImageViewerControl imageViewerControl = ClientControl.Instance.GenerateImageViewerControl();
            imageViewerControl.CameraFQID = cameraId;
            WindowsFormsHost host = new WindowsFormsHost
            {
                Child = imageViewerControl,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            _mainGrid.Children.Add(host);
            Grid.SetRow(host, row);
            Grid.SetColumn(host, column);
            Grid.SetRowSpan(host, spanRow ? 2 : 1);
            Grid.SetColumnSpan(host, spanColumn ? 2 : 1);

            imageViewerControl.ClickEvent += _parent.ViewItemUserControlClick;
            imageViewerControl.DoubleClickEvent += _parent.ViewItemUserControlDoubleClick;
            imageViewerControl.Initialize();
            imageViewerControl.Connect();
        }

        private void CloseImageViewers()
        {
            // Removes every WindowsFormsHost in the grid and leaves other children in place.
            for (int i = 0; i < _mainGrid.Children.Count; i++)
            {
                WindowsFormsHost host = _mainGrid.Children[i] as WindowsFormsHost;
                if (host != null)
                {
                    ImageViewerControl imageViewerControl = host.Child as ImageViewerControl;
                    if (imageViewerControl != null)
                    {
                        imageViewerControl.ClickEvent -= _parent.ViewItemUserControlClick;
                        imageViewerControl.DoubleClickEvent -= _parent.ViewItemUserControlDoubleClick;
                        imageViewerControl.Disconnect();
                        imageViewerControl.Close();
                    }
                    // Stepping i back keeps the child that shifts into slot i from being skipped:
                    // with [receipt, hostA, hostB], removing hostA at 1 moves hostB to 1, which is
                    // checked next.
                    _mainGrid.Children.RemoveAt(i--);
                    host.Dispose();
                }
            }
        }

        /// <summary>
        /// Any property change reloads everything; LoadProperties decides what actually needs
        /// rebuilding.
        /// </summary>
        private void _viewItemManager_PropertyChangedEvent(object sender, EventArgs e)
        {
            LoadProperties();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When the control has a presentation source, loading waits for the first render so
            // sizes are known; otherwise it loads at once.
            PresentationSource source = PresentationSource.FromVisual(sender as Visual);
            if (source != null)
            {
                source.ContentRendered += UserControl_OnContentRendered;
            } else
            {
                // If the user control is hidden (workspace 'Control panel'), we will not have a source and rendering will not ocurr).
                _userControlLoaded = true;
                LoadProperties();
            }
        }

        private void UserControl_OnContentRendered(object sender, System.EventArgs eventArgs)
        {
            ((PresentationSource)sender).ContentRendered -= UserControl_OnContentRendered;
            _userControlLoaded = true;
            LoadProperties();
        }

        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Forwards WPF mouse events to the hosting view item so clicks on the receipt raise
            // its click and double-click events.
            _parent.ViewItemUserControlClick(sender, e);
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _parent.ViewItemUserControlDoubleClick(sender, e);
        }
    }
}
