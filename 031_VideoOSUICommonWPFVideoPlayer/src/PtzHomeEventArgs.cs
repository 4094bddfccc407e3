using System;

namespace VideoOS.UI.Common.WPF.VideoPlayer
{
    /// <summary>
    /// Carries no data; raising the event alone requests the home position.
    /// </summary>
    public sealed class PtzHomeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PtzHomeEventArgs" /> class.
        /// </summary>
        public PtzHomeEventArgs()
        {
        }
    }
}
