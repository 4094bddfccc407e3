/*
 * Shows a headline and one of two containers describing a search time scope. A Custom scope
 * duration shows the absolute timespan with the scope's duration text, while any other duration
 * shows the relative container. Both dependency properties route their change callbacks to the
 * same Update method, so changing either one refreshes the whole display. The named elements come
 * from the XAML loaded in the constructor.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
    internal partial class TimeScopeDisplay : StackPanel
    {
        /// <summary>
        /// The default is null, and the callback fires only on changes, so a control whose values
        /// stay at the defaults never runs Update.
        /// </summary>
        public static readonly DependencyProperty TimeScopeProperty =
            DependencyProperty.Register(nameof(TimeScope),
                typeof(ITimeScope),
                typeof(TimeScopeDisplay),
                new PropertyMetadata(null, (o, args) => ((TimeScopeDisplay)o).Update()));

        public static readonly DependencyProperty ScopeDurationProperty =
            DependencyProperty.Register(nameof(ScopeDuration),
                typeof(ScopeDuration),
                typeof(TimeScopeDisplay),
                new PropertyMetadata(null, (o, args) => ((TimeScopeDisplay)o).Update()));

        public ITimeScope TimeScope
        {
            get => (ITimeScope)GetValue(TimeScopeProperty);
            set => SetValue(TimeScopeProperty, value);
        }

        public ScopeDuration ScopeDuration
        {
            get => (ScopeDuration)GetValue(ScopeDurationProperty);
            set => SetValue(ScopeDurationProperty, value);
        }

        public TimeScopeDisplay()
        {
            InitializeComponent();
        }

        private void Update()
        {
            // Custom is the only case that reads TimeScope. In the relative branch, a TimeScope
            // change still runs Update but only resets the headline and the containers.
            if (ScopeDuration == ScopeDuration.Custom)
            {
                // Formatting with no arguments returns the resource text as-is, but a brace in
                // that text would make Format throw.
                _headline.Text = string.Format(CultureInfo.CurrentCulture, Strings.TimeScopeDisplay_AbsoluteTimespan);
                // A null TimeScope leaves the duration text null, which a TextBlock shows as
                // empty.
                _absoluteTimespanDuration.Text = TimeScope?.Duration;
                _relativeSpanContainer.Visibility = Visibility.Collapsed;
                _absoluteSpanContainer.Visibility = Visibility.Visible;
            }
            else
            {
                _headline.Text = string.Format(CultureInfo.CurrentCulture, Strings.TimeScopeDisplay_RelativeTimespan);
                _absoluteSpanContainer.Visibility = Visibility.Collapsed;
                _relativeSpanContainer.Visibility = Visibility.Visible;
            }
        }
    }
}
