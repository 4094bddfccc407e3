namespace TinyIoC
{
	/// <summary>
	///     What to do if a named resolution fails
	/// </summary>
	public enum NamedResolutionFailureActions
	{
		/// <summary>
		/// Attempt unnamed resolution
		/// </summary>
		AttemptUnnamedResolution = 0,

		/// <summary>
		/// Fail resolution
		/// </summary>
		Fail = 1,
	}

	 /// <summary>
    /// What to do if a resolution attempt fails
    /// </summary>
    /// <remarks>
    /// Used by many methods, default to Fail for safety reasons
    /// (So if nothing is explicitly passed we don't get an
    /// unregistered type being automatically registered)
    /// </remarks>
    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// Attempt to resolve type, even if the type isn't registered.
        /// 
        /// Registered types/options will always take priority.
        /// </summary>
        AttemptResolve = 0,

        /// <summary>
        /// Fail resolution if type not explicitly registered
        /// </summary>
        Fail = 1,

        /// <summary>
        /// Attempt to resolve unregistered type if requested type is generic
        /// and either the type itself or at least one of its generic arguments is registered.
        /// </summary>
        GenericsOnly = 2
    }
}
