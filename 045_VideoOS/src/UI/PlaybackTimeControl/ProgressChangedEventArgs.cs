/*
 * Event data holding one float progress value, set once in the constructor; the private setter
 * keeps it read-only for subscribers.
 */
using System;

namespace VideoOS.UI.PlaybackTimeControl
{
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(float progress)
        {
            Progress = progress;            
        }

        
        /// <summary>
        /// Progress value
        /// </summary>
        public float Progress { get; private set; }        
    }
}
