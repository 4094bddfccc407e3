using VideoOS.Mobile.Management;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
	/// <summary>
	/// Mode in which a panel is opened; UpstreamUserControl shows its match button only in Edit.
	/// </summary>
	public enum Mode
	{
		Add,
		Edit,
        AutomaticAdd,
        // The newer panels name adding a server CreateNew; Simple is the server control hosted alone in a form.
        CreateNew = Add,
        Simple
    }

	/// <summary>
	/// What the server control asks of every tab panel when it closes or clears.
	/// </summary>
	public interface IBaseUserControl
	{
		void ClearContent();
		void Deinit();
	}

	/// <summary>
	/// Contract for settings panels: FillContent loads from an item, UpdateItem writes edits back
	/// to it.
	/// </summary>
	internal interface IUserControl : IBaseUserControl
	{
		event System.EventHandler ConfigurationChangedByUser;
		bool ValidateData();
		void FillContent(Item item);
		void UpdateItem(Item item);
		void InitDefaultValues();
		IServerParams ServerParams { get; set; }
		IParentUserControl ParentUserControl { get; set; }
		void OnActivated();
		void OnDeactivated();
	}

    /// <summary>
    /// Identifies the server, passed to operations such as camera matching.
    /// </summary>
    public interface IServerParams
    {
       System.Guid ServerId { get;  }
    }

    /// <summary>
    /// States when ChangeFolderForm.
    /// </summary>
    public enum ChangeFolderStates
	{
        /// <summary>
        /// Equals to the 'after failure' and 'before processing retry or new operation' state.
        /// </summary>
		Change,

        /// <summary>
        /// Checking if anything is running state.
        /// </summary>
        Waiting,

        /// <summary>
        /// Ongoing state.
        /// </summary>
		Processing,

        /// <summary>
        /// Mobile Server is unreachable.
        /// </summary>
		Unreachable,
	}
}
