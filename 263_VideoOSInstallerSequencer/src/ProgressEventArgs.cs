using System; 

namespace VideoOS.Installer.Sequencer
{
    public class ProgressEventArgs : EventArgs
    {        
        /// <summary>
        /// Gets the current progress.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Upper bound that Value is measured against.
        /// </summary>
        public int Maximum { get; set; }

        /// <summary>
        /// Provides data about a progress change.
        /// </summary>
        /// <param name="value">Gets the current progress.</param>
        /// <param name="maximum">The maximum progress value.</param>
        public ProgressEventArgs(int value, int maximum)
        {
            Value = value;
            Maximum = maximum;
        }
    }
}
