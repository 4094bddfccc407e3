using System.Windows;
using System.ComponentModel;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Class to store a server
    /// </summary>
    public class ServerFilterListData : DependencyObject, INotifyPropertyChanged
    {
        private Item _server;
        /// <summary>
        /// New servers start inside the filter.
        /// </summary>
        private bool _inFilter = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="server"></param>
        public ServerFilterListData(Item server)
        {
            _server = server;
        }

        /// <summary>
        /// The ServerId
        /// </summary>
        public VideoOS.Platform.ServerId ServerId
        {
            get
            {
                // Returns null when the server or its FQID is missing, so filter code must allow a
                // null ServerId.
                if (_server != null && _server.FQID != null)
                    return _server.FQID.ServerId;
                return null;
            }
        }

        /// <summary>
        /// Get the underlying server
        /// </summary>
        public Item Server
        {
            get { return _server; }
        }

        /// <summary>
        /// Get the accually server name
        /// </summary>
        public string Name
        {
            // Unlike ServerId, this does not guard against a null server and throws in that case.
            get { return _server.Name; }
        }

        /// <summary>
        /// Is it in use for the filtering
        /// </summary>
        public bool InFilter
        {
            get { return _inFilter; }
            set
            {
                // The event is raised only on a real change, so setting the same value from a
                // binding does not echo back.
                if (_inFilter != value)
                {
                    _inFilter = value;
                    NotifyPropertyChanged("InFilter");
                }
            }
        }

        /// <summary>
        /// Property changed handling
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies that a property changed
        /// </summary>
        /// <param name="propertyName">Name of property</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
