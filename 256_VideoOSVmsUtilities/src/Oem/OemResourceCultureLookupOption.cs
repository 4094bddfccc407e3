namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Indicates if only an exact culture match should be used or if should 
    /// fallback to a parent culture.
    /// </summary>
    public enum OemResourceCultureLookupOption
    {
        /// <summary>
        /// Only return exact culture resource match if one exists
        /// </summary>
        Exact,
        /// <summary>
        /// Look for exact culture first, then fall back to parent culture matas.
        /// </summary>
        ExactThenParent
    }
}
