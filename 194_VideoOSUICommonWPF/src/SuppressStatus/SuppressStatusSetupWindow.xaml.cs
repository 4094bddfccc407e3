using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Resources;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.UI.Common.WPF.SuppressStatus
{
    /// <summary>
    /// The user control used for configuring and modifying Suppress Status items.
    /// </summary>
    public partial class SuppressStatusSetupWindow : Window
    {
        /// <summary>
        /// Store the suppress status item to be created or modified.
        /// </summary>
        private SuppressStatusListItem _suppressStatusListItem;

        /// <summary>
        /// Is the window initializing.
        /// </summary>
        private bool _initializing;

        /// <summary>
        /// Is the window modifying or configuring a new Suppress Status item.
        /// </summary>
        private bool _isModifying;

        /// <summary>
        /// Store the server id for this window.
        /// </summary>
        private object _serverId;

        /// <summary>
        /// Store the <see cref="SuppressStatusWindowCallback"/> to be used by this window.
        /// </summary>
        private SuppressStatusWindowCallback _callBack;

        /// <summary>
        /// Store the <see cref="SuppressStatusWindowConvertTimeCallback"/> to be used by this window.
        /// </summary>
        private SuppressStatusWindowConvertTimeCallback _convertTimeCallBack;

        /// <summary>
        /// Initializes a new instance of the <see cref="SuppressStatusSetupWindow"/> class.
        /// </summary>
        /// <param name="suppressStatusListItem">The suppress status item to be configured.</param>
        /// <param name="serverId">The server id.</param>
        /// <param name="isModifying">If item should be added or modified.</param>
        /// <param name="callBack">The call back item.</param>
        /// <param name="convertTimeCallBack">The convert time call back item.</param>
        public SuppressStatusSetupWindow(SuppressStatusListItem suppressStatusListItem, object serverId, bool isModifying, SuppressStatusWindowCallback callBack, SuppressStatusWindowConvertTimeCallback convertTimeCallBack)
        {
            // Keeps Validate from running while the constructor fills the controls, since
            // TextChanged and Checked fire during this setup.
            _initializing = true;

            InitializeComponent();

            FlowDirection = RtlUtility.SelectedFlowDirection;
            // Fall back to en-US if the localized title cannot be formatted
            var prevCulture = Thread.CurrentThread.CurrentCulture;
            var prevUiCulture = Thread.CurrentThread.CurrentUICulture;
            // If the localized title format fails, it is retried once with en-US; any other
            // failure leaves an empty title. The finally block always restores both thread
            // cultures.
            try
            {
                try
                {
                    Title = string.Format(CultureInfo.CurrentUICulture, Strings.SuppressStatusTitle, suppressStatusListItem.SourceName);
                }
                catch (FormatException)
                {
                    var testCulture = new CultureInfo("en-US");
                    Thread.CurrentThread.CurrentCulture = testCulture;
                    Thread.CurrentThread.CurrentUICulture = testCulture;
                    // CultureInfo.CurrentUICulture here reads the en-US culture just set on the
                    // thread.
                    Title = string.Format(CultureInfo.CurrentUICulture, Strings.SuppressStatusTitle, suppressStatusListItem.SourceName);
                }
            }
            catch
            {
                Title = string.Empty;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = prevCulture;
                Thread.CurrentThread.CurrentUICulture = prevUiCulture;
            }

            _suppressStatusListItem = suppressStatusListItem;
            _isModifying = isModifying;
            _serverId = serverId;
            _callBack = callBack;
            _convertTimeCallBack = convertTimeCallBack;

            // Both times pass through the same callback, so their difference is measured on one
            // clock.
            DateTime suppressTime = _convertTimeCallBack.Invoke(_suppressStatusListItem.Time);
            DateTime currentTime = _convertTimeCallBack.Invoke(DateTime.UtcNow);
            TimeSpan timeSpan = (suppressTime - currentTime);
            // Clamped to at least one minute, so an item whose time has already passed opens with
            // a value of 1.
            TimeSpan minTimeSpan = new TimeSpan(0, 0, 1, 0, 0);
            if (timeSpan < minTimeSpan)
            {
                timeSpan = minTimeSpan;
            }
            // Unit choice: under 120 minutes shows minutes, under 48 hours shows hours, otherwise
            // days. Example: 90 minutes gives "90" Minutes, 150 minutes gives 2.5 hours, which
            // Convert.ToInt32 rounds to even, giving "2" Hours, and 72 hours gives "3" Days.
            double totalMinutes = timeSpan.TotalMinutes;
            if (totalMinutes < 120.0)
            {
                suppressStatusForTextBox.Text = Convert.ToInt32(totalMinutes).ToString();
            }
            else
            {
                double totalHours = timeSpan.TotalHours;
                if (totalHours < 48)
                {
                    suppressStatusForTextBox.Text = Convert.ToInt32(totalHours).ToString();
                    suppressStatusForComboBox.SelectedIndex = 1;
                }
                else
                {
                    double totalDays = timeSpan.TotalDays;
                    suppressStatusForTextBox.Text = Convert.ToInt32(totalDays).ToString();
                    suppressStatusForComboBox.SelectedIndex = 2;
                }

            }

            // Checking For runs its Checked handler, which enables the duration controls and
            // disables the date and time pickers.
            suppressStatusForRadioButton.IsChecked = true;
            suppressStatusUntilDatePicker.SelectedDate = suppressTime;
            // Subscribed after SelectedDate is set, so the initial assignment does not raise this
            // handler.
            suppressStatusUntilDatePicker.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(suppressStatusUntilDatePicker_SelectedDateChanged);
            // The time picker receives the time of day of the end time.
            suppressStatusUntilTimePickerTime.Time = (currentTime + timeSpan).TimeOfDay;

            suppressStatusCommentTextBox.Text = _suppressStatusListItem.Comment;

            _initializing = false;
        }

        /// <summary>
        /// Handles the SelectedDateChanged event of the suppressStatusUntilDatePicker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void suppressStatusUntilDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            Validate();
        }
        /// <summary>
        /// Handles the TimeChanged event of the suppressStatusUntilTimePickerTime control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void suppressStatusUntilTimePickerTime_TimeChanged(object sender, EventArgs e)
        {
            Validate();
        }

        /// <summary>
        /// Handles the Checked event of the checkBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            Validate();
        }

        /// <summary>
        /// Handles the Click event of the okButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // In For mode the end is counted from the current UTC time. Otherwise the chosen date
            // and time are taken as local and converted to UTC.
            if (suppressStatusForRadioButton.IsChecked == true && suppressStatusForTextBox.Text != string.Empty)
            {
                DateTime dateTimeUtcNow = DateTime.UtcNow;
                switch (suppressStatusForComboBox.SelectedIndex)
                {
                    case 0:
                        _suppressStatusListItem.Time = (dateTimeUtcNow.AddMinutes(Convert.ToInt32(suppressStatusForTextBox.Text)));
                        break;
                    case 1:
                        _suppressStatusListItem.Time = (dateTimeUtcNow.AddHours(Convert.ToInt32(suppressStatusForTextBox.Text)));
                        break;
                    case 2:
                        _suppressStatusListItem.Time = (dateTimeUtcNow.AddDays(Convert.ToInt32(suppressStatusForTextBox.Text)));
                        break;
                }
            }
            else
            {
                // With no date selected this gives DateTime.MinValue.
                DateTime dateTime = suppressStatusUntilDatePicker.SelectedDate.GetValueOrDefault();
                _suppressStatusListItem.Time = (dateTime.Add(suppressStatusUntilTimePickerTime.Time));
                // ConvertTimeToUtc treats a value of unspecified kind as local time.
                _suppressStatusListItem.Time = TimeZoneInfo.ConvertTimeToUtc(_suppressStatusListItem.Time);
            }

            _suppressStatusListItem.Comment = suppressStatusCommentTextBox.Text;

            // The window closes only when the callback accepts the item. Otherwise it stays open
            // so the operator can correct the input.
            if (_callBack.Invoke(_suppressStatusListItem, _serverId, _isModifying))
            {
                Close();
            }
        }

        /// <summary>
        /// Handles the PreviewTextInput event of the suppressStatusForTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextCompositionEventArgs"/> instance containing the event data.</param>
        private void suppressStatusForTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each typed chunk that is not an integer is rejected. Text that arrives by other
            // means is checked again in Validate.
            int num;
            var result = int.TryParse(e.Text, out num);

            if (!result)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the suppressStatusForTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
        private void suppressStatusForTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();
        }

        /// <summary>
        /// Handles the Checked event of the suppressStatusForRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void suppressStatusForRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Only the controls of the selected mode are enabled.
            suppressStatusUntilDatePicker.IsEnabled = false;
            suppressStatusUntilTimePickerTime.IsEnabled = false;

            suppressStatusForComboBox.IsEnabled = true;
            suppressStatusForTextBox.IsEnabled = true;
        }

        /// <summary>
        /// Handles the Unchecked event of the suppressStatusForRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void suppressStatusForRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            suppressStatusUntilDatePicker.IsEnabled = true;
            suppressStatusUntilTimePickerTime.IsEnabled = true;

            suppressStatusForComboBox.IsEnabled = false;
            suppressStatusForTextBox.IsEnabled = false;
        }

        /// <summary>
        /// Validate the data for this window.
        /// </summary>
        private void Validate()
        {
            // OK is enabled only for a positive whole duration in For mode, or for an end time
            // later than now (UTC) in Until mode.
            if (!_initializing)
            {
                bool isValidinterval = true;
                bool isValidUntil = true;
                if (suppressStatusForRadioButton.IsChecked == true)
                {
                    if (suppressStatusForTextBox.Text.Equals(string.Empty))
                    {
                        isValidinterval = false;
                    }
                    int num;
                    // A failed parse leaves num at 0, so the check below also marks the value
                    // invalid.
                    if (!int.TryParse(suppressStatusForTextBox.Text, out num))
                    {
                        isValidinterval = false;
                    }
                    if (num < 1)
                    {
                        isValidinterval = false;
                    }
                }
                else
                {
                    // Built the same way as in okButton_Click, so what is validated matches what
                    // is saved.
                    DateTime dateTime = suppressStatusUntilDatePicker.SelectedDate.GetValueOrDefault();
                    dateTime = dateTime.Add(suppressStatusUntilTimePickerTime.Time);
                    dateTime = TimeZoneInfo.ConvertTimeToUtc(dateTime);
                    if (dateTime <= DateTime.UtcNow)
                    {
                        isValidUntil = false;
                    }
                }


                if (isValidinterval && isValidUntil)
                {
                    okButton.IsEnabled = true;
                }
                else
                {
                    okButton.IsEnabled = false;
                }
            }
        }
    }
}
