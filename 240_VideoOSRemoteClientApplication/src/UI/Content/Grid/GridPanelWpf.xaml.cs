/*
 * Shows one grid cell's content in _gridControlHolder, together with a selection border and an
 * optional remove button. WPF drag-enter and drop are turned into DragEnterEventArgs and
 * DragDropEventArgs that carry the cell Index. When the content implements ITopMostOverlayHost,
 * the remove button goes into the content's top-most overlay, and a second selection border is
 * added there too. Close must then run so those overlay elements leave the content's host, since
 * they are not children of this panel. The three button images and two border brushes are loaded
 * once for all instances.
 */
using System;
using System.Windows.Automation;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Interaction logic for GridPanelWpf.xaml
    /// </summary>
    public partial class GridPanelWpf : System.Windows.Controls.Grid, IGridPanelControl
    {
        public event EventHandler<DragDropEventArgs> GridPanelDragDrop = (a, b) => { };
        public event EventHandler<DragEnterEventArgs> GridPanelDragEnter = (a, b) => { };
        public event EventHandler RemoveButtonClickedEvent = (a, b) => { };

        private static BitmapImage _staticRemovePlainImage;
        private static BitmapImage _staticRemoveMouseoverImage;
        private static BitmapImage _staticRemoveMousedownImage;
        private static System.Windows.Media.Brush _staticViewItemSelectedBorderBrush;
        private static System.Windows.Media.Brush _staticViewItemGlobalSelectedBorderBrush;
        private Image _removeButtonImage = null;
        private Border _selectionBorder = null;
        private Border _selectionBorderTopMost = null;
        private bool __selected;
        private bool __globalSelected;
        private bool __showRemoveButton;

        static GridPanelWpf()
        {
            // Just loading these resources once (and not by every GridPanelWpf instance)
            _staticRemovePlainImage = new BitmapImage();
            // OnLoad reads each image fully at EndInit. Freeze makes the shared bitmaps read-only,
            // so one instance can serve every panel.
            _staticRemovePlainImage.BeginInit();
            _staticRemovePlainImage.CacheOption = BitmapCacheOption.OnLoad;
            _staticRemovePlainImage.UriSource = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/Content/Grid/resources/remove_plain_wpf.png");
            _staticRemovePlainImage.EndInit();
            _staticRemovePlainImage.Freeze();
            _staticRemoveMouseoverImage = new BitmapImage();
            _staticRemoveMouseoverImage.BeginInit();
            _staticRemoveMouseoverImage.CacheOption = BitmapCacheOption.OnLoad;
            _staticRemoveMouseoverImage.UriSource = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/Content/Grid/resources/remove_mouseover_wpf.png");
            _staticRemoveMouseoverImage.EndInit();
            _staticRemoveMouseoverImage.Freeze();
            _staticRemoveMousedownImage = new BitmapImage();
            _staticRemoveMousedownImage.BeginInit();
            _staticRemoveMousedownImage.CacheOption = BitmapCacheOption.OnLoad;
            _staticRemoveMousedownImage.UriSource = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/Content/Grid/resources/remove_mousedown_wpf.png");
            _staticRemoveMousedownImage.EndInit();
            _staticRemoveMousedownImage.Freeze();
            // FindResource throws when a key is missing. The type therefore needs
            // Application.Current to exist and to define both brush keys before its first use.
            _staticViewItemSelectedBorderBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.FindResource("ViewItemSelectedBorder");
            _staticViewItemGlobalSelectedBorderBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.FindResource("ViewItemGlobalSelectedBorder");
        }
        
        public GridPanelWpf()
        {
            InitializeComponent();
        }


        #region IGridPanelControl Members

        /// <summary>
        /// Returns null when the hosted content is not an IContentHolderControlBase.
        /// </summary>
        public IContentHolderControlBase GridControl
        {
            get { return _gridControlHolder.Content as IContentHolderControlBase; }
            set { _gridControlHolder.Content = value; }
        }

        /// <summary>
        /// Only stamped onto the drag event arguments, so listeners know which cell raised them.
        /// </summary>
        public int Index { get; set; }

        public bool Selected
        {
            get { return __selected; }
            set
            {
                if (__selected != value)
                {
                    __selected = value;
                    UpdateSelectionBorder();
                }
            }
        }

        public bool GlobalSelected
        {
            get { return __globalSelected; }
            set
            {
                if (__globalSelected != value)
                {
                    __globalSelected = value;
                    UpdateSelectionBorder();
                }
            }
        }

        public bool ShowRemoveButton
        {
            get { return __showRemoveButton; }
            set
            {
                if (__showRemoveButton != value)
                {
                    __showRemoveButton = value;
                    // The button is created on first show. A hide before that is a no-op in
                    // HideRemoveButtonControl.
                    if (__showRemoveButton)
                    {
                        EnsureRemoveButtonCreated();
                        ShowRemoveButtonControl();
                    }
                    else
                    {
                        HideRemoveButtonControl();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a 20 by 20 image in the top-right corner with a margin of 10. Its mouse handlers
        /// swap between the three shared images. The automation id lets UI automation find the
        /// button.
        /// </summary>
        private void EnsureRemoveButtonCreated()
        {
            if (_removeButtonImage == null)
            {
                _removeButtonImage = new Image();
                _removeButtonImage.Margin = new Thickness(10);
                _removeButtonImage.HorizontalAlignment = HorizontalAlignment.Right;
                _removeButtonImage.VerticalAlignment = VerticalAlignment.Top;
                _removeButtonImage.Width = 20;
                _removeButtonImage.Height = 20;
                _removeButtonImage.Source = _staticRemovePlainImage;
                _removeButtonImage.MouseEnter += _removeButtonImage_MouseEnter;
                _removeButtonImage.MouseLeave += _removeButtonImage_MouseLeave;
                _removeButtonImage.MouseLeftButtonDown += _removeButtonImage_MouseLeftButtonDown;
                _removeButtonImage.MouseLeftButtonUp += _removeButtonImage_MouseLeftButtonUp;
                _removeButtonImage.SetValue(AutomationProperties.AutomationIdProperty, "_removeButtonImage");
            }
        }

        private void ShowRemoveButtonControl()
        {
            // Content that is an overlay host receives the button on every show. Otherwise the
            // button is added to this panel's own children once and kept there.
            var topMostOverlayHost = GridControl as ITopMostOverlayHost;
            if (topMostOverlayHost != null)
            {
                topMostOverlayHost.AddTopMostOverlayControl(_removeButtonImage);
            }
            else if (!Children.Contains(_removeButtonImage))
            {
                Children.Add(_removeButtonImage);
            }
            _removeButtonImage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns if the button was never created. An overlay host gets the button removed. A
        /// button in this panel's own children stays there and is only hidden.
        /// </summary>
        private void HideRemoveButtonControl()
        {
            if (_removeButtonImage == null) 
                return;
            var topMostOverlayHost = GridControl as ITopMostOverlayHost;
            if (topMostOverlayHost != null)
            {
                topMostOverlayHost.RemoveTopMostOverlayControl(_removeButtonImage);
            }
            _removeButtonImage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clears only the elements placed in the content's overlay. _selectionBorder is a child of
        /// this panel and stays.
        /// </summary>
        public void Close()
        {
            HideRemoveButtonControl();
            RemoveSelectionBorderTopMost();
        }

        public void Dispose()
        {
        }

        #endregion

        private void _removeButtonImage_MouseEnter(object sender, MouseEventArgs e)
        {
            _removeButtonImage.Source = _staticRemoveMouseoverImage;
        }

        private void _removeButtonImage_MouseLeave(object sender, MouseEventArgs e)
        {
            _removeButtonImage.Source = _staticRemovePlainImage;
        }

        private void _removeButtonImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _removeButtonImage.Source = _staticRemoveMousedownImage;
        }

        /// <summary>
        /// The cursor is still over the button on release, so the mouseover image returns. The
        /// click counts on release, not on press.
        /// </summary>
        private void _removeButtonImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _removeButtonImage.Source = _staticRemoveMouseoverImage;
            RemoveButtonClickedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// The payload of the first data format, with conversion allowed, becomes the drag object.
        /// It stays null if reading it throws. Listeners set AllowDrop, and when that is false the
        /// effects become None, which shows the no-drop cursor.
        /// </summary>
        private void GridPanelWpf_OnDragEnterOrOver(object sender, DragEventArgs e)
        {
            object dragObject = null;
            if (e.Data.GetFormats().Length >= 0)
            {
                try
                {
                    dragObject = e.Data.GetData(e.Data.GetFormats()[0], true);
                }
                catch (Exception)
                {
                }
            }
            
            var args = new DragEnterEventArgs(Index, dragObject, e);
            GridPanelDragEnter(this, args);
            e.Effects = args.AllowDrop ? e.Effects : DragDropEffects.None;
        }

        private void GridPanelWpf_OnDrop(object sender, DragEventArgs e)
        {
            object dragObject = null;
            if (e.Data.GetFormats().Length >= 0)
            {
                try
                {
                    dragObject = e.Data.GetData(e.Data.GetFormats()[0], true);
                }
                catch (Exception)
                {
                }
            }
            
            // Position is relative to this panel, so listeners know where inside the cell the drop
            // landed.
            var point = e.GetPosition(this);

            var args = new DragDropEventArgs(Index, dragObject, point);
            GridPanelDragDrop(this, args);
        }
        
        /// <summary>
        /// GlobalSelected wins over Selected. When both are true the global brush is used, and when
        /// neither is true both borders are hidden but kept.
        /// </summary>
        private void UpdateSelectionBorder()
        {
            System.Windows.Media.Brush brush = null;
            if (GlobalSelected)
            {
                brush = _staticViewItemGlobalSelectedBorderBrush;
            }
            else if (Selected)
            {
                brush = _staticViewItemSelectedBorderBrush;
            }

            if (brush != null)
            {
                // Created on first selection and added after the existing children, so it draws
                // above them.
                if (_selectionBorder == null)
                {
                    _selectionBorder = new Border
                    {
                        BorderThickness = new Thickness(Constants.SelectionBorderThickness),
                    };
                    Children.Add(_selectionBorder);
                }
                _selectionBorder.Visibility = Visibility.Visible;
                _selectionBorder.BorderBrush = brush;

                var topMostOverlayHost = GridControl as ITopMostOverlayHost;
                if (topMostOverlayHost != null)
                {
                    // The overlay border is created and registered once. The subscription
                    // recomputes its thickness whenever the host's edges with margin change.
                    if (_selectionBorderTopMost == null)
                    {
                        _selectionBorderTopMost = new Border();
                        topMostOverlayHost.AddTopMostOverlayControl(_selectionBorderTopMost);
                        topMostOverlayHost.TopMostOverlayEdgesWithMarginChanged += TopMostOverlayEdgesWithMarginChangedHandler;
                    }
                    _selectionBorderTopMost.Visibility = Visibility.Visible;
                    _selectionBorderTopMost.BorderBrush = brush;
                    var edgesWithMargin = topMostOverlayHost.TopMostOverlayEdgesWithMargin;
                    // Edges the host reports as having a margin get no border, and the other edges
                    // get SelectionBorderThickness. For example, Left and Top flagged with a
                    // thickness t gives Thickness(0, 0, t, t).
                    _selectionBorderTopMost.BorderThickness = new Thickness(
                        edgesWithMargin.HasFlag(TopMostOverlayEdges.Left) ? 0 : Constants.SelectionBorderThickness,
                        edgesWithMargin.HasFlag(TopMostOverlayEdges.Top) ? 0 : Constants.SelectionBorderThickness,
                        edgesWithMargin.HasFlag(TopMostOverlayEdges.Right) ? 0 : Constants.SelectionBorderThickness,
                        edgesWithMargin.HasFlag(TopMostOverlayEdges.Bottom) ? 0 : Constants.SelectionBorderThickness);
                }
            }
            else
            {
                if (_selectionBorder != null)
                {
                    _selectionBorder.Visibility = Visibility.Hidden;
                }
                if (_selectionBorderTopMost != null)
                {
                    _selectionBorderTopMost.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Unregisters from the current content when it is an overlay host, then forgets the
        /// border. A later selection therefore creates and registers a fresh one.
        /// </summary>
        private void RemoveSelectionBorderTopMost()
        {
            if (_selectionBorderTopMost == null)
                return;
            var topMostOverlayHost = GridControl as ITopMostOverlayHost;
            if (topMostOverlayHost != null)
            {
                topMostOverlayHost.RemoveTopMostOverlayControl(_selectionBorderTopMost);
                topMostOverlayHost.TopMostOverlayEdgesWithMarginChanged -= TopMostOverlayEdgesWithMarginChangedHandler;
            }
            _selectionBorderTopMost = null;
        }

        /// <summary>
        /// Reruns the full update. When the cell is not selected, this only keeps the borders
        /// hidden.
        /// </summary>
        private void TopMostOverlayEdgesWithMarginChangedHandler(object sender, EventArgs e)
        {
            UpdateSelectionBorder();
        }
    }
}
