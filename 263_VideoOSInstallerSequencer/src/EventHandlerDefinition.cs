using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// EventHandler for the Action event.
    /// </summary>
    /// <param name="sender">Object issuing the event.</param>
    /// <param name="e">ActionEventArgs data.</param>
    public delegate void ActionEventHandler(object sender, ActionEventArgs e);

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    public delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
