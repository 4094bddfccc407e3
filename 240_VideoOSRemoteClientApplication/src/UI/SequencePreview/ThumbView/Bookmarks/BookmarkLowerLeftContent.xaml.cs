using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Bookmark;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Bookmarks
{
    public partial class BookmarkLowerLeftContent : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkLowerLeftContent" /> class.
        /// </summary>
        public BookmarkLowerLeftContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Time zone on instance
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            // Both properties pass straight through to the inner BookmarkDetails; nothing is
            // stored in this control.
            get { return _bookmarkDetails.TimeZone; }
            set { _bookmarkDetails.TimeZone = value; }
        }

        /// <summary>
        /// Display the thumbnail and text on instance
        /// </summary>
        public VideoOS.Shared.ServerAPI.Bookmark Bookmark
        {
            // Setting this hands the bookmark to BookmarkDetails, which shows it using the
            // TimeZone set above.
            get { return _bookmarkDetails.Bookmark; }
            set { _bookmarkDetails.Bookmark = value; }
        }
    }
}
