using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Describes the type of plugin.
    /// </summary>
    public enum ToolbarPluginType
    {
        /// <summary>
        /// It is a clickable button with performs an action
        /// </summary>
        Action,
        /// <summary>
        /// It is a Button embedded with a user interface
        /// </summary>
        UserControl,
        /// <summary>
        /// It is a toggle button
        /// </summary>
        Toggle,
        /// <summary>
        /// It is a hold button
        /// </summary>
        Hold,
    }

    /// <summary>
    /// Determine how your plugin will act when being part of the overflow part of the toolbar
    /// </summary>
    public enum ToolbarPluginOverflowMode
    {
        /// <summary>
        /// This plugin will never be in the overflow
        /// </summary>
        NeverInOverflow,
        /// <summary>
        /// This plugins will forcefully be in the overflow area only.
        /// </summary>
        AlwaysInOverflow,
        /// <summary>
        /// This plugin will be part as needed.
        /// </summary>
        AsNeeded
    }
}
