using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.DisableAlarm
{
    /// <summary>
    /// Sets up one disabled alarm: the event types of its source to disable, the time until which
    /// they stay disabled and a comment. OK hands the item to the callback and closes the window
    /// when the callback succeeds.
    /// </summary>
    public class DisableSetupWindow : Window
    {
        private readonly DisableAlarmListItem _item;
        private readonly object _serverId;
        private readonly bool _isModifying;
        private readonly DisableWindowCallback _callBack;
        private readonly DisableWindowConvertTimeCallback _convertTimeCallBack;
        private readonly StackPanel _eventTypes = new StackPanel();
        private readonly DatePicker _date = new DatePicker();
        private readonly TextBox _timeOfDay = new TextBox();
        private readonly TextBox _comment = new TextBox();

        public DisableSetupWindow(DisableAlarmListItem disableAlarmListItem, object serverId, bool isModifying, DisableWindowCallback callBack, DisableWindowConvertTimeCallback convertTimeCallBack)
        {
            _item = disableAlarmListItem;
            _serverId = serverId;
            _isModifying = isModifying;
            _callBack = callBack;
            _convertTimeCallBack = convertTimeCallBack;
            Title = disableAlarmListItem.SourceName;
            Width = 350;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            foreach (string eventType in disableAlarmListItem.AvailableEventTypes)
            {
                _eventTypes.Children.Add(new CheckBox { Content = eventType, IsChecked = disableAlarmListItem.PreselectedEventTypes.Contains(eventType) });
            }
            // A new item is disabled for an hour from now; the time is shown in the client's zone.
            DateTime until = _convertTimeCallBack(isModifying ? disableAlarmListItem.Time : DateTime.UtcNow.AddHours(1));
            _date.SelectedDate = until.Date;
            _timeOfDay.Text = until.ToString("HH:mm");
            _comment.Text = disableAlarmListItem.Comment;
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(4) };
            ok.Click += (s, e) => Save();
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 75, Margin = new Thickness(4) };
            Content = new StackPanel
            {
                Margin = new Thickness(8),
                Children =
                {
                    _eventTypes, new Label { Content = "Disabled until" }, _date, _timeOfDay,
                    new Label { Content = "Comment" }, _comment,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } }
                }
            };
        }

        /// <summary>
        /// The chosen time is read in the shown zone and stored as UTC, by the offset that the
        /// convert callback gives now.
        /// </summary>
        private void Save()
        {
            if (_date.SelectedDate == null || !TimeSpan.TryParse(_timeOfDay.Text, out TimeSpan timeOfDay))
            {
                return;
            }
            DateTime now = DateTime.UtcNow;
            TimeSpan offset = _convertTimeCallBack(now) - now;
            _item.Time = DateTime.SpecifyKind(_date.SelectedDate.Value.Date + timeOfDay - offset, DateTimeKind.Utc);
            _item.Comment = _comment.Text;
            _item.SetEventTypes(new Collection<string>(_eventTypes.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (string)c.Content).ToList()), _item.AvailableEventTypes);
            if (_callBack(_item, _serverId, _isModifying))
            {
                DialogResult = true;
            }
        }
    }
}
