namespace VideoOS.Common
{
	/// <summary>
	/// Control types on login configuration dialog
	/// </summary>
	public enum DialogLoginControls
	{
		///<summary>None</summary>
		None = 0,
		///<summary>ServerAddress</summary>
		ServerAddress = 1,
		///<summary>UserName</summary>
		UserName = 2,
		///<summary>Password</summary>
		Password = 3,
	}

	/// <summary>
	/// Load or Update
	/// </summary>
	public enum SettingsLoadMethod
	{
		///<summary>Reload</summary>
		Reload = 0,
		///<summary>Update</summary>
		Update = 1,
		///<summary>Merge into the existing settings</summary>
		Merge = 2,
		///<summary>Load over the settings that the classes hold by default</summary>
		DefaultToClasses = 3,
		///<summary>Add new settings and change existing ones</summary>
		AddOrClear = 4,
	}
}

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// The values are plain numbers, not bit flags. Examples: Warning is 6, not Question (4)
    /// combined with another flag, and Information is 8.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum WpfMessageBoxImage : int
    {
        /// <summary>
        /// These numbers are kept as written because callers may convert them directly to and from
        /// int.
        /// </summary>
        None = 0,
        Error = 1,
        Question = 4,
        Warning = 6,
        Information = 8,
        // A value the front page's login (194) uses; a number of its own.
        Success = 9
    }
}
