namespace VideoOS.Central.ClientControl.ExceptionDialog
{
	#region Enumerations

	/// <summary>
	/// Specifies all available buttons you can show on the dialog box specified by the ExceptionDialog class. You can use these common sets through
	/// the Show method overload.
	/// </summary>
	public enum ExceptionDialogButtons
	{
		/// <summary>
		/// Shows an
		/// <b>OK</b> button.
		/// </summary>
		OK,
		/// <summary>
		/// Shows
		/// <b>OK</b> and
		/// <b>Cancel</b> buttons.
		/// </summary>
		OKCancel,
		/// <summary>
		/// Shows
		/// <b>Yes</b>,
		/// <b>No</b>, and
		/// <b>Cancel</b> buttons.
		/// </summary>
		YesNoCancel,
		/// <summary>
		/// Shows
		/// <b>Yes</b> and
		/// <b>No</b> buttons.
		/// </summary>
		YesNo,
		/// <summary>
		/// Shows
		/// <b>Abort</b>,
		/// <b>Retry</b>, and
		/// <b>Ignore</b> buttons.
		/// </summary>
		AbortRetryIgnore,
		/// <summary>
		/// Shows
		/// <b>Retry</b> and
		/// <b>Cancel</b> buttons.
		/// </summary>
		RetryCancel,
		/// <summary>
		/// Shows from 1 to 5 custom buttons.
		/// </summary>
		Custom
	}

	/// <summary>
	/// Specifies which button is the default button.
	/// </summary>
	public enum ExceptionDialogDefaultButton
	{
		/// <summary>
		/// Specifies the first button as a default button.
		/// </summary>
		Button1,
		/// <summary>
		/// Specifies the second button as a default button.
		/// </summary>
		Button2,
		/// <summary>
		/// Specifies the third button as a default button.
		/// </summary>
		Button3,
		/// <summary>
		/// Specifies the fourth button as a default button.
		/// </summary>
		Button4,
		/// <summary>
		/// Specifies the fifth button as a default button.
		/// </summary>
		Button5
	}

	/// <summary>
	/// Specifies all available symbols you can show on the dialog box.
	/// </summary>
	public enum ExceptionDialogSymbol
	{
		/// <summary>
		/// No symbol is shown.
		/// </summary>
		None,
		/// <summary>
		/// Warning message symbol.
		/// </summary>
		Warning,
		/// <summary>
		/// Information message symbol.
		/// </summary>
		Information,
		/// <summary>
		/// Stop message symbol.
		/// </summary>
		Stop,
		/// <summary>
		/// Error message symbol (same as Stop).
		/// </summary>
		Error = Stop,
		/// <summary>
		/// Exclamation message symbol.
		/// </summary>
		Exclamation = 4,
		/// <summary>
		/// Asterisk message symbol.
		/// </summary>
		Asterisk = 5,
		/// <summary>
		/// Question message symbol.
		/// </summary>
		Question = 6,
		/// <summary>
		/// Hand message symbol.
		/// </summary>
		Hand = 7
	}

	/// <summary>
	/// Specifies the dialog box's return value.
	/// </summary>
	public enum ExceptionDialogResult
	{
		/// <summary>
		/// No button was pressed.
		/// </summary>
		None,

		/// <summary>
		/// Button 1 was pressed. This is returned from the OK and Yes buttons.
		/// </summary>
		Button1,

		/// <summary>
		/// Button 2 was pressed. This is returned from the No, Abort, and Cancel buttons.
		/// </summary>
		Button2,

		/// <summary>
		/// Button 3 was pressed. This is returned from the Cancel, Retry, and Ignore buttons.
		/// </summary>
		Button3,

		/// <summary>
		/// Button 4 was pressed. This is returned if a custom button is pressed.
		/// </summary>
		Button4,

		/// <summary>
		/// Button 5 was pressed. This is returned if a custom button is pressed.
		/// </summary>
		Button5
	}
	#endregion // Enumerations

	#region Internal enumerations
	/// <summary>
	/// Values run from 0 to 3 without a Flags attribute, so All is a value of its own rather than
	/// the bitwise union of the others.
	/// </summary>
	internal enum AdvancedInfoType
	{
		/// <summary>
		/// Message is 0, the default value of an unassigned field of this type.
		/// </summary>
		Message,
		Data,
		StackTrace,
		/// <summary>
		/// Check for All by equality. Because Message is 0, ANDing values together cannot show
		/// which kinds are included.
		/// </summary>
		All
	}
	#endregion
}
