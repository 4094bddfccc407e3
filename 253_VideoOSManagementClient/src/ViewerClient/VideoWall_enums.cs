namespace VideoOS.Management.Client.ViewerClient
{
	/// <summary>
	/// Enumeration of AspectRatios
	/// </summary>
	public enum AspectRatio
	{
		/// <summary>
		/// Wide screen.
		/// </summary>
		Aspect16x9,
		/// <summary>
		/// Standard screen, width to height 4:3, so an image 1080 pixels high is 1440 wide, where
		/// 16:9 would make it 1920 wide. Members take implicit values, Aspect16x9 being 0 and this
		/// one 1. Reordering them or adding one above this changes which member an integer already
		/// stored or cast maps to.
		/// </summary>
		Aspect4x3
	}

	/// <summary>
	/// Describes when the monitor is actively assigned/linked to an element.  
	/// Linked: the monitor image always directly follows the element image.
	/// Independent: the monitor image won't change.
	/// </summary>
	public enum ElementInsertionMethod
	{
		/// <summary>
		/// Link insertion - the monitor image will directly follow the element image.
		/// </summary>
		Linked,
		/// <summary>
		/// Independent insertion - the monitor image won't change.
		/// </summary>
		Independent,
	}

	/// <summary>
	/// Enumeration of MonitorPermissionSets
	/// </summary>
	public enum MonitorPermissionSetValue
	{
		/// <summary>
		/// VideoWallPermissionSets.Read
		/// </summary>
		Read,

		/// <summary>
		/// VideoWallPermissionSets.Write
		/// </summary>
		Write,

		/// <summary>
		/// VideoWallPermissionSets.Delete
		/// </summary>
		Delete,

		/// <summary>
		/// VideoWallPermissionSets.ApplyLayout
		/// </summary>
		ApplyLayout
	}

	/// <summary>
	/// Describes how an existing preset layout should be
	/// transformed when importing a new layout into
	/// the existing preset.
	/// Preserve: existing camera elements will be kept.
	/// Clear: all elements will be removed.
	/// </summary>
	public enum PresetLayoutMethod
	{
		/// <summary>
		/// Keep existing camera elements.
		/// </summary>
		Preserve,
		/// <summary>
		/// Remove all elements.
		/// </summary>
		Clear
	}
	/// <summary>
	/// Enumeration of VideoWallPermissionSets
	/// </summary>
	public enum VideoWallPermissionSetValue
	{
		/// <summary>
		/// VideoWallPermissionSets.Read
		/// </summary>
		Read,
		/// <summary>
		/// VideoWallPermissionSets.Write
		/// </summary>
		Write,

		/// <summary>
		/// VideoWallPermissionSets.Delete
		/// </summary>
		Delete,

		/// <summary>
		/// VideoWallPermissionSets.CreateMonitor
		/// </summary>
		CreateMonitor,
		/// <summary>
		/// VideoWallPermissionSets.CreatePreset
		/// </summary>
		CreatePreset,

	}
	/// <summary>
	/// Enumeration of VideoWallPresetPermissionSets
	/// </summary>
	public enum VideoWallPresetPermissionSetValue
	{
		/// <summary>
		/// VideoWallPresetPermissionSets.Read
		/// </summary>
		Read,
		/// <summary>
		/// VideoWallPresetPermissionSets.Write
		/// </summary>
		Write,
		/// <summary>
		/// VideoWallPresetPermissionSets.Delete
		/// </summary>
		Delete,
		/// <summary>
		/// VideoWallPresetPermissionSets.Activate
		/// </summary>
		Activate
	}
	
	/// <summary>
	/// Enumeration of ViewPermissionSets for DRARIVELViews
	/// </summary>
	public enum ViewPermissionSetValue
	{
		/// <summary>
		/// ViewPermissionSets.Read
		/// </summary>
		Read,
		/// <summary>
		/// ViewPermissionSets.Write
		/// </summary>
		Write,
		/// <summary>
		/// ViewPermissionSets.Delete
		/// </summary>
		Delete,
	}
}
