namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// A sequence manager together with the task sequencer that reports its progress.
    /// </summary>
    public interface ISequenceManagerWrapper
    {
        ISequenceManager SequenceManager { get; set; }

        ITaskSequencer TaskSequencer { get; set; }
    }
}
