/*
 * Resource key identifiers for styling: a nested class holds a style key string, and
 * VideoOSInternalResourceKeys gives each internal resource an explicit number, grouped in blocks
 * of one hundred, with 1 for the about dialog, 101 to 123 for the timeline and 201 for tags.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.UI.Controls
{
    internal static class VideoOSBase
    {
        /// <summary>
        /// Reached as VideoOSBase.VideoOSBaseInternals.StyleKey; both classes are internal and hold
        /// only this string.
        /// </summary>
        internal static class VideoOSBaseInternals
        {
            public const string StyleKey = "VideoOSBaseStyleKey";
        }
    }

    /// <summary>
    /// This enum should be used instead of string literals when using
    /// Smart Client's VideoOSInternalResourceKeys class
    /// </summary>
    public enum VideoOSInternalResourceKeys
    {
        SmartClientAboutDialogBackgroundBrush = 1,

        // 'Timeline'
        TimelineLineBackgroundBrush = 101,
        /// <summary>
        /// Values are explicit, so moving lines changes nothing, while changing a number changes
        /// the key every compiled caller holds; the next unused timeline number is 124.
        /// </summary>
        TimelineSequenceSourceVisualAppearanceFillTopLineLowZOrderBrush = 102,
        TimelineSequenceSourceVisualAppearanceFillTopLineHighZOrderBrush = 103,
        TimelineSequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush = 104,
        TimelineSequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush = 105,
        TimelineSequenceSourceVisualAppearanceFillExtraZOrder1Brush = 106,
        TimelineSequenceSourceVisualAppearanceFillExtraZOrder2Brush = 107,
        TimelineLivePlaybackToggleControlBackgroundBrush = 108,
        TimelineLivePlaybackToggleControlSelectedBackgroundBrush = 109,
        TimelineLivePlaybackToggleControlBackgroundDisabledBrush = 110,
        TimelineLivePlaybackToggleControlSelectedBackgroundDisabledBrush = 111,
        TimelineTimeRulerBaselineBrush = 112,
        TimelineTimeRulerTickMarksPrimaryBrush = 113,
        TimelineTimeRulerTickMarksSecondaryBrush = 114,
        TimelinePlayheadBackgroundBrush = 115,
        TimelineTimeSelectionExcludedAreaOverlayBrush = 116,
        TimelineTracksFadeInBrush = 117,
        TimelineTracksFadeOutBrush = 118,
        TimelineSelectionControlsBrush = 119,
        TimelineSelectionBookmarkBrush = 120,
        TimelineSelectionInfoBackgroundBrush = 121,
        TimelineDialogSeparatorLineBrush = 122,
        TimelineLabelsBackgroundBrush = 123,

        // 'Tag'
        TagBackgroundBrush = 201
    }
}
