using System;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Description of HelpRequestedEventArgs
    /// </summary>
    public class HelpRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Id of help lookup
        /// </summary>
        public int TagID { get; private set; }

        /// <summary>
        /// Control generating event or null
        /// </summary>
        public Control RequestingControl { get; private set; }

        /// <summary>
        /// The constructor with all arguments
        /// </summary>
        /// <param name="tagID"></param>
        /// <param name="requestingControl"></param>
        public HelpRequestedEventArgs(int tagID, Control requestingControl)
        {
            // RequestingControl may be null; ConnectionModel passes its control field, which is
            // null after Close.
            TagID = tagID;
            RequestingControl = requestingControl;
        }

        /// <summary>
        /// The constructor without Control argument
        /// </summary>
        /// <param name="tagID"></param>
        public HelpRequestedEventArgs(int tagID)
        {
            // With this constructor RequestingControl stays null.
            TagID = tagID;
        }
    }
}
