using System;
using System.ComponentModel;
using System.Globalization;

namespace VideoOS.UI.Common.WPF.SuppressStatus
{
    /// <summary>
    /// An observable suppress status item, i.e. an item which can be observed that it changed value.
    /// </summary>
    public class ObservableSuppressStatusItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Notify a value changed for one of the variables.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Store the suppress status item.
        /// </summary>
        private SuppressStatusListItem _suppressStatusItem;

        /// <summary>
        /// Store the server id.
        /// </summary>
        private object _serverId;

        /// <summary>
        /// Store the update id. It is used when refreshing the data and items might have deleted.
        /// </summary>
        private Guid _updateId;

        /// <summary>
        /// Gets the source for this item.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public string Source
        {
            // Reads through the wrapped item, so it follows whatever item the SuppressStatusItem
            // setter last stored.
            get
            {
                return _suppressStatusItem.SourceName;
            }
        }

        /// <summary>
        /// Gets the time for this item.
        /// </summary>
        /// <value>
        /// The time.
        /// </value>
        public string Time
        {
            // Recomputed from the current UTC clock on every get, so the shown remaining time
            // changes on screen only when PropertyChanged is raised for "Time".
            get
            {
                string retVal;
                // The item Time is UTC, so it is compared with DateTime.UtcNow and not local time.
                TimeSpan timeSpan = _suppressStatusItem.Time - DateTime.UtcNow;
                // The day part is shown only from one whole day upward: 1 day 2:03:04 gives
                // "1.02:03:04", and 2:03:04 gives "02:03:04".
                if (timeSpan.TotalDays >= 1)
                {
                    retVal = timeSpan.ToString("d\\.hh\\:mm\\:ss", CultureInfo.CurrentCulture);
                }
                else
                {
                    retVal = timeSpan.ToString("hh\\:mm\\:ss", CultureInfo.CurrentCulture);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets and sets the suppress status item value.
        /// </summary>
        /// <value>
        /// The suppress status item.
        /// </value>
        public SuppressStatusListItem SuppressStatusItem
        {
            get
            {
                return _suppressStatusItem;
            }
            set
            {
                // Replacing the item changes both displayed columns, so both names are raised
                // below for the bound list to re-read them.
                _suppressStatusItem = value;

                NotifyPropertyChanged("Time");
                NotifyPropertyChanged("Source");
            }
        }

        /// <summary>
        /// Gets the server id for this item.
        /// </summary>
        /// <value>
        /// The server id.
        /// </value>
        public object ServerId
        {
            get
            {
                return _serverId;
            }
        }

        /// <summary>
        /// Gets and sets the update id for this item. 
        /// The update id is used to determine which items should be updated and which items should be deleted when refreshing the content.
        /// </summary>
        /// <value>
        /// The update id.
        /// </value>
        public Guid UpdateId
        {
            get
            {
                return _updateId;
            }
            // The window's Update stamps this with the Guid of the current refresh, and items left
            // with an older Guid are removed.
            set
            {
                _updateId = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableSuppressStatusItem"/> class.
        /// </summary>
        /// <param name="suppressStatusItem">The suppress status item.</param>
        /// <param name="serverId">The server id.</param>
        public ObservableSuppressStatusItem(SuppressStatusListItem suppressStatusItem, object serverId)
        {
            _serverId = serverId;
            _suppressStatusItem = suppressStatusItem;
        }

        /// <summary>
        /// Notifies a property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
