/*
 * Provides a user control with a past slider and a future slider, each stepping through a list of
 * ScopeValue items by index, plus a centre time that can be picked from a popup calendar. Each
 * slider position and its selected ScopeValue are kept in step both ways: property callbacks move
 * the slider, and the slider handlers write the item back. Clicking the centre time opens a
 * DateTimePicker filled from CenterTime as seen in TimeZone. Goto writes a UTC CenterTime back,
 * while Cancel or an outside click close the popup, unhook its handlers and record when it closed,
 * so a click arriving just after that does not reopen it. ValueTextConverter builds each slider
 * label from a ScopeValue, the centre time and the time zone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.UI.Common.WPF.Utils.DateTimePicker;

namespace VideoOS.UI.Common.WPF.CustomScopes.PastFutureScope
{
    /// <summary>
    /// 历史和未来滑块控件
    /// </summary>
    public partial class PastFutureScope : UserControl
    {
        /// <summary>
        /// Registered without a default, so CenterTime starts as DateTime.MinValue, which
        /// ValueTextConverter reads as no centre time and labels with the item name only.
        /// </summary>
        public static DependencyProperty CenterTimeProperty = DependencyProperty.Register("CenterTime", typeof(DateTime), typeof(PastFutureScope), new PropertyMetadata());
        public DateTime CenterTime
        {
            get { return (DateTime)GetValue(CenterTimeProperty); }
            set { SetValue(CenterTimeProperty, value); }
        }

        /// <summary>
        /// Each new past list resizes the past slider through AdjustTicks; a null or one-item list
        /// leaves the slider's range and ticks as they were.
        /// </summary>
        public static DependencyProperty PastScopeValuesProperty = DependencyProperty.Register("PastScopeValues", typeof(List<ScopeValue>), typeof(PastFutureScope), new PropertyMetadata(null, PastScopeValuesChanged));
        private static void PastScopeValuesChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            PastFutureScope scopeControl = dependencyObject as PastFutureScope;
            if (scopeControl != null)
            {
                List<ScopeValue> values = dependencyPropertyChangedEventArgs.NewValue as List<ScopeValue>;
                scopeControl.AdjustTicks(scopeControl._pastSlider, values);
            }
        }
        public List<ScopeValue> PastScopeValues
        {
            get { return (List<ScopeValue>)GetValue(PastScopeValuesProperty); }
            set { SetValue(PastScopeValuesProperty, value); }
        }

        public static DependencyProperty PastScopeValueProperty = DependencyProperty.Register("PastScopeValue", typeof(ScopeValue), typeof(PastFutureScope), new PropertyMetadata(null, PastScopeValueChanged));
        private static void PastScopeValueChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Compares the old and new values by reference, since ScopeValue is a class.
            if (dependencyPropertyChangedEventArgs.NewValue != dependencyPropertyChangedEventArgs.OldValue)
            {
                ScopeValue scopeValue = dependencyPropertyChangedEventArgs.NewValue as ScopeValue;
                PastFutureScope scopeControl = dependencyObject as PastFutureScope;
                if (scopeValue != null && scopeControl != null && scopeControl.PastScopeValues != null)
                {
                    // The slider position is the item's index in PastScopeValues, found by
                    // IndexOf; an item not in the list gives -1. The slider change maps back to
                    // the same list item, so the property does not change again and the update
                    // does not loop.
                    scopeControl._pastSlider.Value = scopeControl.PastScopeValues.IndexOf(scopeValue);
                }
            }
        }
        public ScopeValue PastScopeValue
        {
            get { return (ScopeValue)GetValue(PastScopeValueProperty); }
            set { SetValue(PastScopeValueProperty, value); }
        }

        public static DependencyProperty FutureScopeValuesProperty = DependencyProperty.Register("FutureScopeValues", typeof(List<ScopeValue>), typeof(PastFutureScope), new PropertyMetadata(null, FutureScopeValuesChanged));
        private static void FutureScopeValuesChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            PastFutureScope scopeControl = dependencyObject as PastFutureScope;
            if (scopeControl != null)
            {
                List<ScopeValue> values = dependencyPropertyChangedEventArgs.NewValue as List<ScopeValue>;
                // Same as the past list, but resizes the future slider.
                scopeControl.AdjustTicks(scopeControl._futureSlider, values);
            }
        }
        public List<ScopeValue> FutureScopeValues
        {
            get { return (List<ScopeValue>)GetValue(FutureScopeValuesProperty); }
            set { SetValue(FutureScopeValuesProperty, value); }
        }

        public static DependencyProperty FutureScopeValueProperty = DependencyProperty.Register("FutureScopeValue", typeof(ScopeValue), typeof(PastFutureScope), new PropertyMetadata(null, FutureScopeValueChanged));
        private static void FutureScopeValueChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyPropertyChangedEventArgs.NewValue != dependencyPropertyChangedEventArgs.OldValue)
            {
                ScopeValue scopeValue = dependencyPropertyChangedEventArgs.NewValue as ScopeValue;
                PastFutureScope scopeControl = dependencyObject as PastFutureScope;
                if (scopeValue != null && scopeControl != null && scopeControl.FutureScopeValues != null)
                {
                    // Mirrors the past case: the future slider moves to the item's index in
                    // FutureScopeValues.
                    scopeControl._futureSlider.Value = scopeControl.FutureScopeValues.IndexOf(scopeValue);
                }
            }
        }
        public ScopeValue FutureScopeValue
        {
            get { return (ScopeValue)GetValue(FutureScopeValueProperty); }
            set { SetValue(FutureScopeValueProperty, value); }
        }

        /// <summary>
        /// Defaults to the local zone; it converts CenterTime for display in the picker and turns a
        /// picked date back into UTC.
        /// </summary>
        public static DependencyProperty TimeZoneProperty = DependencyProperty.Register("TimeZone", typeof(TimeZoneInfo), typeof(PastFutureScope), new PropertyMetadata(TimeZoneInfo.Local));
        public TimeZoneInfo TimeZone
        {
            get { return (TimeZoneInfo)GetValue(TimeZoneProperty); }
            set { SetValue(TimeZoneProperty, value); }
        }

        /// <summary>
        /// These brush properties have no change callbacks in this class, so setting them only
        /// affects whatever is bound to them.
        /// </summary>
        public static DependencyProperty CenterTimeBrushProperty = DependencyProperty.Register("CenterTimeBrush", typeof(Brush), typeof(PastFutureScope), new PropertyMetadata(Brushes.CornflowerBlue));
        public Brush CenterTimeBrush
        {
            get { return (Brush)GetValue(CenterTimeBrushProperty); }
            set { SetValue(CenterTimeBrushProperty, value); }
        }

        public static DependencyProperty CenterThumbBrushProperty = DependencyProperty.Register("CenterThumbBrush", typeof(Brush), typeof(PastFutureScope), new PropertyMetadata(Brushes.CornflowerBlue));
        public Brush CenterThumbBrush
        {
            get { return (Brush)GetValue(CenterThumbBrushProperty); }
            set { SetValue(CenterThumbBrushProperty, value); }
        }

        public static DependencyProperty ThumbBrushProperty = DependencyProperty.Register("ThumbBrush", typeof(Brush), typeof(PastFutureScope), new PropertyMetadata(Brushes.Black));
        public Brush ThumbBrush
        {
            get { return (Brush)GetValue(ThumbBrushProperty); }
            set { SetValue(ThumbBrushProperty, value); }
        }

        public static DependencyProperty SelectionRangeBrushProperty = DependencyProperty.Register("SelectionRangeBrush", typeof(Brush), typeof(PastFutureScope), new PropertyMetadata(Brushes.White));
        public Brush SelectionRangeBrush
        {
            get { return (Brush)GetValue(SelectionRangeBrushProperty); }
            set { SetValue(SelectionRangeBrushProperty, value); }
        }

        public static DependencyProperty TrackBackgroundBrushProperty = DependencyProperty.Register("TrackBackgroundBrush", typeof(Brush), typeof(PastFutureScope), new PropertyMetadata(Brushes.Gray));
        public Brush TrackBackgroundBrush
        {
            get { return (Brush)GetValue(TrackBackgroundBrushProperty); }
            set { SetValue(TrackBackgroundBrushProperty, value); }
        }

        /// <summary>
        /// 从时间轴弹出的日期时间选择控件
        /// </summary>
        private DateTimePicker _picker = new DateTimePicker();
        /// <summary>
        /// 用于记录弹出后在点击关闭时，不会重新弹出窗口
        /// </summary>
        private DateTime _calendarLastCloseTime = DateTime.MinValue;

        /// <summary>
        /// 记录弹出控件
        /// </summary>
        private Popup _calendarPopup = new Popup();

        /// <summary>
        /// 构造控件
        /// </summary>
        public PastFutureScope()
        {
            // InitializeComponent must run first, because InitCalendarControl uses
            // _centerTimeTextBlock as the popup's placement target.
            InitializeComponent();
            InitCalendarControl();
        }

        /// <summary>
        /// 当控件卸载时释放内存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PastFutureScope_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The popup is released here. The next click on the centre time builds it again.
            if (_calendarPopup != null)
            {
                // The picker is kept and reused, so it is detached from the old popup before that
                // popup is dropped; an element can only be the child of one popup at a time.
                _calendarPopup.Child = null;
                _calendarPopup = null;
            }
        }

        /// <summary>
        /// 调整时间轴上的刻度
        /// </summary>
        /// <param name="values">自定义时间轴上的数据</param>
        /// <param name="slider"></param>
        private void AdjustTicks(Slider slider, List<ScopeValue> values)
        {
            // Turns list positions into slider steps. For example, 4 values give Maximum 3 and
            // ticks at 0, 1, 2 and 3, so each tick is one list index.
            if (values != null && values.Count > 1)
            {
                int count = values.Count;
                slider.Maximum = count - 1; // 需要从0开始计数，滑块第一个值应该是0
                var ticks = new List<double>();
                for (int i = 0; i < count; i++)
                {
                    ticks.Add(i);
                }
                slider.Ticks = new DoubleCollection(ticks);
            }
        }

        /// <summary>
        /// 历史轴滑块取值
        /// 根据滑块值从对应的列表中取指
        /// </summary>
        private void PastSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value becomes a list index: Math.Abs makes -2 give 2, and the cast
            // truncates, so 2.7 gives 2. An index past the end of the list is ignored and the
            // selection stays as it was.
            int index = (int)Math.Abs(e.NewValue);
            if (PastScopeValues != null && index < PastScopeValues.Count)
            {
                PastScopeValue = PastScopeValues[index];
            }
        }

        /// <summary>
        /// 未来轴滑块取指
        /// 根据滑块值从对应的列表中取指
        /// </summary>
        private void FutureSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same mapping as the past slider, applied to FutureScopeValues.
            int index = (int)Math.Abs(e.NewValue);
            if (FutureScopeValues != null && index < FutureScopeValues.Count)
            {
                FutureScopeValue = FutureScopeValues[index];
            }
        }

        #region   日期选择控件

        /// <summary>
        /// 设置日期选择控件的基本参数
        /// </summary>
        private void InitCalendarControl()
        {
            // Sets the popup up to open above the centre-time text and to close on any click
            // outside it. AllowsTransparency is needed for the slide animation to show.
            _calendarPopup.PlacementTarget = this._centerTimeTextBlock;
            _calendarPopup.Placement = PlacementMode.Top;
            _calendarPopup.AllowsTransparency = true;
            _calendarPopup.StaysOpen = false;
            _calendarPopup.PopupAnimation = PopupAnimation.Slide;
            // Shows CenterTime as wall-clock time in TimeZone. The picker's time is set to whole
            // seconds, so milliseconds are dropped.
            DateTime value = TimeZoneInfo.ConvertTime(CenterTime, TimeZone);
            _picker.Initialize(value, value);
            _picker.SelectedTime.Time = new TimeSpan(value.Hour, value.Minute, value.Second);
            _calendarPopup.Child = _picker;
        }

        /// <summary>
        /// 中心时间鼠标点击后弹出日期选择控件
        /// </summary>
        private void CenterTime_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 弹出窗口打开后，输入控件还是认为窗口是活动状态，在这里需要认为指定关闭方式，不然弹出窗口打开后没法关闭
            if ((DateTime.Now - _calendarLastCloseTime).TotalMilliseconds < 200)
            {
                // A click on the text while the popup is open closes the popup on mouse-down, and
                // CalendarClosed stamps the close time. The mouse-up that follows arrives within
                // 200 ms and stops here, so that click only closes the popup instead of reopening
                // it.
                return;
            }

            // The popup is null after the control has been unloaded, so a new one is built and set
            // up again.
            if (_calendarPopup == null)
            {
                _calendarPopup = new Popup();
                InitCalendarControl();
            }

            // Styles are looked up each time the popup opens, so resources in effect at that
            // moment apply. The button and Closed handlers added here are removed again in
            // CalendarClosed, so they are attached once for each opening.
            if (!_calendarPopup.IsOpen && _picker != null)
            {
                if (_picker.SelectedTime != null)
                {
                    _picker.SelectedTime.Style = TryFindResource("ScTimePickerStyle") as Style;
                    // Refreshes the picker from the current CenterTime, which may have changed
                    // since the picker was last shown.
                    DateTime value = TimeZoneInfo.ConvertTime(CenterTime, TimeZone);
                    _picker.Initialize(value, value);
                    _picker.SelectedTime.Time = new TimeSpan(value.Hour, value.Minute, value.Second);
                }
                if (_picker.Calendar != null)
                {
                    _picker.Calendar.Style = TryFindResource("ScCalendarStyle") as Style;
                    // Always reopens in month view, even if the user last left the calendar on
                    // year or decade view.
                    _picker.Calendar.DisplayMode = CalendarMode.Month;
                }
                if (_picker.CancelButton != null && _picker.GotoButton != null)
                {
                    _picker.CancelButton.Style = TryFindResource("ScButton") as Style;
                    _picker.GotoButton.Style = TryFindResource("ScButton") as Style;
                    _picker.CancelButton.Click += CancelButton_Click;
                    _picker.GotoButton.Click += GotoButton_Click;
                }

                // TryFindResource returns null for a missing key, so a missing brush or style
                // resource gives a null value instead of an exception.
                _picker.DateTimePickerBackground = TryFindResource("WindowBackgroundBrush") as Brush;
                _picker.DateTimePickerBorderBrush = TryFindResource("NormalBorderBrush") as Brush;
                _calendarPopup.Closed += CalendarPopup_Closed;
                _calendarPopup.IsOpen = true;
            }
        }

        /// <summary>
        /// 点击前往按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GotoButton_Click(object sender, RoutedEventArgs e)
        {
            // With no date selected, Goto does nothing and the popup stays open.
            if(_picker.Calendar.SelectedDate == null)
            {
                return;
            }

            // 点击前往按钮后时间格式没有转成Utc时间，不能直接用默认的DateTimeKind
            DateTime selectedDateTime;
            // Passing the date through a short date string keeps only the calendar date at
            // midnight, with an unspecified kind, so ConvertTime treats it as wall-clock time in
            // TimeZone. For example, midnight in UTC+8 becomes 16:00 UTC on the previous day;
            // adding a picked time of 09:30 then gives 01:30 UTC on the picked date.
            var result = DateTime.TryParse(_picker.Calendar.SelectedDate.Value.ToShortDateString(), out selectedDateTime);
            selectedDateTime = TimeZoneInfo.ConvertTime(selectedDateTime, TimeZone, TimeZoneInfo.Utc);
            if (result)
            {
                selectedDateTime = selectedDateTime.Add(_picker.SelectedTime.Time);
                // The popup is closed and its handlers removed before CenterTime is set. A failed
                // parse leaves both the popup and CenterTime as they were.
                CalendarClosed();
                CenterTime = selectedDateTime;
            }
        }

        /// <summary>
        /// 控件关闭后释放相关对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalendarPopup_Closed(object sender, EventArgs e)
        {
            // Also runs after CalendarClosed itself sets IsOpen to false. Repeating it is
            // harmless, because removing a handler that is no longer attached does nothing.
            CalendarClosed();
        }

        /// <summary>
        /// 日期选择控件关闭时回调
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CalendarClosed();
        }

        /// <summary>
        /// 控件关闭时处理
        /// 释放相关对象
        /// </summary>
        private void CalendarClosed()
        {
            // The close time is stamped even when there is no popup, so the 200 ms guard in the
            // click handler always has a recent value.
            _calendarLastCloseTime = DateTime.Now;
            if (_calendarPopup != null && _picker != null)
            {
                _calendarPopup.IsOpen = false;
                _picker.CancelButton.Click -= CancelButton_Click;
                _picker.GotoButton.Click -= GotoButton_Click;
                _calendarPopup.Closed -= CalendarPopup_Closed;
            }
        }
        #endregion
    }

    /// <summary>
    /// 时间数据转换
    /// </summary>
    class ValueTextConverter : IMultiValueConverter
    {
        #region  IMultiValueConverter 接口实现
        /// <summary>
        /// 将原始值，转化为显示位置的值，需要组合自定义名称和具体时间
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects three bound values, in this order: a ScopeValue, the centre DateTime and a
            // TimeZoneInfo, plus a format string as the parameter. Any other shape yields an empty
            // label.
            if (values != null && values.Length > 2 && parameter != null)
            {
                try
                {
                    ScopeValue scopeValue = (ScopeValue)values[0];
                    DateTime centerTime = (DateTime)values[1];
                    TimeZoneInfo timeZone = (TimeZoneInfo)values[2];
                    string format = (string)parameter;
                    if (scopeValue != null)
                    {
                        // Int32.MinValue and Int32.MaxValue mark items without an hour offset.
                        // Otherwise Value is added as hours: with Value -2 and a centre time of
                        // 10:00, the time formatted in timeZone is 08:00, and the label becomes
                        // "(Name) " followed by that text.
                        if (centerTime != DateTime.MinValue && scopeValue.Value != Int32.MinValue && scopeValue.Value != Int32.MaxValue)
                        {
                            DateTime time = centerTime.AddHours(scopeValue.Value);
                            string timeString = DateTimeFormatter.ConvertAndFormat(format, timeZone, time);
                            timeString = "(" + scopeValue.Name + ") " + timeString;                            
                            return timeString;
                        }
                        // Without a usable time, the label falls back to the name alone. An empty
                        // name gives an empty label.
                        if (!string.IsNullOrEmpty(scopeValue.Name))
                        {
                            return scopeValue.Name;
                        }
                    }
                }
                catch (InvalidCastException)
                {
                    // Values of the wrong types give an empty label instead of a binding error.
                    return "";
                }
            }

            return "";
        }

        // target是时间控件然后从时间控件取时间，因为不能识别原始时间数据，所以这个方法不需要实现，不然会报错
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The labels can only be displayed, because the combined text cannot be split back
            // into a ScopeValue, a time and a zone.
            throw new NotSupportedException();
        }
        #endregion
    }
}
