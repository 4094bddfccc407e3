namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Class that maps SecurityActions to display names
    /// </summary>
    public class SecurityAction
    {
        /// <summary>
        /// The action id associated with the action
        /// </summary>
        public string ActionId { get; set; }

        /// <summary>
        /// The translated display name associated with the action
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityAction"/> class.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="displayName"></param>
        public SecurityAction(string actionId, string displayName)
        {
            // Both values are stored as given, with no null or empty check.
            ActionId = actionId;
            DisplayName = displayName;
        }
    }
}
