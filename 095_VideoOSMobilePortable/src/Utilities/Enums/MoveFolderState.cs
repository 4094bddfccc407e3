namespace VideoOS.Mobile.Portable.Utilities.Enums {
    /// <summary>
    /// This Enumeration is equal to event progress percentage.
    /// </summary>
    public enum MoveFolderState
    {
        /// <summary>
        /// Move process waiting to start. (Execution Phase 2)
        /// </summary>
        Waiting = 0,

		/// <summary>
		/// 0% Move has started.
		/// </summary>
		Moving0Percent = 0,
		/// <summary>
		/// 25% First quartile reached.
		/// </summary>
		Moving25Percent = 25,
		/// <summary>
		/// 50% Second quartile reached.
		/// </summary>
		Moving50Percent = 50,
		/// <summary>
		/// 75% Third quartile reached.
		/// </summary>
		Moving75Percent = 75,
		/// <summary>
		/// 100% Move has ended.
		/// </summary>
		Moving100Percent = 100,
		/// <summary>
		/// 101% Move is complete.
		/// </summary>
		Moved = 101,
        /// <summary>
        /// 101% Move is complete. (Execution Phase 1)
        /// </summary>
        Ready = 101
    }
}
