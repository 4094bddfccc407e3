/*
 * Pairs a video wall Monitor with the View shown on it and a number. The constructor sets all
 * three through private setters, so they cannot change from outside after creation.
 */
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Data.VideoWall;


namespace VideoOS.RemoteClient.Application.Data
{
    /// <summary>
    /// Data class to store information about monitor view
    /// </summary>
    public class MonitorViewData
    {
        private Monitor _monitor;
        private View _view;
        private int _number;

        /// <summary>
        /// No argument is checked, so a null monitor or view is stored as given.
        /// </summary>
        public MonitorViewData(Monitor monitor, View view, int number)
        {
            Monitor = monitor;
            View = view;
            Number = number;
        }

        public Monitor Monitor 
        { 
            get { return _monitor; }
            private set { _monitor = value; }
        }

        public View View
        {
            get { return _view; }

            private set { _view = value; }
        }

        public int Number
        {
            get { return _number; }

            private set { _number = value; }
        }
    }
}
