namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Represents Corporate help
    /// </summary>
    public interface ICorporateHelp
    {
        /// <summary>
        /// Shows the help topic.
        /// </summary>
        /// <param name="topicId">The topic id.</param>
        void ShowHelpTopic(string topicId);
        /// <summary>
        /// Shows the content help.
        /// </summary>
		void ShowContentHelp();
        /// <summary>
        /// Shows the find help.
        /// </summary>
		void ShowFindHelp();
        /// <summary>
        /// Shows the index help.
        /// </summary>
		void ShowIndexHelp();
    }
}
