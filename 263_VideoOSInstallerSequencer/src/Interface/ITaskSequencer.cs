#region

using VideoOS.Installer.Common;

#endregion

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    ///     Enables a sequencer (Install, Uninstall, Modify, Rollback) to fire off notifications.
    /// </summary>
    public interface ITaskSequencer
    {
        /// <summary>
        ///     CurrentProgress event.
        /// </summary>
        event ProgressEventHandler CurrentProgress;

        /// <summary>
        ///     OverallProgress event.
        /// </summary>
        event ProgressEventHandler OverallProgress;

        /// <summary>
        ///     MessageChanged event.
        /// </summary>
        event MessageEventHandler MessageChanged;

        /// <summary>
        ///     ActionChanged event.
        /// </summary>
        event ActionEventHandler ActionChanged;

        /// <summary>
        ///     UpdateCurrentProgress
        /// </summary>
        /// <param name="current"></param>
        /// <param name="maximum"></param>
        void UpdateCurrentProgress(int current, int maximum);

        /// <summary>
        ///     UpdateOverallProgress
        /// </summary>
        /// <param name="current"></param>
        /// <param name="maximum"></param>
        void UpdateOverallProgress(int current, int maximum);

        /// <summary>
        ///     UpdateMessage
        /// </summary>
        /// <param name="message"></param>
        void UpdateMessage(string message);

        /// <summary>
        ///     UpdateAction
        /// </summary>
        /// <param name="action"></param>
        void UpdateAction(string action);

        /// <summary>
        ///     EnsureResults
        /// </summary>
        void EnsureResults();

        /// <summary>
        ///     The suite of tasks that the sequencer runs and reports on.
        /// </summary>
        TaskSequencerSuite TaskSuite { get; set; }
    }
}
