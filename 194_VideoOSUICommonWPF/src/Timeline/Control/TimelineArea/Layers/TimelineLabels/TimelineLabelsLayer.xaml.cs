/*
 * Code-behind for a timeline layer that shows labels for the upper and lower timelines and a
 * legend button whose popup lists what each fill or marker means. It binds to a
 * TimelineLabelsLayerModel and fills that model from AppearanceAndBehaviourController settings.
 * Init subscribes to the controller's PropertyChanged and Close removes that subscription. The
 * Loaded event and relevant property changes run UpdateControls, which sets label visibility, text
 * and margins and then calls UpdateLegend. UpdateLegend turns each sequence source into a
 * LegendEntry through GetLegendEntry and places a fixed no-data entry first.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.TimelineLabels
{
    /// <summary>
    /// Interaction logic for TimelineLabelsLayer.xaml
    /// </summary>
    public partial class TimelineLabelsLayer
    {
        /// <summary>
        /// Variable holding the model for the layer
        /// </summary>
        private TimelineLabelsLayerModel Model { get; set; }

        /// <summary>
        /// Constructor for TimelineLabelsLayer.
        /// </summary>
        public TimelineLabelsLayer()
        {
            InitializeComponent();

            // Flow direction is read once at construction, so a later change of the selected
            // direction does not reach an existing layer through this line.
            FlowDirection = RtlUtility.SelectedFlowDirection;

            Model = new TimelineLabelsLayerModel();
            // The model becomes the DataContext so bindings on this layer resolve against the
            // values UpdateControls and UpdateLegend write into it.
            DataContext = Model;

            // WPF calls this callback only when the popup's Placement is Custom; it positions the
            // legend popup relative to its target.
            Popup.CustomPopupPlacementCallback = CustomPopupPlacementCallback;
        }
        /// <summary>
        /// Initialize layer.
        /// </summary>
        public override void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            // Subscription goes through the inherited AppearanceAndBehaviourController property
            // rather than the parameter, so it comes after base.Init.
            base.Init(timeAndSpanController, appearanceAndBehaviourController, timelineCache);

            // Register for changes
            AppearanceAndBehaviourController.PropertyChanged += appearanceAndBehaviourController_PropertyChanged;
        }

        /// <summary>
        /// Close layer
        /// </summary>
        public override void Close()
        {
            // The handler must be removed using the same method it was added with in Init;
            // otherwise the controller keeps a reference to the closed layer and keeps calling
            // UpdateControls and UpdateLegend on it.
            base.Close();

            // Unregister for changes
            AppearanceAndBehaviourController.PropertyChanged -= appearanceAndBehaviourController_PropertyChanged;
        }

        /// <summary>
        /// Static dependency-property callback that rebuilds the legend of the layer instance whose
        /// property changed.
        /// </summary>
        private static void TimelineTimelinesBackgroundBrushPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as TimelineLabelsLayer).UpdateLegend();
        }

        /// <summary>
        /// Handle property changed in appearance and behaviour controller.
        /// </summary>
        void appearanceAndBehaviourController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to which timelines are shown, their label text, the legend switch or the
            // source list go through UpdateControls, which also rebuilds the legend. Names are
            // matched against the enum members' ToString text.
            if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineAreaDisplayMode.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineCustomDataLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineCustomDataLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.UpperTimelineLabel.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.LowerTimelineLabel.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLegend.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSources.ToString()
                )
            {
                UpdateControls();
            }

            // Brush, marker image and no-data text changes only affect legend entries.
            // TimelineAreaDisplayMode appears in both groups, so a change to it rebuilds the
            // legend twice, once through UpdateControls.
            if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineAreaDisplayMode.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineLineBackgroundBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillExtraZOrder1Brush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillExtraZOrder2Brush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceMarkerImage.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.NoDataDisplayText.ToString()
                )
            {
                UpdateLegend();
            }
        }

        /// <summary>
        /// Handle Loaded event.
        /// </summary>
        void LayerBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the model when the layer loads, so labels and legend are set even if no
            // controller property changes afterwards.
            UpdateControls();
        }

        /// <summary>
        /// Create the controls with correct properties.
        /// </summary>
        private void UpdateControls()
        {
            // Adjust for ruler
            Model.TimelineLabelBackgroundMargin = new Thickness(0, AppearanceAndBehaviourController.TimelineAreaRulerSectionHeight, 0, 0);

            // twoTimelinesAvailable becomes true when any upper line is shown, and
            // oneTimelineAvailable when any lower line is shown; both can be true at once.
            var twoTimelinesAvailable = false;
            var oneTimelineAvailable = false;
            if (AppearanceAndBehaviourController.ShowUpperTimelineTopLine ||
                AppearanceAndBehaviourController.ShowUpperTimelineBottomLine ||
                AppearanceAndBehaviourController.ShowUpperTimelineCustomDataLine
                )
            {
                twoTimelinesAvailable = true;
            }
            if (AppearanceAndBehaviourController.ShowLowerTimelineTopLine ||
                AppearanceAndBehaviourController.ShowLowerTimelineBottomLine ||
                AppearanceAndBehaviourController.ShowLowerTimelineCustomDataLine
                )
            {
                oneTimelineAvailable = true;
            }

            // Label for upper timeline
            if (twoTimelinesAvailable)
            {
                // A label shows only when its timeline has a visible line and its text is not null
                // or empty. Hidden, unlike Collapsed, keeps the label's layout space, and the
                // previous text stays in the model.
                if (!string.IsNullOrEmpty(AppearanceAndBehaviourController.UpperTimelineLabel))
                {
                    Model.UpperTimelineLabelVisibility = Visibility.Visible;
                    Model.UpperTimelineLabelText = AppearanceAndBehaviourController.UpperTimelineLabel;
                }
                else
                {
                    Model.UpperTimelineLabelVisibility = Visibility.Hidden;
                }
            }
            else
            {
                Model.UpperTimelineLabelVisibility = Visibility.Hidden;
            }

            // Label for lower timeline
            if (oneTimelineAvailable)
            {
                if (!string.IsNullOrEmpty(AppearanceAndBehaviourController.LowerTimelineLabel))
                {
                    Model.LowerTimelineLabelVisibility = Visibility.Visible;
                    Model.LowerTimelineLabelText = AppearanceAndBehaviourController.LowerTimelineLabel;
                }
                else
                {
                    Model.LowerTimelineLabelVisibility = Visibility.Hidden;
                }
            }
            else
            {
                Model.LowerTimelineLabelVisibility = Visibility.Hidden;
            }

            // Adjust for Wide mode
            var defaultUpperTopMargin = AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Normal ? 35 : 27; // See TimelineArea.xaml TimelineTracksBackground
            var defaultLowerTopMargin =
                twoTimelinesAvailable ?
                (AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Normal ? (35 + 20) : (27 + 14)) // See TimelineArea.xaml TimelineTracksBackground
                : defaultUpperTopMargin;
            Model.UpperTimelineLabelMargin = new Thickness(0, defaultUpperTopMargin, 0, 0);
            Model.LowerTimelineLabelMargin = new Thickness(0, defaultLowerTopMargin, 0, 0);

            // Update legend
            UpdateLegend();
        }

        /// <summary>
        /// Update legend
        /// </summary>
        private void UpdateLegend()
        {
            // Upper and lower sources are joined, and OfType keeps only non-null ISequenceSource
            // items. Distinct relies on LegendEntry equality, which compares Name only, so if two
            // sources share a DisplayName but have different brushes, only the first is kept.
            var sequenceSources = AppearanceAndBehaviourController.UpperSequenceSources.Concat(AppearanceAndBehaviourController.LowerSequenceSources);
            var distinctSequenceSources = sequenceSources.OfType<ISequenceSource>().Select(ss => GetLegendEntry(ss)).Distinct();
            // The no-data entry, using the timeline background brush, is always first and is
            // joined after Distinct, so a source with the same name still appears. The result is a
            // deferred query that re-reads the controller's current collections each time it is
            // enumerated.
            Model.Legend = (new[]
            {
                new LegendEntry(AppearanceAndBehaviourController.NoDataDisplayText, AppearanceAndBehaviourController.TimelineLineBackgroundBrush, null)
            }).Concat(distinctSequenceSources);
            // Because the no-data entry is always present, Any() is true and visibility follows
            // ShowLegend alone. Collapsed removes the button from layout.
            Model.LegendVisibility = AppearanceAndBehaviourController.ShowLegend && Model.Legend.Any() ? Visibility.Visible : Visibility.Collapsed;

            // Move legend button to center of last timeline
            var distance = AppearanceAndBehaviourController.TimelineAreaRulerSectionHeight + (AppearanceAndBehaviourController.TimelineAreaTracksSectionHeight / 2) - 8 /* Half icon height*/;
            Model.LegendMargin = new Thickness(0, distance, 4, 0);
        }

        /// <summary>
        /// Picks the legend swatch from the source's VisualAppearance. Most appearances take a
        /// controller brush, the custom ones take the source's own CustomDataBrush, and Marker
        /// takes the marker image with no brush. A value matching no case gives an entry with both
        /// brush and image null.
        /// </summary>
        private LegendEntry GetLegendEntry(ISequenceSource sequenceSource)
        {
            System.Windows.Media.Brush brush = null;
            System.Windows.Media.ImageSource imageSource = null;
            switch (sequenceSource.VisualAppearance)
            {
                case VisualAppearance.FillTopLineHighZOrder:
                    brush = AppearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush;
                    break;

                case VisualAppearance.FillTopLineLowZOrder:
                    brush = AppearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush;
                    break;

                case VisualAppearance.FillBottomLineHighZOrder:
                    brush = AppearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush;
                    break;

                case VisualAppearance.FillBottomLineLowZOrder:
                    brush = AppearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush;
                    break;

                case VisualAppearance.FillExtraZOrder1:
                    brush = AppearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder1Brush;
                    break;

                case VisualAppearance.FillExtraZOrder2:
                    brush = AppearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder2Brush;
                    break;

                case VisualAppearance.FillCustomDataLine:
                    brush = sequenceSource.CustomDataBrush;
                    break;

                case VisualAppearance.Marker:
                    imageSource = AppearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage;
                    break;

                case VisualAppearance.CustomDataMarker:
                    brush = sequenceSource.CustomDataBrush;
                    break;
            }

            return new LegendEntry(sequenceSource.DisplayName, brush, imageSource);
        }

        private void LegendButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Only opens the popup; nothing in this handler closes it.
            Popup.IsOpen = true;
        }

        private System.Windows.Controls.Primitives.CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            // Aligns the popup's bottom-right corner with the target's bottom-right corner. For
            // example, a 20 by 20 target, a 200 by 100 popup and zero offset give (-180, -80), so
            // the popup opens up and to the left. PopupPrimaryAxis.None names no preferred axis
            // for adjustment near screen edges.
            var p = new System.Windows.Controls.Primitives.CustomPopupPlacement(new Point(offset.X + targetSize.Width - popupSize.Width, offset.Y + targetSize.Height - popupSize.Height), System.Windows.Controls.Primitives.PopupPrimaryAxis.None);
            return new [] { p };
        }
    }
}
