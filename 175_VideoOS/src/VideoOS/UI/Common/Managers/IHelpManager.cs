namespace VideoOS.UI.Common.Managers
{
    /// <summary>
    /// Used bye Client Help Manager
    /// </summary>
    public interface IHelpManager
    {
        /// <summary>
        /// Show specified Help
        /// </summary>
        /// <param name="tagID"></param>
        void ShowHelp(int tagID);
    }
}
