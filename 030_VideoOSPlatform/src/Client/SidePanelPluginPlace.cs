using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// The panel in which a side panel plugin is placed.
    /// </summary>
    [Obsolete("This is a deprecated enumeration.")]
    public enum SidePanelPluginPlace
    {
        /// <summary>The live panel.</summary>
        LivePanel,
        /// <summary>The playback panel.</summary>
        PlaybackPanel,
        /// <summary>The setup panel.</summary>
        SetupPanel,
        /// <summary>Not defined.</summary>
        Undefined,
    }
}
