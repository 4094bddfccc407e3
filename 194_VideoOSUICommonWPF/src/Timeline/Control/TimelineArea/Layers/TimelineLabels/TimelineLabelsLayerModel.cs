using System.Collections.Generic;
using System.Windows;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.TimelineLabels
{
    /// <summary>
    /// Model for labels layer
    /// </summary>
    public class TimelineLabelsLayerModel : ViewModelBase
    {
        private Thickness _timelineLabelBackgroundMargin;
        private System.Windows.Visibility _upperTimelineLabelVisibility;
        private string _upperTimelineLabelText;
        private Thickness _upperTimelineLabelMargin;
        private System.Windows.Visibility _lowerTimelineLabelVisibility;
        private string _lowerTimelineLabelText;
        private Thickness _lowerTimelineLabelMargin;
        private System.Windows.Visibility _legendVisibility;
        private Thickness _legendMargin;
        private IEnumerable<LegendEntry> _legend;

        /// <summary>
        /// Margin for label background
        /// </summary>
        public Thickness TimelineLabelBackgroundMargin
        {
            get { return _timelineLabelBackgroundMargin; }
            // SetProperty is relied on to raise change notifications so the bound margin updates;
            // the same holds for every setter below.
            set { SetProperty(ref _timelineLabelBackgroundMargin, value); }
        }

        /// <summary>
        /// Visibility for the upper timeline labels
        /// </summary>
        public System.Windows.Visibility UpperTimelineLabelVisibility
        {
            get { return _upperTimelineLabelVisibility; }
            set { SetProperty(ref _upperTimelineLabelVisibility, value); }
        }

        /// <summary>
        /// Text for the upper timeline label
        /// </summary>
        public string UpperTimelineLabelText
        {
            get { return _upperTimelineLabelText; }
            set { SetProperty(ref _upperTimelineLabelText, value); }
        }

        /// <summary>
        /// Margin for the upper timeline label
        /// </summary>
        public Thickness UpperTimelineLabelMargin
        {
            get { return _upperTimelineLabelMargin; }
            set { SetProperty(ref _upperTimelineLabelMargin, value); }
        }

        /// <summary>
        /// Visibility for the lower timeline labels
        /// </summary>
        public System.Windows.Visibility LowerTimelineLabelVisibility
        {
            get { return _lowerTimelineLabelVisibility; }
            set { SetProperty(ref _lowerTimelineLabelVisibility, value); }
        }

        /// <summary>
        /// Text for the lower timeline label
        /// </summary>
        public string LowerTimelineLabelText
        {
            get { return _lowerTimelineLabelText; }
            set { SetProperty(ref _lowerTimelineLabelText, value); }
        }

        /// <summary>
        /// Margin for the lower timeline label
        /// </summary>
        public Thickness LowerTimelineLabelMargin
        {
            get { return _lowerTimelineLabelMargin; }
            set { SetProperty(ref _lowerTimelineLabelMargin, value); }
        }

        /// <summary>
        /// Visibility for the legend button
        /// </summary>
        public System.Windows.Visibility LegendVisibility
        {
            get { return _legendVisibility; }
            set { SetProperty(ref _legendVisibility, value); }
        }

        /// <summary>
        /// Margin for the legend button
        /// </summary>
        public Thickness LegendMargin
        {
            get { return _legendMargin; }
            set { SetProperty(ref _legendMargin, value); }
        }

        /// <summary>
        /// Collection of legend entries to show in the popup behind the legend button
        /// </summary>
        public IEnumerable<LegendEntry> Legend
        {
            get { return _legend; }
            // Only code in this assembly can replace the legend. A new sequence must be assigned,
            // not mutated, because only assignment raises the change notification.
            internal set { SetProperty(ref _legend, value); }
        }
    }

    /// <summary>
    /// Immutable legend row. Identity is the name alone; brush and image play no part in equality.
    /// </summary>
    public class LegendEntry : System.IEquatable<LegendEntry>
    {
        private readonly string _name;
        private readonly System.Windows.Media.Brush _brush;
        private readonly System.Windows.Media.ImageSource _imageSource;

        public LegendEntry(string name, System.Windows.Media.Brush brush, System.Windows.Media.ImageSource imageSource)
        {
            _name = name;
            _brush = brush;
            _imageSource = imageSource;
        }

        /// <summary>
        /// Name of legend entry
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Brush for rendering legend entry
        /// </summary>
        public System.Windows.Media.Brush Brush => _brush;

        /// <summary>
        /// Image source for legend entry
        /// </summary>
        public System.Windows.Media.ImageSource ImageSource => _imageSource;

        /// <summary>
        /// Throws if Name is null, for example when a "no data" text or display name is unset and
        /// the entry is hashed by Distinct.
        /// </summary>
        public override int GetHashCode() => Name.GetHashCode();

        /// <summary>
        /// Equals takes no null check on other. Object.Equals is not overridden, so only
        /// IEquatable-aware callers such as Distinct use name equality.
        /// </summary>
        public bool Equals(LegendEntry other) => Name == other.Name;
    }
}
