/*
 * A user control that exposes the bookmark filter defined in its XAML. It re-raises the search
 * button click as `UpdateButtonClickEvent`, with itself as the sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Bookmarks
{
    public partial class BookmarkLowerRightContent : UserControl
    {
        public event RoutedEventHandler UpdateButtonClickEvent;

        public BookmarkLowerRightContent()
        {
            InitializeComponent();
        }

        public Bookmark.BookmarkFilter BookmarkFilter => _bookmarkFilter;

        private void _searchButton_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers, the click does nothing.
            if (UpdateButtonClickEvent != null)
                UpdateButtonClickEvent(this, new RoutedEventArgs());
        }
    }
}
