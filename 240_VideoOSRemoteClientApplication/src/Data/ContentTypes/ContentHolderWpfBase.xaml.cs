/*
 * Hosts one piece of view content in a grid, together with up to five overlays: a toolbar, a type
 * icon, an error message, an include check box and a shortcut tooltip. Each overlay sits in its
 * own ContentControl holder, which is created lazily and stacked above the content by Z-index.
 * Most overlay elements are also built on first need. They go into their holder through the
 * virtual PlaceOverlayElement and are torn down in Close. UpdateToolbarState recomputes toolbar
 * visibility whenever mouse-over, collapse, show or grid-enable state changes. Slide-up controls
 * added before the toolbar exists are cached and handed to it when it is built.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Interaction logic for ContentHolderWpfBase.xaml
    /// </summary>
    public partial class ContentHolderWpfBase : Grid, IUIComponentControlBase, IContentHolderControlBase
    {
        /// <summary>
        /// UpdateToolbarState shows no toolbar while this is null, so it must be supplied through
        /// SetContentToolbarViewModel before a toolbar can appear.
        /// </summary>
        private ContentHolderToolbarViewModel _contentHolderToolbarViewModel;
        private ViewItemToolbar _viewItemToolbar;
        /// <summary>
        /// Holds slide-up controls that are added or removed while no toolbar exists.
        /// UpdateToolbarState replays them, in insertion order, into the toolbar when it first
        /// builds it. Close clears the list.
        /// </summary>
        private List<FrameworkElement> _toolbarSlideUpControlsCache = new List<FrameworkElement>();
        private ViewItemErrorMessageUserControl _viewItemErrorMessage;
        private ViewItemCheckBox _viewItemCheckBox;
        private ViewItemTooltip _viewItemTooltip;
        private ContentControl __contentHolder;
        /// <summary>
        /// Created and added to Children on first access, on the bottom layer (Z-index 0) under
        /// every overlay holder. Because each holder adds itself lazily, the order of Children
        /// follows first access, so Z-index rather than child order decides the stacking.
        /// </summary>
        private ContentControl ContentHolder
        {
            get
            {
                if (__contentHolder == null)
                {
                    __contentHolder = new ContentControl();
                    __contentHolder.SetValue(AutomationProperties.AutomationIdProperty, "_contentHolder");
                    Grid.SetColumn(__contentHolder, 0);
                    Panel.SetZIndex(__contentHolder, 0);
                    Children.Add(__contentHolder);
                }
                return __contentHolder;
            }
        }
        private ContentControl __toolbarHolder;
        /// <summary>
        /// Starts hidden at Z-index 1, directly above the content and aligned to the bottom.
        /// PlaceOverlayElement makes it visible when the toolbar is put in.
        /// </summary>
        private ContentControl ToolbarHolder
        {
            get
            {
                if (__toolbarHolder == null)
                {
                    __toolbarHolder = new ContentControl();
                    __toolbarHolder.SetValue(AutomationProperties.AutomationIdProperty, "_toolbarHolder");
                    __toolbarHolder.VerticalAlignment = VerticalAlignment.Bottom;
                    __toolbarHolder.Visibility = Visibility.Hidden;
                    Grid.SetColumn(__toolbarHolder, 0);
                    Panel.SetZIndex(__toolbarHolder, 1);
                    Children.Add(__toolbarHolder);
                }
                return __toolbarHolder;
            }
        }
        private ContentControl __typeImageHolder;
        /// <summary>
        /// Sits at Z-index 2, pinned top-left with a small margin. ShowType toggles this holder
        /// directly instead of going through SetOverlayElementVisibility.
        /// </summary>
        private ContentControl TypeImageHolder
        {
            get
            {
                if (__typeImageHolder == null)
                {
                    __typeImageHolder = new ContentControl();
                    __typeImageHolder.SetValue(AutomationProperties.AutomationIdProperty, "_typeImageHolder");
                    __typeImageHolder.Visibility = Visibility.Hidden;
                    __typeImageHolder.VerticalAlignment = VerticalAlignment.Top;
                    __typeImageHolder.HorizontalAlignment = HorizontalAlignment.Left;
                    __typeImageHolder.Margin = new Thickness(5, 4, 0, 0);
                    Grid.SetColumn(__typeImageHolder, 0);
                    Panel.SetZIndex(__typeImageHolder, 2);
                    Children.Add(__typeImageHolder);
                }
                return __typeImageHolder;
            }
        }
        private ContentControl __errorMessageHolder;
        /// <summary>
        /// A fixed, centred 200 by 100 box at Z-index 4. It spans two columns so the message
        /// centres across the whole grid.
        /// </summary>
        private ContentControl ErrorMessageHolder
        {
            get
            {
                if (__errorMessageHolder == null)
                {
                    __errorMessageHolder = new ContentControl();
                    __errorMessageHolder.SetValue(AutomationProperties.AutomationIdProperty, "_errorMessageHolder");
                    __errorMessageHolder.VerticalAlignment = VerticalAlignment.Center;
                    __errorMessageHolder.HorizontalAlignment = HorizontalAlignment.Center;
                    __errorMessageHolder.Width = 200;
                    __errorMessageHolder.Height = 100;
                    Grid.SetColumn(__errorMessageHolder, 0);
                    Grid.SetColumnSpan(__errorMessageHolder, 2);
                    Panel.SetZIndex(__errorMessageHolder, 4);
                    Children.Add(__errorMessageHolder);
                }
                return __errorMessageHolder;
            }
        }
        private ContentControl __tooltipHolder;
        /// <summary>
        /// Z-index 5 keeps the shortcut tooltip above the error message. It sits 15 units below the
        /// top edge, centred across both columns.
        /// </summary>
        private ContentControl TooltipHolder
        {
            get
            {
                if (__tooltipHolder == null)
                {
                    __tooltipHolder = new ContentControl();
                    __tooltipHolder.SetValue(AutomationProperties.AutomationIdProperty, "_tooltipHolder");
                    __tooltipHolder.Margin = new Thickness(0, 15, 0, 0);
                    __tooltipHolder.VerticalAlignment = VerticalAlignment.Top;
                    __tooltipHolder.HorizontalAlignment = HorizontalAlignment.Center;
                    __tooltipHolder.Visibility = Visibility.Hidden;
                    Grid.SetColumn(__tooltipHolder, 0);
                    Grid.SetColumnSpan(__tooltipHolder, 2);
                    Panel.SetZIndex(__tooltipHolder, 5);
                    Children.Add(__tooltipHolder);
                }
                return __tooltipHolder;
            }
        }
        private ContentControl __includeHolder;
        /// <summary>
        /// The topmost holder (Z-index 6), so the include check box stays above every other
        /// overlay.
        /// </summary>
        private ContentControl IncludeHolder
        {
            get
            {
                if (__includeHolder == null)
                {
                    __includeHolder = new ContentControl();
                    __includeHolder.SetValue(AutomationProperties.AutomationIdProperty, "_includeHolder");
                    __includeHolder.Visibility = Visibility.Hidden;
                    Grid.SetColumn(__includeHolder, 0);
                    Grid.SetColumnSpan(__includeHolder, 2);
                    Panel.SetZIndex(__includeHolder, 6);
                    Children.Add(__includeHolder);
                }
                return __includeHolder;
            }
        }

        /// <summary>
        /// Allow toolbar to be used.
        /// This flag indicates whether this content holder supports the concept of toolbar; true by default
        /// </summary>
        public virtual bool ToolBarEnabled { get; } = true;

        /// <summary>
        /// True if the grid should draw a thin border between the content holder spot and the content holder.
        /// This flag is true by default.
        /// </summary>
        public virtual bool UseGridSpacer { get; } = true;

        /// <summary>
        /// Allow default dragging cursors to be used.
        /// </summary>
        public bool UseDefaultDraggingCursors { get; set; } = true;

        public ContentHolderWpfBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ToolBarEnabled and UseGridSpacer are getter-only auto-properties, so only a constructor
        /// can set them. A subclass that overrides either getter bypasses the value stored here.
        /// </summary>
        public ContentHolderWpfBase(bool toolBarEnabled, bool useGridSpacer) : this()
        {
            ToolBarEnabled = toolBarEnabled;
            UseGridSpacer = useGridSpacer;
        }

        /// <summary>
        /// When true, the mouse is never considered to be over the content holder
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Collapses the toolbar content.
        /// </summary>
        private bool __isToolbarCollapsed = false;
        public bool IsToolbarCollapsed
        {
            get { return __isToolbarCollapsed; }
            set
            {
                // Only a real change reaches UpdateToolbarState, which copies the value into the
                // toolbar's IsCollapsed when the toolbar is shown.
                if (__isToolbarCollapsed != value)
                {
                    __isToolbarCollapsed = value;
                    UpdateToolbarState();
                }
            }
        }

        /// <summary>
        /// Raised when the include check box is toggled by the user
        /// </summary>
        public event System.EventHandler IncludeViewItemToggledEvent = delegate { };

        private bool __included = false;
        public bool Included
        {
            get { return __included; }
            set
            {
                // The value is pushed only into an existing check box. If none exists yet,
                // EnsureIncludeCheckBoxPlaced reads Included when it builds one, so state set
                // early is kept.
                if (__included != value)
                {
                    __included = value;
                    if (_viewItemCheckBox != null)
                    {
                        _viewItemCheckBox.IsChecked = value;
                    }
                }
            }
        }

        private bool __isIncludeCheckBoxEnabled = false;
        public bool IsIncludeCheckBoxEnabled
        {
            get { return __isIncludeCheckBoxEnabled; }
            set
            {
                // Setting this to either true or false also makes the check box visible, creating
                // it if needed. To keep it hidden, set IsIncludeCheckBoxVisible to false
                // afterwards.
                __isIncludeCheckBoxEnabled = value;
                if (_viewItemCheckBox != null)
                {
                    _viewItemCheckBox.IsEnabled = value;
                }
                IsIncludeCheckBoxVisible = true;
            }
        }

        public bool IsIncludeCheckBoxVisible
        {
            // Reports false while no check box has been created.
            get { return _viewItemCheckBox != null && _viewItemCheckBox.Visibility == Visibility.Visible; }
            set
            {
                if (value)
                {
                    EnsureIncludeCheckBoxPlaced();
                    SetOverlayElementVisibility(__includeHolder, _viewItemCheckBox, Visibility.Visible);
                }
                else
                {
                    if (_viewItemCheckBox != null)
                    {
                        SetOverlayElementVisibility(__includeHolder, _viewItemCheckBox, Visibility.Hidden);
                    }
                    // Hiding always resets Included to false. This raises no
                    // IncludeViewItemToggledEvent, since that event is raised only from the check
                    // box handler.
                    Included = false;
                }
            }
        }

        public event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<bool>> MouseOverContentChanged = delegate { };

        private bool __mouseOver = false;
        public bool MouseOver
        {
            get { return __mouseOver; }
            set
            {
                // Changes are ignored while any element holds mouse capture, so the mouse-over
                // state stays as it was until capture is released. Only a real change raises
                // MouseOverContentChanged and recomputes the toolbar.
                if (Mouse.Captured == null && __mouseOver != value)
                {
                    __mouseOver = value;
                    MouseOverContentChanged(this, new VideoOS.UI.Common.WPF.Utils.EventArgs<bool>(__mouseOver));
                    UpdateToolbarState();
                }
            }
        }

        private bool __showToolBar = true;
        public bool ShowToolBar
        {
            get { return __showToolBar; }
            set
            {
                if (__showToolBar != value)
                {
                    __showToolBar = value;
                    UpdateToolbarState();
                }
            }
        }

        private bool __toolBarEnabledByContentGrid = false;
        public bool ToolBarEnabledByContentGrid
        {
            get { return __toolBarEnabledByContentGrid; }
            set
            {
                if (__toolBarEnabledByContentGrid != value)
                {
                    __toolBarEnabledByContentGrid = value;
                    UpdateToolbarState();
                }
            }
        }

        public void SetContent(UIElement content, string automationId)
        {
            // The element gets its automation id before it replaces whatever content was shown.
            content.SetValue(AutomationProperties.AutomationIdProperty, automationId);
            ContentHolder.Content = content;
        }

        public void ShowErrorMessage(string errorMessage)
        {
            // The work is passed through BeginInvokeOrCall on this element's Dispatcher. The error
            // control is built on first use and reused afterwards.
            this.Dispatcher.BeginInvokeOrCall(() =>
            {
                EnsureErrorMessagePlaced();
                _viewItemErrorMessage.ShowError(errorMessage);
            });
        }

        private void EnsureErrorMessagePlaced()
        {
            // Built once and reused. Close drops it, so the next error builds a new one.
            if (_viewItemErrorMessage == null)
            {
                _viewItemErrorMessage = new ViewItemErrorMessageUserControl()
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Width = 200,
                    Height = 100
                };
                _viewItemErrorMessage.SetValue(AutomationProperties.AutomationIdProperty, "_viewItemErrorMessage");
                PlaceOverlayElement(ErrorMessageHolder, _viewItemErrorMessage);
            }
        }

        private void EnsureIncludeCheckBoxPlaced()
        {
            if (_viewItemCheckBox == null)
            {
                _viewItemCheckBox = new ViewItemCheckBox()
                {
                    IsEnabled = IsIncludeCheckBoxEnabled,
                    IsChecked = Included,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Width = 34,
                    Height = 34,
                    Margin = new Thickness(15)
                };
                _viewItemCheckBox.SetValue(AutomationProperties.AutomationIdProperty, "_viewItemCheckBox");
                _viewItemCheckBox.IsCheckedChanged += ViewItemCheckBox_IsCheckedChanged;
                PlaceOverlayElement(IncludeHolder, _viewItemCheckBox);
            }
        }

        public void AddSlideUpControl(FrameworkElement frameworkElement)
        {
            // Before the toolbar exists the control is only cached; UpdateToolbarState later
            // replays the cache in the same order.
            if (_viewItemToolbar != null)
            {
                _viewItemToolbar.AddSlideUpControl(frameworkElement);
            }
            else
            {
                _toolbarSlideUpControlsCache.Add(frameworkElement);
            }
        }

        public void RemoveSlideUpControl(FrameworkElement frameworkElement)
        {
            if (_viewItemToolbar != null)
            {
                _viewItemToolbar.RemoveSlideUpControl(frameworkElement);
            }
            else
            {
                // List.Remove does nothing and returns false for an element that was never cached.
                _toolbarSlideUpControlsCache.Remove(frameworkElement);
            }
        }

        /// <summary>
        /// Works out mouse-over from the current screen cursor position rather than from mouse
        /// events. The bounds are half-open: for a 200 by 100 holder, local point (199, 99) counts
        /// as over, but (200, 50) does not. PointFromScreen throws InvalidOperationException when
        /// the visual is not connected to a presentation source, and that case is treated as not
        /// over. A Hidden or unloaded holder always reports false.
        /// </summary>
        public void MouseEnterLeaveHandling()
        {
            if (!Hidden && IsLoaded)
            {
                try
                {
                    System.Drawing.Point cursorPosition = System.Windows.Forms.Cursor.Position;
                    Point screenPoint = new Point(cursorPosition.X, cursorPosition.Y);

                    Point pointOnContentControl = this.PointFromScreen(screenPoint);
                    MouseOver = pointOnContentControl.X >= 0 && pointOnContentControl.Y >= 0 && pointOnContentControl.X < ActualWidth && pointOnContentControl.Y < ActualHeight;
                }
                catch (InvalidOperationException)
                {
                    MouseOver = false;
                }
            }
            else
            {
                MouseOver = false;
            }
        }

        /// <summary>
        /// Supplies the text shown in the shortcut tooltip. It stays empty until SetShortcutIndex
        /// is called.
        /// </summary>
        private string _shortcutIndex = string.Empty;
        public void SetShortcutIndex(string shortcutIndex)
        {
            _shortcutIndex = shortcutIndex;
        }

        /// <summary>
        /// Hides a visible tooltip once typed input stops matching the start of this holder's
        /// shortcut index, compared ordinally. Example with index "12": input "1" or "12" keeps it
        /// shown, while "13" or "2" hides it. Null or empty input changes nothing.
        /// </summary>
        public void NewKeyboardInputForContentHolderTooltip(string tooltipKeyboardInput)
        {
            if (_viewItemTooltip != null
                && _viewItemTooltip.Visibility == Visibility.Visible
                && !string.IsNullOrEmpty(tooltipKeyboardInput)
                && !_shortcutIndex.StartsWith(tooltipKeyboardInput, StringComparison.Ordinal))
            {
                SetOverlayElementVisibility(__tooltipHolder, _viewItemTooltip, Visibility.Hidden);
            }
        }

        public void SetContentHolderTooltipVisible(bool tooltipIsVisisble)
        {
            // The tooltip is created even when the call hides it. Its text is refreshed from the
            // current shortcut index on every call.
            EnsureTooltipPlaced();
            _viewItemTooltip.Text = _shortcutIndex;
            SetOverlayElementVisibility(__tooltipHolder, _viewItemTooltip, tooltipIsVisisble ? Visibility.Visible : Visibility.Hidden);
        }

        private void EnsureTooltipPlaced()
        {
            if (_viewItemTooltip == null)
            {
                _viewItemTooltip = new ViewItemTooltip()
                {
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Visibility = Visibility.Hidden
                };
                _viewItemTooltip.SetValue(AutomationProperties.AutomationIdProperty, "_viewItemTooltip");
                _viewItemTooltip.Clicked += ViewItemTooltip_Clicked;
                PlaceOverlayElement(TooltipHolder, _viewItemTooltip);
            }
        }

        public void SetContentToolbarViewModel(ContentHolderToolbarViewModel model)
        {
            _contentHolderToolbarViewModel = model;
        }

        public void ThemeCheckBox()
        {
        }

        public void ThemeTooltip()
        {
        }

        public FrameworkElement Control => this;

        public void ShowType(bool show)
        {
            // Only toggles the holder; the icon itself is set by TypeImage.
            TypeImageHolder.Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }

        public void Invalidate()
        { }

        public void TypeImage(System.Drawing.Image imageForms, BitmapImage imageWpf)
        {
            // With a null WPF bitmap the holder's content becomes null, removing any earlier icon.
            // Stretch None keeps the bitmap at its natural size, and the flow direction follows
            // the selected right-to-left setting.
            System.Windows.Controls.Image image = null;
            if (imageWpf != null)
            {
                image = new Image
                {
                    Stretch = System.Windows.Media.Stretch.None,
                    Source = imageWpf,
                    FlowDirection = RtlUtility.SelectedFlowDirection
                };
            }
            TypeImageHolder.Content = image;
        }

        public virtual void Close()
        {
            // Drops the cache, then detaches each existing overlay element, unhooks its handlers
            // and nulls its field. Any later use therefore builds fresh instances.
            _toolbarSlideUpControlsCache.Clear();

            if (_viewItemToolbar != null)
            {
                RemoveOverlayElement(ToolbarHolder, _viewItemToolbar);
                _viewItemToolbar = null;
            }
            if (_viewItemErrorMessage != null)
            {
                RemoveOverlayElement(ErrorMessageHolder, _viewItemErrorMessage);
                _viewItemErrorMessage = null;
            }
            if (_viewItemCheckBox != null)
            {
                _viewItemCheckBox.IsCheckedChanged -= ViewItemCheckBox_IsCheckedChanged;
                RemoveOverlayElement(IncludeHolder, _viewItemCheckBox);
                _viewItemCheckBox = null;
            }
            if (_viewItemTooltip != null)
            {
                _viewItemTooltip.Clicked -= ViewItemTooltip_Clicked;
                RemoveOverlayElement(TooltipHolder, _viewItemTooltip);
                _viewItemTooltip = null;
            }
        }

        private void ViewItemTooltip_Clicked(object sender, EventArgs e)
        {
            // Forwards the click to TooltipClicked subscribers, with the tooltip itself as sender.
            TooltipClicked(sender, e);
        }

        public event System.EventHandler TooltipClicked = delegate { };

        private void ViewItemCheckBox_IsCheckedChanged(object sender, EventArgs e)
        {
            ViewItemCheckBox cb = (ViewItemCheckBox)sender;
            // Setting Included writes IsChecked back to the same box. If that re-enters this
            // handler, the values are then equal and it stops here, so the event is raised once
            // per real toggle.
            if (Included != cb.IsChecked)
            {
                Included = cb.IsChecked;
                IncludeViewItemToggledEvent(this, EventArgs.Empty);
            }
        }

        private void UpdateToolbarState()
        {
            // All seven conditions must hold, and holding either Ctrl key suppresses the toolbar.
            // The Ctrl keys are sampled only when this method runs.
            if (ToolBarEnabledByContentGrid &&
                ToolBarEnabled &&
                MouseOver &&
                ShowToolBar &&
                _contentHolderToolbarViewModel != null &&
                !Keyboard.IsKeyDown(Key.LeftCtrl) &&
                !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Built only on the first show. Later hides only change visibility, so the same
                // instance and its slide-up controls persist until Close.
                if (_viewItemToolbar == null)
                {
                    _viewItemToolbar = new ViewItemToolbar(_contentHolderToolbarViewModel);
                    foreach (var fe in _toolbarSlideUpControlsCache)
                        _viewItemToolbar.AddSlideUpControl(fe);
                    _toolbarSlideUpControlsCache.Clear();
                    _viewItemToolbar.VerticalAlignment = VerticalAlignment.Bottom;
                    PlaceOverlayElement(ToolbarHolder, _viewItemToolbar);
                }
                SetOverlayElementVisibility(__toolbarHolder, _viewItemToolbar, Visibility.Visible);
                _viewItemToolbar.IsCollapsed = IsToolbarCollapsed;
                // The more-menu state is updated now if the toolbar is loaded; otherwise it is
                // updated once, from its Loaded event.
                if (_viewItemToolbar.IsLoaded)
                    _viewItemToolbar.UpdateMoreMenuState();
                else
                    _viewItemToolbar.Loaded += Toolbar_Loaded;
            }
            else
            {
                if (_viewItemToolbar != null)
                {
                    // The toolbar instance is kept; it is only hidden.
                    SetOverlayElementVisibility(__toolbarHolder, _viewItemToolbar, Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// The element's visibility is always set. It is copied to the holder only when the holder
        /// is non-null and still contains this element, so a holder whose content was placed
        /// elsewhere by an override is left alone.
        /// </summary>
        private static void SetOverlayElementVisibility(ContentControl fallbackHolder, FrameworkElement element, Visibility visibility)
        {
            element.Visibility = visibility;

            if (fallbackHolder != null && ReferenceEquals(fallbackHolder.Content, element))
            {
                fallbackHolder.Visibility = visibility;
            }
        }

        /// <summary>
        /// The default puts the element into its own holder and shows the holder. An override can
        /// host overlays elsewhere; SetOverlayElementVisibility then changes only the element.
        /// </summary>
        protected virtual void PlaceOverlayElement(ContentControl fallbackHolder, FrameworkElement element)
        {
            fallbackHolder.Content = element;
            fallbackHolder.Visibility = Visibility.Visible;
        }

        protected virtual void RemoveOverlayElement(ContentControl fallbackHolder, FrameworkElement element)
        {
            // The holder is emptied and collapsed, not merely hidden.
            fallbackHolder.Content = null;
            fallbackHolder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Places every existing overlay back through PlaceOverlayElement and refreshes its layout;
        /// overlays that were never built are skipped. This reads every holder property, so any
        /// holder not yet created is created and added to Children as a side effect.
        /// </summary>
        protected void RehomeOverlayElements()
        {
            RehomeOverlayElement(ErrorMessageHolder, _viewItemErrorMessage);
            RehomeOverlayElement(ToolbarHolder, _viewItemToolbar);
            RehomeOverlayElement(IncludeHolder, _viewItemCheckBox);
            RehomeOverlayElement(TooltipHolder, _viewItemTooltip);
        }

        private void RehomeOverlayElement<TElement>(ContentControl fallbackHolder, TElement element)
            where TElement : FrameworkElement, IRehomeableOverlayElement
        {
            if (element == null) return;

            PlaceOverlayElement(fallbackHolder, element);
            element.RefreshOverlayLayout();
        }

        private void Toolbar_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself first, so each subscription updates the menu state only
            // once.
            _viewItemToolbar.Loaded -= Toolbar_Loaded;
            _viewItemToolbar.UpdateMoreMenuState();
        }
    }
}
