/*
 * A row item for a WPF recordings grid. It raises PropertyChanged whenever one of its display
 * texts, its thumbnail bytes or one of its visibility flags actually changes value. Every
 * visibility flag starts Collapsed, so a new item shows no section until the caller turns one on.
 * Index, Entry and the three DateTime values are plain properties that raise no notification, so
 * bound views won't refresh when they change; displayed times go through the Text properties. Each
 * notifying setter compares first, so assigning the current value raises nothing.
 */
using System;
using System.ComponentModel;
using VideoOS.UI.Common.Data.SequenceRetriever;
using System.Windows; //Visibility

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls.WPF
{
    internal class RecordingItemData : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised synchronously on whichever thread calls a setter, so setters called off the UI
        /// thread notify bindings from that thread.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #region visibility properties

        private Visibility _contentSequenseSimpleVisibility = Visibility.Collapsed;
        private Visibility _contentSequenseDetailsVisibility = Visibility.Collapsed;
        private Visibility _contentBookmarkSimpleVisibility = Visibility.Collapsed;
        private Visibility _contentBookmarkDetailsVisibility = Visibility.Collapsed;
        private Visibility _contentThumbnailVisibility = Visibility.Collapsed;
        private Visibility _loadingVisibility = Visibility.Collapsed;
        private Visibility _beforeVisibility = Visibility.Collapsed;
        private Visibility _afterVisibility = Visibility.Collapsed;
        private Visibility _selectedVisibility = Visibility.Collapsed;

        /// <summary>
        /// Index is the only value set at construction; all texts and the thumbnail start null.
        /// </summary>
        public RecordingItemData(int index)
        {
            Index = index;
        }

        // Raises the PropertyChanged event
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copying to a local first means an unsubscribe on another thread, between the null
            // check and the call, cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region properties for rows in grid
        // NOTE: NEVER set the Index after the grid has been opened
        public int Index { get; set; }
        /// <summary>
        /// An IEntry from the sequence retriever namespace; setting it raises no change
        /// notification.
        /// </summary>
        public IEntry Entry { get; set; }
        /// <summary>
        /// Raw times are kept next to the formatted texts; changing one does not update its text,
        /// which callers set separately.
        /// </summary>
        public DateTime BeginTime { get; set; }
        public DateTime TriggerTime { get; set; }
        public DateTime EndTime { get; set; }

        private string _beginTimeText;
        public string BeginTimeText
        {
            get
            {
                return _beginTimeText;
            }
            set
            {
                // String != compares contents, so setting an equal string, or null over null,
                // raises nothing.
                if (_beginTimeText != value)
                {
                    _beginTimeText = value;
                    // The name literal must match the property name exactly, or bindings on the
                    // property will not refresh.
                    NotifyPropertyChanged("BeginTimeText");
                }
            }
        }

        private string _triggerTimeText;
        public string TriggerTimeText
        {
            get
            {
                return _triggerTimeText;
            }
            set
            {
                if (_triggerTimeText != value)
                {
                    _triggerTimeText = value;
                    NotifyPropertyChanged("TriggerTimeText");
                }
            }
        }

        private string _endTimeText;
        public string EndTimeText
        {
            get
            {
                return _endTimeText;
            }
            set
            {
                if (_endTimeText != value)
                {
                    _endTimeText = value;
                    NotifyPropertyChanged("EndTimeText");
                }
            }
        }

        private string _headlineText;
        public string HeadlineText
        {
            get
            {
                return _headlineText;
            }
            set
            {
                if (_headlineText != value)
                {
                    _headlineText = value;
                    NotifyPropertyChanged("HeadlineText");
                }
            }
        }

        private string _bookmarkHeaderText;
        public string BookmarkHeaderText
        {
            get
            {
                return _bookmarkHeaderText;
            }
            set
            {
                if (_bookmarkHeaderText != value)
                {
                    _bookmarkHeaderText = value;
                    NotifyPropertyChanged("BookmarkHeaderText");
                }
            }
        }

        private string _bookmarkDescriptionText;
        public string BookmarkDescriptionText
        {
            get
            {
                return _bookmarkDescriptionText;
            }
            set
            {
                if (_bookmarkDescriptionText != value)
                {
                    _bookmarkDescriptionText = value;
                    NotifyPropertyChanged("BookmarkDescriptionText");
                }
            }
        }

        /// <summary>
        /// Holds the thumbnail as raw bytes; this class does not decode them.
        /// </summary>
        private Byte[] _thumbnailData;
        public Byte[] ThumbnailData
        {
            get
            {
                return _thumbnailData;
            }
            set
            {
                // For arrays != compares references: a new array with the same bytes raises the
                // event, while changing bytes inside the current array raises nothing.
                if (_thumbnailData != value)
                {
                    _thumbnailData = value;
                    NotifyPropertyChanged("ThumbnailData");
                }
            }
        }

        /// <summary>
        /// Simple and details variants exist for both sequence and bookmark content. The item does
        /// not keep them exclusive, so whoever sets them decides which combination shows.
        /// </summary>
        public Visibility ContentSequenseSimpleVisibility
        {
            get
            {
                return _contentSequenseSimpleVisibility;
            }
            set
            {
                // Visibility is an enum, so this compares values; e.g. setting Collapsed on a new
                // item raises nothing, because Collapsed is already the default.
                if (_contentSequenseSimpleVisibility != value)
                {
                    _contentSequenseSimpleVisibility = value;
                    NotifyPropertyChanged("ContentSequenseSimpleVisibility");
                }
            }
        }
        public Visibility ContentSequenseDetailsVisibility
        {
            get
            {
                return _contentSequenseDetailsVisibility;
            }
            set
            {
                if (_contentSequenseDetailsVisibility != value)
                {
                    _contentSequenseDetailsVisibility = value;
                    NotifyPropertyChanged("ContentSequenseDetailsVisibility");
                }
            }
        }
        public Visibility ContentBookmarkSimpleVisibility
        {
            get
            {
                return _contentBookmarkSimpleVisibility;
            }
            set
            {
                if (_contentBookmarkSimpleVisibility != value)
                {
                    _contentBookmarkSimpleVisibility = value;
                    NotifyPropertyChanged("ContentBookmarkSimpleVisibility");
                }
            }
        }
        public Visibility ContentBookmarkDetailsVisibility
        {
            get
            {
                return _contentBookmarkDetailsVisibility;
            }
            set
            {
                if (_contentBookmarkDetailsVisibility != value)
                {
                    _contentBookmarkDetailsVisibility = value;
                    NotifyPropertyChanged("ContentBookmarkDetailsVisibility");
                }
            }
        }
        public Visibility ContentThumbnailVisibility
        {
            get
            {
                return _contentThumbnailVisibility;
            }
            set
            {
                if (_contentThumbnailVisibility != value)
                {
                    _contentThumbnailVisibility = value;
                    NotifyPropertyChanged("ContentThumbnailVisibility");
                }
            }
        }

        /// <summary>
        /// These four flags are stored and notified independently of the content flags; nothing
        /// here turns one off when another turns on.
        /// </summary>
        public Visibility LoadingVisibility
        {
            get
            {
                return _loadingVisibility;
            }
            set
            {
                if (_loadingVisibility != value)
                {
                    _loadingVisibility = value;
                    NotifyPropertyChanged("LoadingVisibility");
                }
            }
        }

        public Visibility BeforeVisibility
        {
            get
            {
                return _beforeVisibility;
            }
            set
            {
                if (_beforeVisibility != value)
                {
                    _beforeVisibility = value;
                    NotifyPropertyChanged("BeforeVisibility");
                }
            }
        }

        public Visibility AfterVisibility
        {
            get
            {
                return _afterVisibility;
            }
            set
            {
                if (_afterVisibility != value)
                {
                    _afterVisibility = value;
                    NotifyPropertyChanged("AfterVisibility");
                }
            }
        }

        public Visibility SelectedVisibility
        {
            get
            {
                return _selectedVisibility;
            }
            set
            {
                if (_selectedVisibility != value)
                {
                    _selectedVisibility = value;
                    NotifyPropertyChanged("SelectedVisibility");
                }
            }
        }

        #endregion properties for rows in grid
    }
}
