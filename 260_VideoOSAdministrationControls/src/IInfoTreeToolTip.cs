namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Interface add tooltip to a node in infotree
    /// </summary>
    public interface IInfoTreeToolTip
    {
        /// <summary>
        /// Tooltip to be shown in the tree for current node
        /// </summary>
        string ToolTip { get; }
    }
}
