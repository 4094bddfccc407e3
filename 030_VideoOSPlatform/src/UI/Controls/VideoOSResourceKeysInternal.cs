namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Keys of the internal themed resources, as constants instead of string literals. Each key is
    /// "VideoOSResourceKeysInternal" followed by the constant's name, like the literal keys the
    /// other controls look up.
    /// </summary>
    internal static class VideoOSResourceKeysInternal
    {
        public const string VideoOSTreeViewItemBackgroundDeselectedDisabledBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundDeselectedDisabledBrush";
        public const string VideoOSTreeViewItemBackgroundDeselectedHoveredFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundDeselectedHoveredFocusedBrush";
        public const string VideoOSTreeViewItemBackgroundDeselectedHoveredUnfocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundDeselectedHoveredUnfocusedBrush";
        public const string VideoOSTreeViewItemBackgroundDeselectedIdleFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundDeselectedIdleFocusedBrush";
        public const string VideoOSTreeViewItemBackgroundDeselectedIdleUnfocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundDeselectedIdleUnfocusedBrush";
        public const string VideoOSTreeViewItemBackgroundSelectedDisabledBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundSelectedDisabledBrush";
        public const string VideoOSTreeViewItemBackgroundSelectedHoveredFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundSelectedHoveredFocusedBrush";
        public const string VideoOSTreeViewItemBackgroundSelectedIdleFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundSelectedIdleFocusedBrush";
        public const string VideoOSTreeViewItemBackgroundSelectedIdleUnfocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemBackgroundSelectedIdleUnfocusedBrush";
        public const string VideoOSTreeViewItemIconAutoColorDeselectedDisabledBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorDeselectedDisabledBrush";
        public const string VideoOSTreeViewItemIconAutoColorDeselectedHoveredFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorDeselectedHoveredFocusedBrush";
        public const string VideoOSTreeViewItemIconAutoColorDeselectedHoveredUnfocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorDeselectedHoveredUnfocusedBrush";
        public const string VideoOSTreeViewItemIconAutoColorDeselectedIdleFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorDeselectedIdleFocusedBrush";
        public const string VideoOSTreeViewItemIconAutoColorDeselectedIdleUnfocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorDeselectedIdleUnfocusedBrush";
        public const string VideoOSTreeViewItemIconAutoColorSelectedDisabledBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorSelectedDisabledBrush";
        public const string VideoOSTreeViewItemIconAutoColorSelectedHoveredFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorSelectedHoveredFocusedBrush";
        public const string VideoOSTreeViewItemIconAutoColorSelectedIdleFocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorSelectedIdleFocusedBrush";
        public const string VideoOSTreeViewItemIconAutoColorSelectedIdleUnfocusedBrush = "VideoOSResourceKeysInternalVideoOSTreeViewItemIconAutoColorSelectedIdleUnfocusedBrush";
    }
}
