/*
 * Wraps the `_time` editor and exposes a `DateTime` dependency property that binds two-way by
 * default. Values written to the property are first coerced to whole seconds. The change callback
 * then copies their time of day into `_time`. Time edits made in `_time` return to the property
 * only when keyboard focus leaves the control: they are joined with the current date part. `_time`
 * comes from the XAML, so `InitializeComponent` must run before any sync.
 */
#region Build directives

#define CODE_ANALYSIS

#endregion Build directives

#region Usings

using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using VideoOS.UI.Common.WPF.Utils.TimePicker;

#endregion Usings

namespace VideoOS.RemoteClient.Application.UI.EvidenceLock
{
    /// <summary>
    /// Interaction logic for TimePickerControl.xaml
    /// </summary>
    public partial class TimePickerControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimePickerControl" /> class.
        /// </summary>
        public TimePickerControl()
        {
            this.InitializeComponent();
            // The default value `DateTime.Today` raises no change callback, so the editor is
            // synced here by hand.
            this.UpdateWrappedControl();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets and sets the DateTime
        /// </summary>
        public DateTime DateTime
        {
            get { return (DateTime)this.GetValue(DateTimeProperty); }
            set { this.SetValue(DateTimeProperty, value); }
        }

        #endregion Properties

        #region  Protected methods

        /// <summary>
        /// Reacts when the focus state of the object changes
        /// </summary>
        /// <param name="e">Some information</param>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (this.IsKeyboardFocusWithin == false)
            {
                // Keeps the property's date and takes the time from the editor; e.g. a stored
                // 09:00 with an editor showing 14:30:15 gives the same day at 14:30:15.
                DateTime newDateTime = this.DateTime.Date.Add(this._time.Time);
                if (this.DateTime != newDateTime)
                {
                    // `SetCurrentValue` keeps any binding on the property in place, and the value
                    // still passes through coercion.
                    this.SetCurrentValue(DateTimeProperty, newDateTime);
                }
                // Coercion can store a value that differs from `newDateTime` when the editor's
                // time has fractional seconds. In that case the editor is reset to the stored
                // time.
                if (this.DateTime != newDateTime)
                {
                    this._time.Time = this.DateTime.TimeOfDay;
                }
            }
        }

        #endregion  Protected methods

        #region Private methods

        private static void PropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TimePickerControl timePickerControl = sender as TimePickerControl;
            timePickerControl.UpdateWrappedControl();
        }

        private static object CoerceDateTimeProperty(DependencyObject sender, object baseValue)
        {
            DateTime dt = (DateTime)baseValue;
            // Drops fractions of a second, so 10:15:30.750 becomes 10:15:30. The result's `Kind`
            // is Unspecified.
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
        }

        private void UpdateWrappedControl()
        {
            this._time.Time = this.DateTime.TimeOfDay;
        }

        #endregion Private methods

        #region  Members

        /// <summary>
        /// Identifies the DateTime dependency property
        /// </summary>
        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register("DateTime",
            typeof(DateTime),
            typeof(TimePickerControl),
            new FrameworkPropertyMetadata(
                DateTime.Today,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                PropertyChanged,
                CoerceDateTimeProperty));

        #endregion Members
    }
}
