using System;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    /// <summary>
    /// Lets a view model ask its view to act (bring itself into view, take focus...): the view listens to
    /// <see cref="CommandTriggered"/>, the view model calls <see cref="TriggerCommand"/>.
    /// </summary>
    public class CommandTrigger
    {
        public event EventHandler CommandTriggered;

        public void TriggerCommand()
        {
            CommandTriggered?.Invoke(this, EventArgs.Empty);
        }
    }
}
