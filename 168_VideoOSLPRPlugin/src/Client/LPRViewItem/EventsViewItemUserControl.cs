/*
 * Lists the latest LPR events for the video source chosen in the view item's configuration, or
 * shows a message when no source is chosen or no events exist. Init finds the configuration
 * through the view item's instance id. It subscribes to the configuration's property changes and
 * to the LPR manager's new-event notifications. Both queue ShowEvents on the control's dispatcher,
 * which rebuilds the whole list from the manager's cached events. Close removes both
 * subscriptions, so it must pair with Init.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.ClientResources;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    /// <summary>
    /// The latest LPR events of the LPR view item's video source (the plug-in's event cache), newest
    /// last or, with the reversed list order, newest first; with the list properties shown, each
    /// event's match list properties follow its plate.
    /// </summary>
    internal class EventsViewItemUserControl : ViewItemWpfUserControl
    {
        /// <summary>
        /// May be null; then no configuration is found and only the not-selected message is shown.
        /// </summary>
        private readonly string _lprViewItemInstanceId;
        private readonly ListBox _eventsListBox = new ListBox();
        private readonly TextBlock _messageTextBlock = new TextBlock { Margin = new Thickness(8), TextWrapping = TextWrapping.Wrap };
        private LPRViewItemConfiguration _configuration;

        public EventsViewItemUserControl(string lprViewItemInstanceId)
        {
            _lprViewItemInstanceId = lprViewItemInstanceId;
            // The list and the message share one grid cell, and ShowMessage makes exactly one of
            // them visible.
            var grid = new Grid();
            grid.Children.Add(_eventsListBox);
            grid.Children.Add(_messageTextBlock);
            Content = grid;
        }

        public override void Init()
        {
            _configuration = _lprViewItemInstanceId == null ? null : LPRViewItemInstanceState.GetState(_lprViewItemInstanceId)?.Configuration;
            if (_configuration != null)
                _configuration.PropertyChanged += ConfigurationOnPropertyChanged;
            LPRViewItemPlugin.LPRManager.LPREventReceived += LPRManagerOnLPREventReceived;
            ShowEvents();
        }

        public override void Close()
        {
            LPRViewItemPlugin.LPRManager.LPREventReceived -= LPRManagerOnLPREventReceived;
            if (_configuration != null)
                _configuration.PropertyChanged -= ConfigurationOnPropertyChanged;
        }

        private void ConfigurationOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change rebuilds the list, since the source, the order and the list
            // properties all affect what is shown.
            Dispatcher.BeginInvoke(new Action(ShowEvents));
        }

        private void LPRManagerOnLPREventReceived(object sender, LPRManager.LPREventReceivedEventArgs e)
        {
            // Events of other video sources are ignored. BeginInvoke queues the rebuild on the
            // control's UI thread instead of running it on the thread that raised the event.
            if (_configuration != null && e.LPREvent.LPRVideoSourceId == _configuration.VideoSourceId)
                Dispatcher.BeginInvoke(new Action(ShowEvents));
        }

        private void ShowEvents()
        {
            if (_configuration == null || _configuration.VideoSourceId == Guid.Empty)
            {
                ShowMessage(ClientStrings.EventsViewItemUserControl_VideoSourceNotSelected);
                return;
            }

            var lprEvents = LPRViewItemPlugin.LPRManager.GetLPREvents(_configuration.VideoSourceId).ToList();
            // The events were copied with ToList first, so reversing never changes the manager's
            // cache.
            if (_configuration.ReverseListOrder)
                lprEvents.Reverse();
            _eventsListBox.ItemsSource = lprEvents.Select(Describe).ToList();
            // A null message shows the list; an empty result shows the no-entries text instead.
            ShowMessage(lprEvents.Any() ? null : ClientStrings.EventsViewItemUserControl_NoLPREntries);
        }

        private void ShowMessage(string message)
        {
            _messageTextBlock.Text = message ?? string.Empty;
            _messageTextBlock.Visibility = message == null ? Visibility.Collapsed : Visibility.Visible;
            _eventsListBox.Visibility = message == null ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The event's time and plate (its first object's value), then its list properties when
        /// they are shown.
        /// </summary>
        private string Describe(LPRManager.LPREvent lprEvent)
        {
            var analyticsEvent = lprEvent.AnalyticsEvent;
            // An event with no objects shows an empty plate after its time.
            var plate = analyticsEvent.ObjectList != null && analyticsEvent.ObjectList.Any() ? analyticsEvent.ObjectList[0].Value : string.Empty;
            var text = analyticsEvent.EventHeader.Timestamp.ToLocalTime().ToString(CultureInfo.CurrentCulture) + "  " + plate;
            if (_configuration.ShowListProperties && lprEvent.ListProperties != null)
                text += string.Concat(lprEvent.ListProperties.Select(x => Environment.NewLine + x.Key + ": " + x.Value));
            return text;
        }
    }
}
