namespace VideoOS.Platform.EventsData
{
    /// <summary>
    /// Event data for a changed item.
    /// </summary>
    internal interface IEventChangedData<T>
    {
        /// <summary>
        /// An item was updated with the concrete item payload.
        /// </summary>
        T RelatedItem { get; set; }

        /// <summary>
        /// The action that hapened on the <see cref="RelatedItem"/>.
        /// </summary>
        string Action { get; set; }
    }

    /// <summary>
    /// Valid actions for <see cref="IEventChangedData{T}.Action" />
    /// </summary>
    public static class ChangedEventDataActions
    {
        /// <summary>
        /// The action applied to the item stating the items have been updated in the Configuration APIs.
        /// </summary>
        public const string ActionUpdated = "updated";

        /// <summary>
        /// The action applied to the item stating the items have been deleted in the Configuration APIs.
        /// </summary>
        public const string ActionDeleted = "deleted";

        /// <summary>
        /// The action applied to the item stating the items have been created in the Configuration APIs.
        /// </summary>
        public const string ActionCreated = "created";
    }
}
