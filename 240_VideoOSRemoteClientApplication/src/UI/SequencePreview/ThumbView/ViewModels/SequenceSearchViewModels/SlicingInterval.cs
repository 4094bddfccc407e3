using System;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels
{
    /// <summary>
    /// Object representing slicing interval
    /// </summary>
    public class SlicingInterval : INotifyPropertyChanged
    {
        private string _name;
        /// <summary>
        /// The 30-second default is kept only by a constructor that does not assign the span; all
        /// shown constructors assign it.
        /// </summary>
        private TimeSpan _slicingTimeSpan = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Intervals are enabled by default; only the three-argument and four-argument constructors
        /// can disable one.
        /// </summary>
        private bool _isEnabled = true;
        private bool _isCustom;

        /// <summary>
        /// initializes a new instance of the <see cref="SlicingInterval"/> class.
        /// </summary>
        /// <param name="name">display name of the slicing interval</param>
        /// <param name="slicingTimeSpan">interval data</param>
        /// <param name="isEnabled">flag for enabled state of a MenuItem</param>
        /// <param name="isCustom">flag for custom slicing interval</param>
        public SlicingInterval(string name, TimeSpan slicingTimeSpan, bool isEnabled, bool isCustom)
        {
            _name = name;
            _slicingTimeSpan = slicingTimeSpan;
            _isEnabled = isEnabled;
            _isCustom = isCustom;
        }

        /// <summary>
        /// initializes a new instance of the <see cref="SlicingInterval"/> class.
        /// </summary>
        /// <param name="name">display name of the slicing interval</param>
        /// <param name="slicingTimeSpan">interval data</param>
        /// <param name="isEnabled">flag for enablement of a slicing interval</param>
        public SlicingInterval(string name, TimeSpan slicingTimeSpan, bool isEnabled) : this(name, slicingTimeSpan)
        {
            // Runs after the two-argument constructor, overriding its default enabled value.
            _isEnabled = isEnabled;
        }

        /// <summary>
        /// initializes a new instance of the <see cref="SlicingInterval"/> class.
        /// </summary>
        /// <param name="name">display name of the slicing interval</param>
        /// <param name="slicingTimeSpan">interval data</param>
        public SlicingInterval(string name, TimeSpan slicingTimeSpan)
        {
            _name = name;
            _slicingTimeSpan = slicingTimeSpan;
        }

        /// <summary>
        /// Gets or sets SlicingTimeSpan.
        /// </summary>
        /// <value>The slicing time span.</value>
        public TimeSpan SlicingTimeSpan
        {
            get { return _slicingTimeSpan; }

            set
            {
                // Setting an equal span raises no notification, so bound views are updated only on
                // a real change.
                if (_slicingTimeSpan != value)
                {
                    _slicingTimeSpan = value;
                    NotifyPropertyChanged("SlicingTimeSpan");
                }
            }
        }

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                // Ordinal string comparison; a null name is allowed and compares equal only to
                // null.
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsEnabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is custom.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is custom; otherwise, <c>false</c>.
        /// </value>
        public bool IsCustom
        {
            get
            {
                return _isCustom;
            }

            set
            {
                if (_isCustom != value)
                {
                    _isCustom = value;
                    NotifyPropertyChanged("IsCustom");
                }
            }
        }

        #region INotifyPropertyChanged members

        /// <summary>
        /// Occurred when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged members
    }
}
