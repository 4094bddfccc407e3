using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.SearchTab
{
    /// <summary>
    /// Control to display the search tabs in the timeline.
    /// </summary>
    public partial class SearchTabs : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Dependency property binding to access the item height of the tab control.
        /// </summary>
        public static readonly DependencyProperty TabItemsHeightProperty = DependencyProperty.Register("TabItemsHeight", typeof(double), typeof(SearchTabs));

        /// <summary>
        /// Delegate when a search tab is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="TabChangedEventArgs"/> instance containing the event data.</param>
        internal delegate void TabChangedHandler(object sender, TabChangedEventArgs args);

        /// <summary>
        /// Occurs when the search tab has been changed.
        /// </summary>
        internal event TabChangedHandler TabChangedEvent;
        
        private void FireTabChangedEvent(object sender, TabChangedEventArgs args)
        {
            if (TabChangedEvent != null)
            {
                TabChangedEvent(sender, args);
            }
        }

        /// <summary>
        /// Gets or sets the height of the tab control items. This is useful for positioning the slider to the correct height.
        /// </summary>
        /// <value>
        /// The height of the tab control items.
        /// </value>
        public double TabItemsHeight
        {
            get { return (double)GetValue(TabItemsHeightProperty); }
            set { SetValue(TabItemsHeightProperty, value); }
        }

        private bool _firstTime = true;

        /// <summary>
        /// initializes a new instance of the <see cref="SearchTabs"/> class.
        /// </summary>
        public SearchTabs()
        {
            InitializeComponent();
        }

        internal void Close()
        {
            // Only the first visual child path is searched, so this finds the presenter of the
            // selected tab content.
            var content = FindDirectVisualChild<ContentPresenter>(_tabControl as DependencyObject);
            if (content != null)
            {
                if (VisualTreeHelper.GetChildrenCount(content) > 0)
                {
                    // Only the first child of the presenter is disposed, and only when it
                    // implements IDisposable.
                    var disposable = VisualTreeHelper.GetChild(content, 0) as IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        private TChildItem FindDirectVisualChild<TChildItem>(DependencyObject obj) where TChildItem : DependencyObject
        {
            if (VisualTreeHelper.GetChildrenCount(obj) > 0)
            {
                DependencyObject firstChild = VisualTreeHelper.GetChild(obj, 0);
                // Depth-first along first children only; sibling branches are never searched, and
                // null is returned on reaching a leaf.
                if (firstChild != null && firstChild is TChildItem)
                {
                    return firstChild as TChildItem;
                }
                else
                {
                    TChildItem childOfChild = FindDirectVisualChild<TChildItem>(firstChild);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private void TabControlMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles from nested selectors such as combo boxes inside tabs;
            // checking OriginalSource keeps those from being reported as tab changes.
            if (e.OriginalSource is TabControl && e.AddedItems != null && e.AddedItems.Count > 0)
            {
                FireTabChangedEvent(sender, new TabChangedEventArgs(e.AddedItems[0]));
            }
        }

        private void TabControl_Loaded(object sender, RoutedEventArgs e)
        {
            var item = sender as TabControl;
            if (item != null)
            {
                //get first item, calculate height using ActualHeight
                TabItem firstTab = item.GetDescendants<TabItem>().FirstOrDefault();
                // Loaded can fire again when the control is re-attached; the height is taken only
                // once, and only after layout gives the first tab a nonzero height.
                if (firstTab != null && _firstTime && firstTab.ActualHeight > 0)
                {
                    // Exposed so the slider can be positioned under the tab headers.
                    TabItemsHeight = firstTab.ActualHeight;
                    _firstTime = false;
                }
            }
        }
    }

    internal class TabChangedEventArgs : EventArgs
    {
        private object _selectedTab; 
        public TabChangedEventArgs(object selectedTab)
        {
            _selectedTab = selectedTab;
        }

        public object SelectedTab
        {
            get { return _selectedTab; }
        }
    }

    
}
