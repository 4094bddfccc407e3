/*
 * Holds ten on/off flags for a recording thumbnail's content: five Show flags choose which parts
 * appear and five Highlight flags mark parts to emphasise. Each setter stores its value in a
 * private field and then raises PropertyChanged with the property's own name, so a listener
 * watching that name reads the new value through the getter. The constructor registers the control
 * with the application's theme controller before the XAML content is built.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers
{
    public partial class RecordingItemContent : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the public properties; they start false, so nothing is shown or
        /// highlighted until a caller sets a flag.
        /// </summary>
        private bool _showCameraName;
        private bool _showTime;
        private bool _showBookmarkHeadline;
        private bool _showBookmarkReference;
        private bool _showSmartSearchRectangles;
        private bool _highlightCameraName;
        private bool _highlightTime;
        private bool _highlightDate;
        private bool _highlightBookmarkHeadline;
        private bool _highlightBookmarkReference;

        public RecordingItemContent()
        {
            // The control is registered with the theme controller before InitializeComponent runs,
            // so the registration happens before the XAML content exists.
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            InitializeComponent();
        }

        /// <summary>
        /// Each setter raises the notification even when the new value equals the old one, so
        /// listeners can be told of a change that left the value as it was.
        /// </summary>
        public bool ShowCameraName
        {
            get
            {
                return _showCameraName;
            }
            set
            {
                _showCameraName = value;
                // This string must match the property name exactly; if the property is renamed and
                // this literal is not, a listener keyed on the name misses the change.
                NotifyPropertyChanged("ShowCameraName");
            }
        }

        public bool ShowTime
        {
            get
            {
                return _showTime;
            }
            set
            {
                _showTime = value;
                NotifyPropertyChanged("ShowTime");
            }
        }

        public bool ShowBookmarkHeadline
        {
            get
            {
                return _showBookmarkHeadline;
            }
            set
            {
                _showBookmarkHeadline = value;
                NotifyPropertyChanged("ShowBookmarkHeadline");
            }
        }

        public bool ShowBookmarkReference
        {
            get
            {
                return _showBookmarkReference;
            }
            set
            {
                _showBookmarkReference = value;
                NotifyPropertyChanged("ShowBookmarkReference");
            }
        }

        public bool ShowSmartSearchRectangles
        {
            get
            {
                return _showSmartSearchRectangles;
            }
            set
            {
                _showSmartSearchRectangles = value;
                NotifyPropertyChanged("ShowSmartSearchRectangles");
            }
        }

        public bool HighlightCameraName
        {
            get
            {
                return _highlightCameraName;
            }
            set
            {
                _highlightCameraName = value;
                NotifyPropertyChanged("HighlightCameraName");
            }
        }

        public bool HighlightTime
        {
            get
            {
                return _highlightTime;
            }
            set
            {
                _highlightTime = value;
                NotifyPropertyChanged("HighlightTime");
            }
        }

        public bool HighlightDate
        {
            get
            {
                return _highlightDate;
            }
            set
            {
                _highlightDate = value;
                NotifyPropertyChanged("HighlightDate");
            }
        }

        public bool HighlightBookmarkHeadline
        {
            get
            {
                return _highlightBookmarkHeadline;
            }
            set
            {
                _highlightBookmarkHeadline = value;
                NotifyPropertyChanged("HighlightBookmarkHeadline");
            }
        }

        public bool HighlightBookmarkReference
        {
            get
            {
                return _highlightBookmarkReference;
            }
            set
            {
                _highlightBookmarkReference = value;
                NotifyPropertyChanged("HighlightBookmarkReference");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name when at least one handler is subscribed; with
        /// none, the call does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means the null check and the call see the same
            // handler list, even if the last handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
