namespace VideoOS.UI.Common.WPF.TimelineLegacy
{
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Contains all timline styles
    /// </summary>
    public interface ITimelineStyles
    {
        /// <summary>
        /// Forward to containing element
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <returns></returns>
        object FindResource(object resourceKey);

        /// <summary>
        /// Forward to containing element
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <returns></returns>
        object TryFindResource(object resourceKey);

        #region SlowerButtonImage

        /// <summary>
        ///  Gets / sets timeline playback forward button image
        /// </summary>
        BitmapImage TimelinePlaybackForwardButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline playback backward button image
        /// </summary>
        BitmapImage TimelinePlaybackBackwardButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline playback pause button image
        /// </summary>
        BitmapImage TimelinePlaybackPauseButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline navigate previous button image
        /// </summary>
        BitmapImage TimelineNavigatePreviousButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline navigate next button image
        /// </summary>
        BitmapImage TimelineNavigateNextButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline navigate first button image
        /// </summary>
        BitmapImage TimelineNavigateFirstButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline navigate last button image
        /// </summary>
        BitmapImage TimelineNavigateLastButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline navigate previous sequence button image
        /// </summary>
        BitmapImage TimelineNavigatePreviousSequenceButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline navigate next sequence button image
        /// </summary>
        BitmapImage TimelineNavigateNextSequenceButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline setup button image
        /// </summary>
        BitmapImage TimelineSetupButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline playback normal speed button image
        /// </summary>
        BitmapImage TimelineNormalPlaybackSpeedButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline time selection toggle buttons divider image
        /// </summary>
        BitmapImage TimelineControlsDividerImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline time selection toggle mode buttons image
        /// </summary>
        BitmapImage TimelineTimeSelectionToggleModeButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets timeline time selection set time button image
        /// </summary>
        BitmapImage TimelineTimeSelectionSetTimeButtonImage { get; set; }

        /// <summary>
        ///  Gets / sets from marker image if out of scope to left
        /// </summary>
        BitmapImage TimelineTimeSelectionMarkerFromOutOfScopeLeftImage { get; set; }

        /// <summary>
        ///  Gets / sets center marker image if out of scope to left
        /// </summary>
        BitmapImage TimelineTimeSelectionMarkerCenterOutOfScopeLeftImage { get; set; }

        /// <summary>
        ///  Gets / sets to marker image if out of scope to left
        /// </summary>
        BitmapImage TimelineTimeSelectionMarkerToOutOfScopeLeftImage { get; set; }

        /// <summary>
        ///  Gets / sets from marker image if out of scope to right
        /// </summary>
        BitmapImage TimelineTimeSelectionMarkerFromOutOfScopeRightImage { get; set; }

        /// <summary>
        ///  Gets / sets center marker image if out of scope to right
        /// </summary>
        BitmapImage TimelineTimeSelectionMarkerCenterOutOfScopeRightImage { get; set; }

        /// <summary>
        ///  Gets / sets to marker image if out of scope to right
        /// </summary>
        BitmapImage TimelineTimeSelectionMarkerToOutOfScopeRightImage { get; set; }

        #endregion SlowerButtonImage

        #region Timeline colors

        /// <summary>
        /// Gets / sets timeline primary foreground color
        /// </summary>
        Color TimelinePrimaryForegroundColor { get; set; }

        /// <summary>
        /// Gets / sets timeline time tick marks color. This color is used for both primary and secondary time tick marks.
        /// When the brush has an alpha-value the ticks are painted smaller and are semi-transparent.
        /// </summary>
        Color TimelineTimeTickMarksColor { get; set; }

        /// <summary>
        /// Gets / sets timelines background brush
        /// </summary>
        Brush TimelineTimelinesBackgroundBrush { get; set; }

        /// <summary>
        /// Gets / sets sequence source lower Z order background brush
        /// </summary>
        Brush TimelineSequenceSourceVisualAppearanceFillTopLineLowZOrderBrush { get; set; }

        /// <summary>
        /// Gets / sets sequence source higher Z order background brush
        /// </summary>
        Brush TimelineSequenceSourceVisualAppearanceFillTopLineHighZOrderBrush { get; set; }

        /// <summary>
        /// Gets / sets sequence source lower Z order background brush
        /// </summary>
        Brush TimelineSequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush { get; set; }

        /// <summary>
        /// Gets / sets sequence source higher Z order background brush
        /// </summary>
        Brush TimelineSequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush { get; set; }

        /// <summary>
        /// Gets / sets timeline sequence source visual appearance marker image
        /// </summary>
        BitmapImage TimelineSequenceSourceVisualAppearanceMarkerImage { get; set; }

        /// <summary>
        /// The first brush to overlay when displaying sequences with depth
        /// </summary>
        Brush TimelineSequenceSourceVisualAppearanceFillExtraZOrder1Brush { get; set; }

        /// <summary>
        /// The second brush to overlay when displaying sequences with depth
        /// </summary>
        Brush TimelineSequenceSourceVisualAppearanceFillExtraZOrder2Brush { get; set; }

        /// <summary>
        /// Gets / sets timeline time selection excluded area overlay brush
        /// </summary>
        Brush TimelineTimeSelectionExcludedAreaOverlayBrush { get; set; }

        /// <summary>
        /// Gets / sets background gradient begin color
        /// </summary>
        Color TimelineBackgroundGradientBeginColor { get; set; }

        /// <summary>
        /// Gets / sets background gradient middle color
        /// </summary>
        Color TimelineBackgroundGradientMiddleColor { get; set; }

        /// <summary>
        /// Gets / sets background gradient end color
        /// </summary>
        Color TimelineBackgroundGradientEndColor { get; set; }

        /// <summary>
        /// Gets / sets timeline time selection marker begin gradient color
        /// </summary>
        Color TimelineTimeSelectionMarkerGradientBeginColor { get; set; }

        /// <summary>
        /// Gets / sets timeline time selection marker end gradient color
        /// </summary>
        Color TimelineTimeSelectionMarkerGradientEndColor { get; set; }

        /// <summary>
        /// Gets / sets timeline labels background brush
        /// </summary>
        Brush TimelineTimelineLabelBackgroundBrush { get; set; }

        /// <summary>
        /// Gets / sets timeline labels foreground brush
        /// </summary>
        Brush TimelineTimelineLabelForegroundBrush { get; set; }

        /// <summary>
        /// Gets / sets timeline time selection info background brush
        /// </summary>
        Brush TimelineTimeSelectionInfoBackgroundBrush { get; set; }

        /// <summary>
        /// Gets / sets timeline time selection info foreground brush
        /// </summary>
        Brush TimelineTimeSelectionInfoForegroundBrush { get; set; }

        /// <summary>
        /// Gets / sets timeline time selection info border brush
        /// </summary>
        Brush TimelineTimeSelectionInfoBorderBrush { get; set; }

        #endregion Timeline colors

        #region Brushes

        /// <summary>
        /// Gets / sets timeline popup background brush
        /// </summary>
        Brush TimelinePopupBackgroundBrush { get; set; }

        /// <summary>
        /// Gets / sets timeline's popup window border brush
        /// </summary>
        Brush TimelinePopupBorderBrush { get; set; }

        /// <summary>
        /// Gets / sets timeline popup foreground brush
        /// </summary>
        Brush TimelinePopupForegroundBrush { get; set; }

        #endregion Brushes

        #region Colors

        /// <summary>
        /// Gets / sets timeline popup separator color
        /// </summary>
        Color TimelinePopupSeparatorColor { get; set; }

        #endregion Colors

        #region images

        /// <summary>
        /// Gets / sets timeline popup close button image
        /// </summary>
        BitmapImage TimelinePopupCloseButtonImage { get; set; }

        #endregion images

        #region Control Templates

        /// <summary>
        /// Gets / sets timeline sliders thumb slider
        /// </summary>
        ControlTemplate TimelineSliderThumbTemplate { get; set; }

        /// <summary>
        /// Gets / sets timeline slider background image
        /// </summary>
        BitmapImage TimelineSliderBackgroundImage { get; set; }

        /// <summary>
        /// Gets / sets timeline slider repeat button left template
        /// </summary>
        ControlTemplate TimelineSliderRepeatButtonLeftTemplate { get; set; }

        /// <summary>
        /// Gets / sets timeline slider repeat button right template
        /// </summary>
        ControlTemplate TimelineSliderRepeatButtonRightTemplate { get; set; }

        /// <summary>
        /// Gets / sets timeline playback sliders thumb slider
        /// </summary>
        ControlTemplate TimelinePlaybackSliderThumbTemplate { get; set; }

        /// <summary>
        /// Gets / sets timeline playback slider background image
        /// </summary>
        BitmapImage TimelinePlaybackSliderBackgroundImage { get; set; }

        /// <summary>
        /// Gets / sets timeline playback slider repeat button left template
        /// </summary>
        ControlTemplate TimelinePlaybackSliderRepeatButtonLeftTemplate { get; set; }

        /// <summary>
        /// Gets / sets timeline playback slider repeat button right template
        /// </summary>
        ControlTemplate TimelinePlaybackSliderRepeatButtonRightTemplate { get; set; }

        #endregion Control Templates
    }
}
