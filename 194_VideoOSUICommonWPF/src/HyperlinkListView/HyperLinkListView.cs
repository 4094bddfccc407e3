using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.HyperlinkListView
{
    /// <summary>
    /// A list of links, one for each <see cref="HyperlinkListViewData"/> of its ItemsSource; a click on one raises HyperlinkClickedEvent.
    /// </summary>
    public class HyperLinkListView : ItemsControl
    {
        public event EventHandler<HyperlinkClickedArgs> HyperlinkClickedEvent;

        public HyperLinkListView()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(nameof(HyperlinkListViewData.Text)));
            text.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            text.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            text.SetValue(FrameworkElement.MarginProperty, new Thickness(2));
            text.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler((sender, e) =>
                OnHyperlinkClicked(((FrameworkElement)sender).DataContext as HyperlinkListViewData)));
            ItemTemplate = new DataTemplate(typeof(HyperlinkListViewData)) { VisualTree = text };
        }

        /// <summary>
        /// Raises HyperlinkClickedEvent for the given link.
        /// </summary>
        public void OnHyperlinkClicked(HyperlinkListViewData link)
        {
            HyperlinkClickedEvent?.Invoke(this, new HyperlinkClickedArgs(link));
        }
    }
}
