using System;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
	/// <summary>
	/// Class describes the progress arguments used when a new progress value should be informed to listeners.
	/// </summary>
	public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Current progress value between 0 - 100
        /// </summary>
        public int Progress;

        /// <summary>
        /// Creates a new instances of this class.
        /// </summary>
        public ProgressEventArgs(int progress)
        {
            // Stored as given; values outside 0–100 are not clamped here.
            Progress = progress;
        }
    }
}
