namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Help entry points for the administration tool. Topic ids are internal names passed through
    /// as they are, not display titles.
    /// </summary>
    public interface ICorporateHelp
    {
        /// <summary>
        /// Shows the help topic.
        /// </summary>
        /// <param name="internalTopicId">The internal topic id.</param>
        void ShowHelpTopic(string internalTopicId);

        /// <summary>
        /// Shows the content help.
        /// </summary>
        void ShowContentHelp();

        /// <summary>
        /// Shows the find help.
        /// </summary>
        void ShowFindHelp();
    }
}
