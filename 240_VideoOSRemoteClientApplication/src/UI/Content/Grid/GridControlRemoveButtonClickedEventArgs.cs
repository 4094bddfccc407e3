using System;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Event args for the removal of a grid control
    /// </summary>
    public class GridControlRemoveButtonClickedEventArgs : EventArgs
    {
        /// <summary>
        /// grid index
        /// </summary>
        protected int _index;

        /// <summary>
        /// GridControlRemoveButtonClickedEventArgs initialization
        /// </summary>
        /// <param name="index"></param>
        public GridControlRemoveButtonClickedEventArgs(int index)
        {
            _index = index;
        }

        /// <summary>
        /// grid index
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            // Settable, so a handler can change the index that later handlers on the same event
            // see.
            set
            {
                _index = value;
            }
        }
    }
}
