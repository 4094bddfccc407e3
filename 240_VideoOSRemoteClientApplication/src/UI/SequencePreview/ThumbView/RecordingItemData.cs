using System;
using System.ComponentModel;
using System.Windows;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    /// <summary>
    /// represents a holder of image for a recording. This is used to populate a collection of recordings to display in the sequence explorer
    /// </summary>
    class RecordingItemData : INotifyPropertyChanged
    {
        #region Member Variables

        /// <summary>
        /// camera id
        /// </summary>
        private Guid _cameraId;

        /// <summary>
        /// camera name
        /// </summary>
        private string _cameraName;

        /// <summary>
        /// request time that the image is captured
        /// </summary>
        private DateTime _requestTime;

        /// <summary>
        /// image date when it is saved into database
        /// </summary>
        private string _imageDate;

        /// <summary>
        /// image time when it is saved into database
        /// </summary>
        private string _imageTime;

        /// <summary>
        /// image time in DateTime when it is saved into database
        /// </summary>
        private DateTime _imageDateTime = DateTime.MinValue;

        /// <summary>
        /// image data
        /// </summary>
        private byte[] _imageData;


        /// <summary>
        /// bookmark headline. This is used for bookmark thumbnsils
        /// </summary>
        private string _bookmarkHeadline;

        /// <summary>
        /// bookmark reference. This is used for bookmark thumbnails
        /// </summary>
        private string _bookmarkReference;

        /// <summary>
        /// thumbnail visibility before the selected thumbnail
        /// </summary>
        private Visibility _beforeVisibility = Visibility.Collapsed;

        /// <summary>
        /// thumbnail visibility after the selected thumbnail
        /// </summary>
        private Visibility _afterVisibility = Visibility.Collapsed;

        /// <summary>
        /// thumbnail selection visibility
        /// </summary>
        private Visibility _selectedVisibility = Visibility.Collapsed;

        /// <summary>
        /// index of this thumbnail in the list, used for synchronize thumbnail selection between single view mode and playback mode (jogwheel)
        /// </summary>
        private int _index = int.MinValue;

        /// <summary>
        /// thumbnail id used for knowing when there was failure to read this thumbnail
        /// </summary>
        private Guid _errorId;

        private IEntry _iEntry;
        private IInterval _iInterval;

        #endregion

        #region Property Definitions

        /// <summary>
        /// Every setter from here on notifies unconditionally, even when the new value equals the
        /// old one.
        /// </summary>
        public Guid CameraId
        {
            get { return _cameraId; }
            set
            {
                _cameraId = value;
                NotifyPropertyChanged("CameraId");
            }
        }

        public DateTime RequestTime
        {
            get
            {
                    return _requestTime;
            }
            set
            {
                _requestTime = value;
                NotifyPropertyChanged("RequestTime");
            }
        }

        /// <summary>
        /// image time in DateTime when it is saved into database
        /// </summary>
        public DateTime ImageDateTime 
        { 
            // Unlike most properties here this raises no change notification, so a view bound to
            // it will not refresh when it is set; it stays DateTime.MinValue until assigned.
            get 
            { 
                return _imageDateTime; 
            } 
            set 
            { 
                _imageDateTime = value;
            } 
        }

        public string ImageTime
        {
            get
            {
                return _imageTime;
            }
            set
            {
                _imageTime = value;
                NotifyPropertyChanged("ImageTime");
            }
        }

        /// <summary>
        /// The array is stored by reference, so changes made to it later by the caller show up here
        /// without a notification.
        /// </summary>
        public byte[] ImageData
        {
            get
            {                    
                return _imageData;
            }
            set
            {
                    _imageData = value;
                    NotifyPropertyChanged("ImageData");
            }
        }

        public string CameraName
        {
            get
            {
                return _cameraName;
            }
            set
            {
                _cameraName = value;
                NotifyPropertyChanged("CameraName");
            }
        }

        public string ImageDate
        {
            get
            {
                return _imageDate;
            }
            set
            {
                _imageDate = value;
                NotifyPropertyChanged("ImageDate");
            }
        }

        /// <summary>
        /// gets or sets the bookmark headline
        /// </summary>
        /// <value>The bookmark headline</value>
        public string BookmarkHeadline
        {
            get
            {
                return _bookmarkHeadline;
            }
            set
            {
                _bookmarkHeadline = value;
                NotifyPropertyChanged("BookmarkHeadline");
            }
        }

        /// <summary>
        /// gets or sets the bookmark reference
        /// </summary>
        /// <value>The bookmark reference</value>
        public string BookmarkReference
        {
            get
            {
                return _bookmarkReference;
            }
            set
            {
                _bookmarkReference = value;
                NotifyPropertyChanged("BookmarkReference");
            }
        }

        /// <summary>
        /// gets or sets the before thumbnail visibility, this is used for updating the visibility in multithread application
        /// when images comes in random order
        /// </summary>
        /// <value>The visibility mode</value>
        public Visibility BeforeVisibility
        {
            get
            {
                return _beforeVisibility;
            }
            set
            {
                // Raises the change only when the value really differs, so repeated updates
                // arriving from several threads in random order do not redraw the view.
                if (_beforeVisibility != value)
                {
                    _beforeVisibility = value;
                    NotifyPropertyChanged("BeforeVisibility");
                }
            }
        }

        /// <summary>
        /// gets or sets the after thumbnail visibility, this is used for updating the visibility in multithread application
        /// when images comes in random order
        /// </summary>
        /// <value>The visibility mode</value>
        public Visibility AfterVisibility
        {
            get
            {
                return _afterVisibility;
            }
            set
            {
                // Same guard as BeforeVisibility: an unchanged value raises no notification.
                if (_afterVisibility != value)
                {
                    _afterVisibility = value;
                    NotifyPropertyChanged("AfterVisibility");
                }
            }
        }

        /// <summary>
        /// gets or sets the selected thumbnail visibility, this is used for updating the visibility in multithread application
        /// when images comes in random order
        /// </summary>
        /// <value>The visibility mode</value>
        public Visibility SelectedVisibility
        {
            get
            {
                return _selectedVisibility;
            }
            set
            {
                // Same guard as BeforeVisibility: an unchanged value raises no notification.
                if (_selectedVisibility != value)
                {
                    _selectedVisibility = value;
                    NotifyPropertyChanged("SelectedVisibility");
                }
            }
        }

        /// <summary>
        /// gets or sets index of this thumbnail in the list
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            // Raises no change notification; the value stays int.MinValue until a caller assigns a
            // position.
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// gets or sets id of this thumbnail
        /// </summary>
        public Guid ErrorId
        {
            get
            {
                return _errorId;
            }
            // Raises no change notification; it is compared by callers to tell whether an image
            // belongs to the current request.
            set
            {
                _errorId = value;
            }
        }

        /// <summary>
        /// gets or sets the IEntry of a multiplexed sequence that represent this recording item
        /// </summary>
        public IEntry IEntry
        {
            get
            {
                return _iEntry;
            }
            set
            {
                // Compares by reference, so assigning the same entry again does not notify the
                // view.
                if (_iEntry != value)
                {
                    _iEntry = value;
                    NotifyPropertyChanged("IEntry");
                }
            }
        }

        /// <summary>
        /// gets or sets the IInterval of a multiplexed sequence that represent this recording item
        /// </summary>
        public IInterval IInterval
        {
            get
            {
                return _iInterval;
            }
            // Raises no change notification, unlike IEntry.
            set
            {
                _iInterval = value;
            }
        }

        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingItemData"/> class.
        /// </summary>
        public RecordingItemData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingItemData"/> class.
        /// </summary>
        /// <param name="imageData">The image data.</param>
        /// <param name="errorId">The error id. This is used verify if the thumbnail image is belong to other requests</param>
        public RecordingItemData(byte[] imageData, Guid errorId)
        {
            // Only the image and error id are set; camera, times and bookmark text keep their
            // defaults.
            _imageData = imageData;
            _errorId = errorId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingItemData"/> class.
        /// </summary>
        /// <param name="cameraId">The camera id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="imageData">The image data.</param>
        /// <param name="imageDateInLocal">The image date in local.</param>
        /// <param name="imageTimeInLocal">The image time in local.</param>
        /// <param name="requestTime">The request time.</param>
        public RecordingItemData(Guid cameraId, string cameraName, byte[] imageData,string imageDateInLocal, string imageTimeInLocal, DateTime requestTime)
        {
            // Constructors assign the fields directly, so no PropertyChanged is raised during
            // construction.
            _cameraId = cameraId;
            _cameraName = cameraName;
            _imageData = imageData;
            _imageDate = imageDateInLocal;
            _imageTime = imageTimeInLocal;
            _requestTime = requestTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingItemData"/> class.
        /// </summary>
        /// <param name="cameraId">The camera id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="imageData">The image data.</param>
        /// <param name="imageDateInLocal">The image date in local.</param>
        /// <param name="imageTimeInLocal">The image time in local.</param>
        /// <param name="requestTime">The request time.</param>
        /// <param name="errorId">The error id. This is used verify if the thumbnail image is belong to other requests</param>
        public RecordingItemData(Guid cameraId, string cameraName, byte[] imageData, string imageDateInLocal, string imageTimeInLocal, DateTime requestTime, Guid errorId)
        {
            // Same as the six-argument constructor, plus the error id used to match the image with
            // its request.
            _cameraId = cameraId;
            _cameraName = cameraName;
            _imageData = imageData;
            _imageDate = imageDateInLocal;
            _imageTime = imageTimeInLocal;
            _requestTime = requestTime;
            _errorId = errorId;
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void NotifyPropertyChanged(string propertyName)
        {
             // Skips raising the event when no view has subscribed yet.
             if (PropertyChanged != null)
                  PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised with the property name as a string, so renaming a property must also change the
        /// matching string or bindings stop updating.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

  }
}
