namespace VideoOS.Platform.UI.Controls
{
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Automation.Peers;

    using VideoOS.Platform.UI.Commands;
    using VideoOS.Platform.UI.Controls.TreeView.Internal;
    using VideoOS.Platform.UI.Converters;
    using VideoOS.Platform.UI.Extensions;
    using VideoOS.Platform.UI.Automation.AutomationPeers;

    /// <summary>
    /// Represents a control that displays hierarchical data, with items that can expand and collapse.
    /// </summary>
     /// <example> <code>
    /// &lt;w:VideoOSTreeView ItemsSource=&quot;{TemplateBinding TreesCollection}&quot; SelectedItem=&quot;{Binding SelectedTreeItem, Mode=OneWayToSource}&quot;/&gt;
    ///
    /// or
    ///
    /// &lt;w:VideoOSTreeView ItemsSource=&quot;{TemplateBinding TreesCollection}&quot; SelectedItem=&quot;{Binding SelectedTreeItem, Mode=OneWayToSource}&quot; NodeAppearance=&quot;Normal&quot; VerticalScrollBarVisibility=&quot;Disabled&quot; IsBorderVisible=&quot;False&quot; ActionButtonAlignment=&quot;Left&quot; ItemIconSourcePropertyName=&quot;Icon&quot; ItemContentTemplatePropertyName=&quot;DisplayName&quot; ContentTemplate=&quot;{StaticResource UpperCaseTemplate}&quot; ItemActionsPropertyName=&quot;Actions&quot;&gt;
    ///    &lt;w:VideoOSTreeView.Background&gt;
    ///        &lt;SolidColorBrush Color=&quot;{DynamicResource Colors.BackgroundSoft}&quot;/&gt;
    ///    &lt;/w:VideoOSTreeView.Background&gt;
    /// &lt;/w:VideoOSTreeView&gt;
    /// </code></example>
    public sealed class VideoOSTreeView : Control
    {
        /// <summary>
        /// Identifies <see cref="SelectedItemChanged"/> routed event.
        /// </summary>
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSTreeView));

        /// <summary>
        /// Identifies <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(ICollection), typeof(VideoOSTreeView),
            new PropertyMetadata(null));

        private static readonly DependencyPropertyKey SelectedItemPropertyKey = DependencyProperty.RegisterReadOnly("SelectedItem", typeof(object), typeof(VideoOSTreeView),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = SelectedItemPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies <see cref="NodeAppearance"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NodeAppearanceProperty = DependencyProperty.Register("NodeAppearance", typeof(NodeAppearances), typeof(VideoOSTreeView), 
            new PropertyMetadata(NodeAppearances.Tall));

        /// <summary>
        /// Identifies <see cref="VerticalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(VideoOSTreeView), 
            new PropertyMetadata(ScrollBarVisibility.Auto));

        /// <summary>
        /// Identifies <see cref="IsBorderVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsBorderVisibleProperty = DependencyProperty.Register("IsBorderVisible", typeof(bool), typeof(VideoOSTreeView), 
            new PropertyMetadata(true));

        /// <summary>
        /// Identifies <see cref="ContentTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                // Any change to a template or property-name setting raises one shared event
                // carrying the original arguments, so listeners can tell from args.Property which
                // setting changed.
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ActionButtonAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActionButtonAlignmentProperty = DependencyProperty.Register("ActionButtonAlignment", typeof(ActionButtonAlignments), typeof(VideoOSTreeView), 
            new PropertyMetadata(ActionButtonAlignments.Right));

        /// <summary>
        /// Identifies <see cref="ItemIsExpandedPropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemIsExpandedPropertyNameProperty = DependencyProperty.Register("ItemIsExpandedPropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ItemIsEnabledPropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemIsEnabledPropertyNameProperty = DependencyProperty.Register("ItemIsEnabledPropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ItemIsSelectedPropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemIsSelectedPropertyNameProperty = DependencyProperty.Register("ItemIsSelectedPropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ItemChildrenPropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemChildrenPropertyNameProperty = DependencyProperty.Register("ItemChildrenPropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ItemIconSourcePropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemIconSourcePropertyNameProperty = DependencyProperty.Register("ItemIconSourcePropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ItemDataPropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemDataPropertyNameProperty = DependencyProperty.Register("ItemDataPropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ItemContentTemplatePropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemContentTemplatePropertyNameProperty = DependencyProperty.Register("ItemContentTemplatePropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        /// <summary>
        /// Identifies <see cref="ItemActionsPropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemActionsPropertyNameProperty = DependencyProperty.Register("ItemActionsPropertyName", typeof(string), typeof(VideoOSTreeView), 
            new PropertyMetadata(null, (o, args) =>
            {
                var control = (VideoOSTreeView)o;
                control.ItemPropertyNameChanged?.Invoke(o, args);
            }));

        internal static readonly DependencyProperty ToggleTreeNodeExpansionCommandProperty = DependencyProperty.Register("ToggleTreeNodeExpansionCommand",
            typeof(ICommand), typeof(VideoOSTreeView), new PropertyMetadata(null));

        internal static readonly DependencyProperty ConstrainedContentWidthProperty = DependencyProperty.Register("ConstrainedContentWidth", typeof(double), typeof(VideoOSTreeView),
            new PropertyMetadata(0.0));

        private CustomTreeView _treeView;

        /// <summary>
        /// Static initializer
        /// </summary>
        static VideoOSTreeView()
        {
            // The default style key must be set before the theming system initializes, so the
            // control resolves its themed template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTreeView), new FrameworkPropertyMetadata(typeof(VideoOSTreeView)));
            ThemeManager.InitializeThemingSystem();
            // The outer control is not focusable, so keyboard focus goes to the inner tree and its
            // items.
            FocusableProperty.OverrideMetadata(typeof(VideoOSTreeView), new FrameworkPropertyMetadata(false));
            HorizontalAlignmentProperty.OverrideMetadata(typeof(VideoOSTreeView), new FrameworkPropertyMetadata(HorizontalAlignment.Left));
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public VideoOSTreeView()
        {
            // The template's expander buttons use this command. Its parameter must be a
            // TreeViewItem, otherwise the cast in ToggleTreeNodeExpansion throws.
            ToggleTreeNodeExpansionCommand = new DelegateCommand(ToggleTreeNodeExpansion);
            this.PreviewKeyDown += OnPreviewKeyDown;
            // This is a custom bring-into-view request raised by the tree items, which this
            // control handles with its own scrolling rule.
            CustomTreeViewItem.AddCustomRequestBringIntoViewHandler(this, CustomRequestBringIntoView);
        }

        /// <summary>
        /// Occurs when <see cref="SelectedItem"/> property has changed its value.
        /// </summary>
        public event RoutedEventHandler SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        /// <summary>
        /// Returns or sets a collection used to generate the content of the <see cref="VideoOSTreeView"/>.
        /// </summary>
        public ICollection ItemsSource
        {
            get { return (ICollection)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Returns the currently selected tree view node.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            private set { SetValue(SelectedItemPropertyKey, value); }
        }

        /// <summary>
        /// Returns or sets the value that describes presentation style of nodes. The default value is <see cref="NodeAppearances.Tall"/>.
        /// </summary>
        public NodeAppearances NodeAppearance
        {
            get { return (NodeAppearances)GetValue(NodeAppearanceProperty); }
            set { SetValue(NodeAppearanceProperty, value); }
        }

        /// <summary>
        /// Returns or sets a <see cref="ScrollBarVisibility"/> that indicates whether the vertical scroll bar should be visible. The default value is <see cref="ScrollBarVisibility.Auto"/>.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Returns or sets a value that indicates whether a border is drawn around children of the <see cref="VideoOSTreeView"/>. The default value is true.
        /// </summary>
        public bool IsBorderVisible
        {
            get { return (bool)GetValue(IsBorderVisibleProperty); }
            set { SetValue(IsBorderVisibleProperty, value); }
        }

        /// <summary>
        /// Returns or sets the template used to display the content of a <see cref="VideoOSTreeView"/>.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        /// <summary>
        /// Returns or sets a value indicating whether tool tip action buttons are on the left or right side of the tooltip. 
        /// </summary>
        public ActionButtonAlignments ActionButtonAlignment
        {
            get { return (ActionButtonAlignments)GetValue(ActionButtonAlignmentProperty); }
            set { SetValue(ActionButtonAlignmentProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the "IsExpanded" value.
        /// </summary>
        public string ItemIsExpandedPropertyName
        {
            get { return (string)GetValue(ItemIsExpandedPropertyNameProperty); }
            set { SetValue(ItemIsExpandedPropertyNameProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the "IsEnabled" value.
        /// </summary>
        public string ItemIsEnabledPropertyName
        {
            get { return (string)GetValue(ItemIsEnabledPropertyNameProperty); }
            set { SetValue(ItemIsEnabledPropertyNameProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the "IsSelected" value.
        /// </summary>
        public string ItemIsSelectedPropertyName
        {
            get { return (string)GetValue(ItemIsSelectedPropertyNameProperty); }
            set { SetValue(ItemIsSelectedPropertyNameProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the "ChildrenItemsSource" value.
        /// </summary>
        public string ItemChildrenPropertyName
        {
            get { return (string)GetValue(ItemChildrenPropertyNameProperty); }
            set { SetValue(ItemChildrenPropertyNameProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the "IconSource" value.
        /// </summary>
        public string ItemIconSourcePropertyName
        {
            get { return (string)GetValue(ItemIconSourcePropertyNameProperty); }
            set { SetValue(ItemIconSourcePropertyNameProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the nontree node "Data" value.
        /// </summary>
        public string ItemDataPropertyName
        {
            get { return (string)GetValue(ItemDataPropertyNameProperty); }
            set { SetValue(ItemDataPropertyNameProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the "ContentTemplate" value.
        /// </summary>
        public string ItemContentTemplatePropertyName
        {
            get { return (string)GetValue(ItemContentTemplatePropertyNameProperty); }
            set { SetValue(ItemContentTemplatePropertyNameProperty, value); }
        }

        /// <summary>
        /// Returns or sets a name of the property, which supplies item data with the "Actions" value.
        /// </summary>
        public string ItemActionsPropertyName
        {
            get { return (string)GetValue(ItemActionsPropertyNameProperty); }
            set { SetValue(ItemActionsPropertyNameProperty, value); }
        }

        /// <summary>
        /// Occurs when item property name has changed its value
        /// </summary>
        internal event EventHandler<DependencyPropertyChangedEventArgs> ItemPropertyNameChanged;

        /// <summary>
        /// Returns or sets the ToggleTreeNodeExpansionCommand
        /// </summary>
        internal ICommand ToggleTreeNodeExpansionCommand
        {
            get { return (ICommand)GetValue(ToggleTreeNodeExpansionCommandProperty); }
            set { SetValue(ToggleTreeNodeExpansionCommandProperty, value); }
        }

        /// <summary>
        /// Gets the utilized width of the containing scroll viewer's viewport
        /// </summary>
        internal double ConstrainedContentWidth
        {
            get { return (double)GetValue(ConstrainedContentWidthProperty); }
            set { SetValue(ConstrainedContentWidthProperty, value); }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // On a later template application the previous inner tree is detached before the
            // new one is wired up.
            if (_treeView != null)
                _treeView.SelectedItemChanged -= _treeView_SelectedItemChanged;

            // The template must contain a CustomTreeView named PART_TreeView, because the lines
            // below dereference it without a null check.
            _treeView = this.GetTemplateChild<CustomTreeView>("PART_TreeView");
            _treeView.VideoOSTreeView = this;
            // This implicit style key makes every ScrollViewer inside the inner tree pick up the
            // themed scroll viewer style.
            _treeView.Resources[typeof(ScrollViewer)] = ThemeManager.Instance.FindStaticResource(VideoOSStaticResourceKeys.ScrollViewerStyleKey);
            _treeView.SelectedItemChanged += _treeView_SelectedItemChanged;
            // ConstrainedContentWidth follows the viewport width of the inner tree's scroll
            // viewer, and the width converters lay nodes out against that value.
            var constrainedContentWidthBinding = new Binding("ScrollViewerViewportWidth") { Source = _treeView };
            SetBinding(ConstrainedContentWidthProperty, constrainedContentWidthBinding);
        }
        
        /// <summary>
        /// Refreshes <see cref="VideoOSTreeView"/> content.
        /// </summary>
        public void Refresh()
        {
            // Refresh does nothing until the template has been applied.
            _treeView?.Items.Refresh();
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The numeric-pad multiply key is swallowed before the inner tree sees it. In a
            // standard WPF TreeView that key expands the whole subtree of the focused item.
            if (e.Key == Key.Multiply)
            {
                e.Handled = true;
            }
        }

        private void _treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem only changes here, because its setter is private and backed by a
            // read-only key. Bindings can therefore only read it, as the OneWayToSource example
            // shows.
            SelectedItem = _treeView.SelectedItem;
            // The routed event carries no old or new value. Handlers read SelectedItem, which is
            // already updated by the line above.
            RaiseEvent(new RoutedEventArgs(SelectedItemChangedEvent));
        }

        private void CustomRequestBringIntoView(object sender, RoutedEventArgs e)
        {
            // This assumes a descendant ScrollViewer exists and the original source is a
            // CustomTreeViewItem; the explicit cast throws if the source is of any other type.
            var scrollViewer = this.FindDescendant<ScrollViewer>();
            var treeViewItem = (CustomTreeViewItem)e.OriginalSource;

            if (treeViewItem != null)
            {
                double treeNodeHeight = NodeAppearance == NodeAppearances.Normal
                    ? VideoOSTreeViewInternals.NormalNodeHeight
                    : VideoOSTreeViewInternals.TallNodeHeight;
                var nodePointLocationWithinScrollViewer =
                    treeViewItem.TransformToVisual(scrollViewer).Transform(new Point(0, 0));
                // A node above the viewport, with a negative Y, is scrolled up by exactly that
                // distance, so its top lines up with the top of the viewport.
                if (nodePointLocationWithinScrollViewer.Y < 0)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + nodePointLocationWithinScrollViewer.Y); 
                }
                else if (nodePointLocationWithinScrollViewer.Y >= scrollViewer.ViewportHeight - treeNodeHeight)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + treeNodeHeight);
                }
            }
            // The request is always marked handled, even when no scroll happens, so the default
            // bring-into-view behaviour never runs on top of this scrolling.
            e.Handled = true;
        }

        private void ToggleTreeNodeExpansion(object parameter)
        {
            // A null parameter would cause a NullReferenceException on the next line.
            var treeViewItem = (TreeViewItem) parameter;
            treeViewItem.IsExpanded = !treeViewItem.IsExpanded;
        }

        /// <summary>
        /// Returns <see cref="AutomationPeer"/> for VideoOSTreeView control.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSTreeViewAutomationPeer(this);
        }

        internal static class VideoOSTreeViewInternals
        {
            /// <summary>
            /// Tall and Normal each have a matching height, indentation and minimum content width,
            /// and every converter below picks values by the same NodeAppearance test.
            /// </summary>
            public const double TallNodeHeight = 36.0;
            public const double TallNodeIndentation = 22.0;
            public const double TallNodeContentMinWidth = 125.0;
            public const double NormalNodeHeight = 30.0;
            public const double NormalNodeIndentation = 16.0;
            public const double NormalNodeContentMinWidth = 100.0;

            public const string TallItemContentDataTemplateKey = "VideoOSTreeViewTallItemContentDataTemplateKey";
            public const string NormalItemContentDataTemplateKey = "VideoOSTreeViewNormalItemContentDataTemplateKey";

            private static readonly VideoOSIconBuiltInSource CollapsedNodeIconSource = new VideoOSIconBuiltInSource
                {Icon=VideoOSIconBuiltInSource.Icons.Chevron_Right,RtlIcon= VideoOSIconBuiltInSource.Icons.Chevron_Left };
            private static readonly VideoOSIconBuiltInSource ExpandedNodeIconSource = new VideoOSIconBuiltInSource
                { Icon = VideoOSIconBuiltInSource.Icons.Chevron_Down };

            /// <summary>
            /// Disabled overrides every other state. A selected item is then styled by hover, then
            /// focus. Hovering either the node or its background counts as hovering.
            /// </summary>
            public static IMultiValueConverter NodeIconAutoColorBrushConverter { get; } =
                new LambdaConverter6<DependencyObject, bool,bool, bool, bool, bool>((self, isEnabled, isMouseOver, isMouseOverBackground, isSelected, isFocused) =>
                {
                    string brushResourceKey;
                    if (!isEnabled)
                    {
                        brushResourceKey = isSelected
                            ? VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorSelectedDisabledBrush
                            : VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorDeselectedDisabledBrush;
                    }
                    else if (isSelected)
                    {
                        if (isMouseOver || isMouseOverBackground)
                        {
                            brushResourceKey =
                                VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorSelectedHoveredFocusedBrush;
                        }
                        else
                        {
                            brushResourceKey = isFocused
                                ? VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorSelectedIdleFocusedBrush
                                : VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorSelectedIdleUnfocusedBrush;
                        }
                    }
                    else
                    {
                        if (isFocused)
                        {
                            brushResourceKey = (isMouseOver || isMouseOverBackground)
                                ? VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorDeselectedHoveredFocusedBrush
                                : VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorDeselectedIdleFocusedBrush;
                        }
                        else
                        {
                            brushResourceKey = (isMouseOver || isMouseOverBackground)
                                ? VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorDeselectedHoveredUnfocusedBrush
                                : VideoOSResourceKeysInternal.VideoOSTreeViewItemIconAutoColorDeselectedIdleUnfocusedBrush;
                        }
                    }

                    return self.FindResource(brushResourceKey);
                }, nameof(NodeIconAutoColorBrushConverter));

            /// <summary>
            /// An explicitly set ContentTemplate always wins. Only when it is null does the node
            /// fall back to the built-in template for the current appearance.
            /// </summary>
            public static IMultiValueConverter NodeContentTemplateConverter { get; } = new LambdaConverter4<DataTemplate, NodeAppearances, DataTemplate, DataTemplate>((contentTemplate, appearance, tallTemplate, normalTemplate) => contentTemplate == null ? (
                appearance == NodeAppearances.Normal ? normalTemplate : tallTemplate) : contentTemplate, nameof(NodeContentTemplateConverter));

            public static IMultiValueConverter ExpanderButtonIconSourceConverter { get; } =
                new LambdaConverter1<bool>((isExpanded) => isExpanded? (object) ExpandedNodeIconSource:
                    CollapsedNodeIconSource, nameof(ExpanderButtonIconSourceConverter));

            public static IMultiValueConverter TreeViewNodeItemsPresenterMarginConverter { get; } =
                new LambdaConverter1<NodeAppearances>(
                    (appearance) => new Thickness(
                        (appearance == NodeAppearances.Normal ? NormalNodeIndentation : TallNodeIndentation), 0.0, 0.0, 0.0),
                    nameof(TreeViewNodeItemsPresenterMarginConverter));

            /// <summary>
            /// A negative left margin equal to the node's horizontal offset pulls the background
            /// back to the container's left edge, so the highlight spans the full row whatever the
            /// nesting depth.
            /// </summary>
            public static IMultiValueConverter TreeNodeBackgroundMarginConverter { get; } =
                new LambdaConverter2<CustomTreeView, FrameworkElement>(
                    (treeView, nodeCanvas) => new Thickness(
                        - treeView.GetHorizontalOffsetFromContentContainer(nodeCanvas), 0.0, 0.0, 0.0),
                    nameof(TreeNodeBackgroundMarginConverter));

            public static IMultiValueConverter TreeNodeGridMinWidthConverter { get; } =
                new LambdaConverter3<double, ActionButtonAlignments, double>(
                    (marginLeft, horizontalAlignment, allowedWidth) => horizontalAlignment == ActionButtonAlignments.Right ? (allowedWidth + marginLeft) : double.NaN,
                    nameof(TreeNodeGridMinWidthConverter));

            public static IMultiValueConverter TreeNodeGridMaxWidthConverter { get; } =
                new LambdaConverter4<CustomTreeView, FrameworkElement, double, double>(
                    (treeView, nodeCanvas, allowedWidth, canvasLeftValue)  =>
                    {
                        // The maximum width is the space from the node's indented position to the
                        // right edge of the allowed width, minus any Canvas.Left shift. Because
                        // that shift is zero or negative, subtracting it widens the node by the
                        // amount it was moved left. With an allowed width of 200, an offset of 44
                        // and a shift of -20, the result is 200 - 44 + 20 = 176.
                        double horizontalOffsetFromContentContainer = treeView.GetHorizontalOffsetFromContentContainer(nodeCanvas);
                        // Canvas.Left is NaN while it is unset, and subtracting NaN would turn the
                        // whole width into NaN, so that case leaves the shift out.
                        if (double.IsNaN(canvasLeftValue))
                        {
                            return allowedWidth - horizontalOffsetFromContentContainer;
                        }
                        else
                        {
                            return allowedWidth - horizontalOffsetFromContentContainer - canvasLeftValue;
                        }
                    },
                    nameof(TreeNodeGridMaxWidthConverter));

            public static IMultiValueConverter TreeNodeGridCanvasLeftConverter { get; } =
                new LambdaConverter4<CustomTreeView, FrameworkElement, NodeAppearances, double>(
                    (treeView, nodeCanvas, appearance, treeViewContentContainerActualWidth) =>
                    {
                        // The canvas offset is the negated smaller of the indentation and the
                        // overflow, so a node is shifted left at most back to the container edge
                        // and never to the right. With Tall nodes, an indentation of 66 and a
                        // container width of 150, the overflow is 66 + 125 - 150 = 41 and
                        // Canvas.Left becomes -41. In a container 250 wide the overflow is
                        // negative, it clamps to 0, and the node stays put.
                        double horizontalOffsetFromContentContainer = treeView.GetHorizontalOffsetFromContentContainer(nodeCanvas);
                        double treeNodeContentMinWidth = appearance == NodeAppearances.Normal
                            ? NormalNodeContentMinWidth
                            : TallNodeContentMinWidth;
                        // A positive value is the number of pixels by which the indentation plus
                        // the minimum content width would run past the right edge of the content
                        // container.
                        double overflownWidth = horizontalOffsetFromContentContainer + treeNodeContentMinWidth - treeViewContentContainerActualWidth;
                        return -Math.Min(
                            // left indentation
                            horizontalOffsetFromContentContainer,
                            // content/icon not overflown to left
                            Math.Max(0, overflownWidth));
                    },
                    nameof(TreeNodeGridCanvasLeftConverter));

            public static IMultiValueConverter TreeNodeBackgroundBrushConverter { get; } =
                new LambdaConverter7<DependencyObject, bool, bool, bool, bool, bool, bool>(
                    (self, isEnabled, isMouseOver, isMouseOverBackground, isSelected, isFocused, isActionListOpen) =>
                {
                    // This follows the icon brush rules, and an open action list counts as
                    // hovering. For an unselected item, an open list takes priority over plain
                    // hover.
                    string brushResourceKey;
                    if (!isEnabled)
                    {
                        brushResourceKey = isSelected
                            ? VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundSelectedDisabledBrush
                            : VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundDeselectedDisabledBrush;
                    }
                    else if (isSelected)
                    {
                        if (isMouseOver || isMouseOverBackground || isActionListOpen)
                        {
                            brushResourceKey =
                                VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundSelectedHoveredFocusedBrush;
                        }
                        else
                        {
                            brushResourceKey = isFocused
                                ? VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundSelectedIdleFocusedBrush
                                : VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundSelectedIdleUnfocusedBrush;
                        }
                    }
                    else
                    {
                        if (isActionListOpen)
                        {
                            brushResourceKey = isFocused
                                ? VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundDeselectedHoveredFocusedBrush
                                : VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundDeselectedHoveredUnfocusedBrush;
                        }
                        else if (isFocused)
                        {
                            brushResourceKey = (isMouseOver || isMouseOverBackground)
                                ? VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundDeselectedHoveredFocusedBrush
                                : VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundDeselectedIdleFocusedBrush;
                        }
                        else
                        {
                            brushResourceKey = (isMouseOver || isMouseOverBackground)
                                ? VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundDeselectedHoveredUnfocusedBrush
                                : VideoOSResourceKeysInternal.VideoOSTreeViewItemBackgroundDeselectedIdleUnfocusedBrush;
                        }
                    }

                    return self.FindResource(brushResourceKey);
                }, nameof(TreeNodeBackgroundBrushConverter));

            public static IMultiValueConverter CommandActionListVisibilityConverter { get; } =
                new LambdaConverter5<ICollection, bool, bool, bool, bool>(
                    (actions, isOpen, isSelected, isMouseOver, isMouseOverBackground) =>
                    {
                        // Action buttons show only when the item has at least one action and is
                        // selected, hovered, or has its list open. An empty or null actions
                        // collection always hides them.
                        if (actions == null || actions.Count <= 0 || (!isOpen && !isMouseOver && !isMouseOverBackground && !isSelected))
                        {
                            return Visibility.Collapsed;
                        }

                        return Visibility.Visible;
                    }, nameof(CommandActionListVisibilityConverter));
        }

        /// <summary>
        /// Describes presentation style of tree nodes.
        /// </summary>
        public enum NodeAppearances
        {
            /// <summary>
            /// Nodes are of the standard tree view height.
            /// </summary>
            Tall,
            /// <summary>
            /// Nodes are of the reduced height.
            /// </summary>
            Normal
        }

        /// <summary>
        /// Describes alignment of action buttons.
        /// </summary>
        public enum ActionButtonAlignments
        {
            /// <summary>
            /// The action buttons are displayed from the left margin, i.e. votes higher the less free space there is within one tree view node.
            /// </summary>
            Left,
            /// <summary>
            /// The action buttons are displayed from the right margin, i.e. votes higher the more free space there is within one tree view node.
            /// </summary>
            Right
        }
    }
}
