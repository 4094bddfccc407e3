using System;
using System.Windows.Forms;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// EventArgs containing data between the sender and the subscriber(s) of the same event
	/// </summary>
	public class SaveChangesEventArgs : EventArgs
	{
		/// <summary>
		/// Confirm property
		/// </summary>
		public bool Confirm { get; private set; }
		/// <summary>
		/// CancelEnabled property
		/// </summary>
		public bool CancelEnabled { get; private set; }
		/// <summary>
		/// DeletingCurrent property - on save
		/// </summary>
		public bool DeletingCurrent {get; private set;}
		/// <summary>
		/// ButtonPressed property
		/// </summary>
		public DialogResult ButtonPressed { get; set; }
		/// <summary>
		/// Response property
		/// </summary>
		public ResponseBase Response { get; set; }

		/// <summary>
		/// Arguments for the Save event handler SaveChanges.
		/// </summary>
		/// <param name="confirm">If true, then a confirmation is wanted when saved.</param>
		/// <param name="cancelEnabled">If true, then a question with ok/cancel options are prompted if there are changes and sent in return.If false, then a question with continue/stop options are sent in return </param>
		public SaveChangesEventArgs(bool confirm, bool cancelEnabled) : this(confirm, cancelEnabled, false) { }

		/// <summary>
		/// Arguments for the Save event handler SaveChanges.
		/// </summary>
		/// <param name="confirm">If true, then a confirmation is wanted when saved.</param>
		/// <param name="cancelEnabled">If true, then a question with ok/cancel options are prompted if there are changes and sent in return.If false, then a question with continue/stop options are sent in return </param>
		/// <param name="deletingCurrent">Use this if the save happens while deleting the current object</param>
		public SaveChangesEventArgs(bool confirm, bool cancelEnabled, bool deletingCurrent)
		{
			// Confirm, CancelEnabled and DeletingCurrent are fixed at construction. Handlers can
			// set only ButtonPressed and Response.
			Confirm = confirm;
			CancelEnabled = cancelEnabled;
			DeletingCurrent = deletingCurrent;
			// Starts at None. SaveChanges treats everything but Cancel as success, so an
			// unanswered request counts as saved.
			ButtonPressed = DialogResult.None;
			// Stays null unless a handler supplies a response.
			Response = null;
		}
	}

	/// <summary>
	/// EventArgs containing data between the sender and the subscriber(s) of the same event
	/// </summary>
	public class UndoChangesEventArgs : EventArgs
	{
		/// <summary>
		/// Confirm property
		/// </summary>
		public bool Confirm { get; private set; }

		/// <summary>
		/// Arguments for the Undo event handler UndoChanges.
		/// </summary>
		/// <param name="confirm"></param>
		public UndoChangesEventArgs(bool confirm)
		{
			// The parameterless UndoChanges always passes true here.
			Confirm = confirm;
		}
	}
}
