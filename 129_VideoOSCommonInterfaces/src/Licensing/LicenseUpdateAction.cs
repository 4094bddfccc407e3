namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// The action that has been performed on an object since last time the license object was updated.
    /// </summary>
    public enum LicenseUpdateAction
    {
        /// <summary>
        /// Values are explicit, so reordering members keeps each integer unchanged.
        /// </summary>
        None = 0,
        Insert = 1,
        Delete = 2,
        Update = 3,
        // Values the licence and connection code of the common integration (064) uses; appended so
        // that the numbers above stay.
        NoAction,
    }
}
