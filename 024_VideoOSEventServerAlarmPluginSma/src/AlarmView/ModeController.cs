using System.ComponentModel;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Used to store and say what mode we are in, when using Live or Playback control modes
    /// </summary>
    public class ModeController : INotifyPropertyChanged
    {
        /// <summary>
        /// Use this in the Blob asking for the current mode
        /// </summary>
        public enum ViewMode { Alarm, Event };

        /// <summary>
        /// Starts as Alarm, the first enum value, until Mode is set.
        /// </summary>
        ViewMode _mode;
        /// <summary>
        /// The current mode we are either in Alarm or event mode
        /// </summary>
        public ViewMode Mode
        {
            get { return _mode; }
            set
            {
                // The setter raises PropertyChanged on every assignment, even when the value is
                // the same, so listeners reread the mode each time.
                _mode = value;
                //Tell the Blob that the mode has changed
                NotifyPropertyChanged("Mode");
            }
        }

        /// <summary>
        /// Starts as true. Like Mode, the setter notifies on every assignment.
        /// </summary>
        bool _disabledAllowed = true;
        /// <summary>
        /// Set disabledAllowed to true if you also wants to show the disabled columns
        /// </summary>
        public bool DisabledAllowed
        {
            get { return _disabledAllowed; }
            set { 
                _disabledAllowed = value;
                //Tell the Blob that the setting has changed
                NotifyPropertyChanged("DisabledAllowed");
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ModeController()
        {
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event used to notify the Gui eventing that a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the event mananger that the property has changed and should be reread
        /// </summary>
        /// <param name="propertyName"></param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Raising is skipped when nothing has subscribed.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
