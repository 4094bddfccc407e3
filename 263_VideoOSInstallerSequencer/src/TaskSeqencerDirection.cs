namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// The order in which a TaskSequencerSuite counts its progress: forward for installation,
    /// backward for removal.
    /// </summary>
    public enum TaskSeqencerDirection
    {
        Forward,
        Backward,
    }
}
