/*
 * A user control that shows one bookmark by setting a private wrapper object as its DataContext.
 * Assigning Bookmark builds a new wrapper, which formats the header and the begin, end and trigger
 * times into strings for the control's time zone. Reference, user and description are read
 * directly from the bookmark and return empty strings when it is null. The formatted strings are
 * computed once and cached. So a change to the control's TimeZone reassigns the same bookmark,
 * which rebuilds the wrapper and replaces the DataContext, and the bindings then pick up the new
 * text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.DateTimeHelper;
using SharedBookmark = VideoOS.Shared.ServerAPI.Bookmark;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    /// <summary>
    /// UserControl that presents the details of a <see cref="VideoOS.Shared.ServerAPI.Bookmark"/>.
    /// </summary>
    public partial class BookmarkDetails : UserControl
    {
        /// <summary>
        /// Replaced on every Bookmark assignment and every TimeZone change, and used as the
        /// DataContext.
        /// </summary>
        private BookmarkDataContext _bookmarkDataContext;

        public TimeZoneInfo TimeZone
        {
            get
            {
                return _timeZone;
            }
            set
            {
                // Zones are compared by Id, so assigning a different object with the same Id does
                // nothing. A null value throws here because Id is read from it.
                if (_timeZone.Id != value.Id)
                {
                    _timeZone = value;

                    // propagate
                    if (_bookmarkDataContext != null)
                    {
                        // The wrapper class has no change notification, so a fresh wrapper and
                        // DataContext are the way to refresh the displayed times. Before any
                        // bookmark is assigned, only the zone is stored.
                        Bookmark = _bookmarkDataContext.Bookmark;
                    }
                }
            }
        }
        /// <summary>
        /// Defaults to the machine's local zone until a caller sets another one.
        /// </summary>
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;

        #region Construction
        public BookmarkDetails()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Property to set or get the <see cref="VideoOS.Shared.ServerAPI.Bookmark"/> object that you want to present.
        /// </summary>
        public SharedBookmark Bookmark
        {
            get
            {
                // Returns null until a bookmark has been assigned.
                if (_bookmarkDataContext == null)
                {
                    return null;
                }
                return _bookmarkDataContext.Bookmark;
            }
            set
            {
                // A null bookmark is accepted. The wrapper then shows empty strings for every
                // field except the header, which stays at its empty initial value.
                _bookmarkDataContext = new BookmarkDataContext(value);
                // The wrapper's constructor formats in the local zone, and this assignment
                // reformats only when the control's zone Id differs. For example, with the control
                // set to UTC on a machine in another zone, the strings are formatted twice; with
                // the local zone, only once.
                _bookmarkDataContext.TimeZone = TimeZone;
                DataContext = _bookmarkDataContext;
            }
        }

        private class BookmarkDataContext
        {
            private SharedBookmark _bookmark;

            public TimeZoneInfo TimeZone
            {
                get
                {
                    return _timeZone;
                }
                set
                {
                    // An unchanged Id skips reformatting. Any real change recomputes every cached
                    // string.
                    if (_timeZone.Id != value.Id)
                    {
                        _timeZone = value;

                        // We have to update the strings as well...
                        FormatTimeStrings();
                    }
                }
            }

            public SharedBookmark Bookmark
            {
                get { return _bookmark; }
            }

            public string Reference
            {
                get
                {
                    if (_bookmark == null)
                    {
                        return "";
                    }
                    return _bookmark.Reference;
                }
            }

            public string User
            {
                get
                {
                    if (_bookmark == null)
                    {
                        return "";
                    }
                    return _bookmark.User;
                }
            }

            /// <summary>
            /// TimeTrigged, TimeBegin, TimeEnd and Header return cached text that only
            /// FormatTimeStrings updates.
            /// </summary>
            public string TimeTrigged
            {
                get
                {
                    return _timeTrigged;
                }

            }

            public string TimeBegin
            {
                get
                {
                    return _timeBegin;
                }

            }
            public string TimeEnd
            {
                get
                {
                    return _timeEnd;
                }

            }
            public string Header
            {
                get
                {
                    return _header;
                }

            }

            public string Description
            {
                get
                {
                    if (_bookmark == null)
                    {
                        return "";
                    }
                    return _bookmark.Description;
                }

            }
            private String _timeTrigged = "";
            private String _timeBegin = "";
            private String _timeEnd = "";
            private String _header = "";
            private TimeZoneInfo _timeZone = TimeZoneInfo.Local;

            /// <summary>
            /// The bookmark is fixed for the life of the wrapper. A different bookmark needs a new
            /// wrapper.
            /// </summary>
            public BookmarkDataContext(SharedBookmark bookmark)
            {
                _bookmark = bookmark;
                FormatTimeStrings();
            }

            internal void FormatTimeStrings()
            {
                if (_bookmark != null)
                {
                    // The header is passed through BookmarkUtils.FormatUtcTimeInString with the
                    // current zone, so it is recomputed on a zone change together with the times.
                    _header = BookmarkUtils.FormatUtcTimeInString(_bookmark.Header, TimeZone);
                    // Each time is converted to the current zone and formatted with the "G"
                    // pattern.
                    _timeTrigged = DateTimeFormatter.ConvertAndFormat("G", TimeZone, _bookmark.TimeTrigged);
                    _timeBegin = DateTimeFormatter.ConvertAndFormat("G", TimeZone, _bookmark.TimeBegin);
                    _timeEnd = DateTimeFormatter.ConvertAndFormat("G", TimeZone, _bookmark.TimeEnd);
                }
                else
                {
                    // Because the bookmark never changes after construction, this branch sees only
                    // the initial empty values, and the header keeps its initial empty string.
                    _timeTrigged = "";
                    _timeBegin = "";
                    _timeEnd = "";
                }
            }
        }
    }
}
