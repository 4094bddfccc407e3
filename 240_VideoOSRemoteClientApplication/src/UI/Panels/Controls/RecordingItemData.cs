using System;
using System.ComponentModel;
using System.Windows;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
	/// <summary>
	/// Container for a data item being displayed in the recordings control.
	/// </summary>
	internal class RecordingItemData : INotifyPropertyChanged
	{
		/// <summary>
		/// Every setter below raises this only when the value actually changes, so assigning the
		/// same value does not refresh bindings.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Index of item in list.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Entry data being displayed.
		/// </summary>
		public VideoOS.UI.Common.Data.SequenceRetriever.IEntry Entry { get; set; }

		/// <summary>
		/// Begin time of entry.
		/// </summary>
		public DateTime BeginTime { get; set; }

		/// <summary>
		/// Trigger time of entry.
		/// </summary>
		public DateTime TriggerTime { get; set; }

		/// <summary>
		/// End time of entry.
		/// </summary>
		public DateTime EndTime { get; set; }

		private string _beginTimeText;

		/// <summary>
		/// Backing store for human readable text rendering of the BeginTime.
		/// </summary>
		public string BeginTimeText
		{
			get
			{
				return _beginTimeText;
			}

			set
			{
				if (_beginTimeText != value)
				{
					_beginTimeText = value;
					NotifyPropertyChanged("BeginTimeText");
				}
			}
		}

		private string _triggerTimeText;

		/// <summary>
		/// Backing store for human readable text rendering of the TriggerTime.
		/// </summary>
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

		/// <summary>
		/// Backing store for human readable text rendering of the EndTime.
		/// </summary>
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

		/// <summary>
		/// Backing store for human readable text rendering of the Headline.
		/// </summary>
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

		/// <summary>
		/// Backing store for human readable text rendering of the Header.
		/// </summary>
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

		/// <summary>
		/// Backing store for human readable text rendering of the Description.
		/// </summary>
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

		private byte[] _thumbnailData;

		/// <summary>
		/// Backing store for thumbnail data.
		/// </summary>
		public byte[] ThumbnailData
		{
			get
			{
				return _thumbnailData;
			}

			set
			{
				// The array is compared by reference, so changing bytes inside the same array
				// raises no notification.
				if (_thumbnailData != value)
				{
					_thumbnailData = value;
					NotifyPropertyChanged("ThumbnailData");
				}
			}
		}

		/// <summary>
		/// All visibility properties start collapsed, so nothing shows until the owner sets them.
		/// </summary>
		private Visibility _contentSequenseSimpleVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
		public Visibility ContentSequenseSimpleVisibility
		{
			get
			{
				return _contentSequenseSimpleVisibility;
			}

			set
			{
				if (_contentSequenseSimpleVisibility != value)
				{
					_contentSequenseSimpleVisibility = value;
					NotifyPropertyChanged("ContentSequenseSimpleVisibility");
				}
			}
		}

		private Visibility _contentSequenseDetailsVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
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

		private Visibility _contentBookmarkSimpleVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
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

		private Visibility _contentBookmarkDetailsVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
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

		private Visibility _contentThumbnailVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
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

		private Visibility _loadingVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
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

		private Visibility _beforeVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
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

		private Visibility _afterVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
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

		private Visibility _selectedVisibility = Visibility.Collapsed;

		/// <summary>
		/// Used for data binding visibility of content.
		/// </summary>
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
		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingItemData"/> class.
		/// </summary>
		/// <param name="index">Index of item.</param>
		public RecordingItemData(int index)
		{
			// The index is fixed at construction and used as the item's position in the list.
			Index = index;
		}

		protected void NotifyPropertyChanged(string propertyName)
		{
			// The event is checked for subscribers before being raised because there may be none.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
