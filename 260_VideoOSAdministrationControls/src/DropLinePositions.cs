using System;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Possible drop locations in a node
    /// </summary>
    [Flags]
    public enum DropLinePositions
    {
        /// <summary>
        /// No trop positions
        /// </summary>
        None = 0,
        /// <summary>
        /// Drop position on the same node
        /// </summary>
        OnNode = 1,
        /// <summary>
        /// Drop position above node
        /// </summary>
        AboveNode = 2,
        /// <summary>
        /// Drop position below node
        /// </summary>
        BelowNode = 4,
        /// <summary>
        /// All combines every single drop position, giving 7. None is 0 and matches nothing when a
        /// value is masked with &amp;.
        /// </summary>
        All = (OnNode | BelowNode | AboveNode)
    }
}
