using System.Diagnostics.CodeAnalysis;

// WARNING: There is almost always no need to edit this file, and doing so will almost always result in incompatibilities between
//          old versions of your plugin and new versions of MeltaLio Smart Client

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// Selection mode options
    /// </summary>
    public enum SelectionModeOptions
    {
        /// <summary>
        /// Only one camera item can be selected.
        /// </summary>
        SingleSelect = 1,

        /// <summary>
        /// Only one camera item can be selected. Additionally invokes OnAutoClose selection after the set is changed.
        /// </summary>
        AutoCloseOnSelect = 2,

        /// <summary>
        /// Multiple camera item can be selected.
        /// </summary>
        MultiSelect = 3
    }
}
