using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls.TreeView.Internal
{
  /// <summary>
  /// The tree inside a <see cref="VideoOSTreeView"/>. Its item containers are
  /// <see cref="CustomTreeViewItem"/>s bound to the data through the item property names of the
  /// owning tree, and it reports the width of its viewport for the node layout.
  /// </summary>
  internal class CustomTreeView : System.Windows.Controls.TreeView
  {
    private static readonly DependencyPropertyKey ScrollViewerViewportWidthPropertyKey = DependencyProperty.RegisterReadOnly(
      nameof(ScrollViewerViewportWidth), typeof(double), typeof(CustomTreeView), new PropertyMetadata(0.0));

    internal static readonly DependencyProperty ScrollViewerViewportWidthProperty = ScrollViewerViewportWidthPropertyKey.DependencyProperty;

    private ScrollViewer _scrollViewer;

    /// <summary>
    /// The tree that owns this one; set before items are shown.
    /// </summary>
    internal VideoOSTreeView VideoOSTreeView { get; set; }

    /// <summary>
    /// The width of the area the nodes are shown in.
    /// </summary>
    public double ScrollViewerViewportWidth
    {
      get => (double)GetValue(ScrollViewerViewportWidthProperty);
      private set => SetValue(ScrollViewerViewportWidthPropertyKey, value);
    }

    public override void OnApplyTemplate()
    {
      if (_scrollViewer != null)
      {
        _scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
      }

      base.OnApplyTemplate();

      _scrollViewer = this.FindDescendant<ScrollViewer>();
      if (_scrollViewer != null)
      {
        _scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
        ScrollViewerViewportWidth = _scrollViewer.ViewportWidth;
      }
    }

    /// <summary>
    /// How far right of the left edge of the tree's content the element is, that is, how deep it
    /// is indented; 0 when the element is not shown in this tree.
    /// </summary>
    internal double GetHorizontalOffsetFromContentContainer(FrameworkElement element)
    {
      Visual contentContainer = _scrollViewer?.Content as Visual ?? this;
      if (element == null || !contentContainer.IsAncestorOf(element))
      {
        return 0.0;
      }

      return element.TransformToAncestor(contentContainer).Transform(new Point(0, 0)).X;
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      return new CustomTreeViewItem(VideoOSTreeView);
    }

    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is CustomTreeViewItem;
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      base.PrepareContainerForItemOverride(element, item);

      var customTreeViewItem = (CustomTreeViewItem)element;
      customTreeViewItem.SetupListeners();
      customTreeViewItem.SetupBindings();
    }

    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      base.ClearContainerForItemOverride(element, item);
      ((CustomTreeViewItem)element).RemoveListeners();
    }

    private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      ScrollViewerViewportWidth = _scrollViewer.ViewportWidth;
    }
  }
}
