using System;

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// Class containing the event arguments used by the Action EventHandler.
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
		public string Action { get; set; }

		/// <summary>
		/// The action name is stored as given, with no null or empty check.
		/// </summary>
		public ActionEventArgs(string action)
		{
			Action = action;
		}
    }
}
