using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client
{
    /// <summary>
    /// Property panel for one WPF alarm matrix view item, as the WinForms view item has it: it reads
    /// the current settings in through SetViewItemProperties and writes each operator change
    /// straight back to the view item manager.
    /// </summary>
    public class AlarmMatrixPropertiesWpfUserControl : PropertiesWpfUserControl
    {
        private string _className = "AlarmMatrixPropertiesWpfUserControl";
        private AlarmMatrixViewItemManagerWPF _viewItemManager;
        private ComboBox comboBoxOrientation = new ComboBox();
        private CheckBox checkBoxShowAlarmList = new CheckBox { Content = Properties.Resources.ShowAlarmList };
        private WPFNumericUpDown numericUpDownAlarmListHeight = new WPFNumericUpDown { MinValue = 20, MaxValue = 400 };
        private ComboBox comboBoxMode = new ComboBox();
        private ComboBox comboBoxCloseAlarmAction = new ComboBox();

        public AlarmMatrixPropertiesWpfUserControl(
            AlarmMatrixViewItemManagerWPF viewItemManager,
            AlarmMatrixItemOrientation orientation,
            int alarmListHeight,
            bool toggleAlarms,
            int closeAlarmActionIndex)
        {
            _viewItemManager = viewItemManager;

            // The order of these items must match the AlarmMatrixItemOrientation values, because
            // SelectedIndex is cast to and from that enum directly.
            comboBoxOrientation.Items.Add(Properties.Resources.LiveOnLeftPlaybackOnRight);
            comboBoxOrientation.Items.Add(Properties.Resources.LiveOnTopPlaybackOnBottom);
            comboBoxOrientation.Items.Add(Properties.Resources.PlaybackOnLeftLiveOnRight);
            comboBoxOrientation.Items.Add(Properties.Resources.PlaybackOnTopLiveOnBottom);
            comboBoxOrientation.Items.Add(Properties.Resources.LiveOnly);
            comboBoxOrientation.Items.Add(Properties.Resources.PlaybackOnly);
            // Index 0 means ToggleAlarms is false and index 1 means it is true.
            comboBoxMode.Items.Add(Properties.Resources.ModeDisplayLatestAlarm);
            comboBoxMode.Items.Add(Properties.Resources.ModeSwitchBetweenAlarms);
            comboBoxCloseAlarmAction.Items.Add(Properties.Resources.NoCloseAction);
            foreach (string closeAction in Constants.CloseActions)
            {
                comboBoxCloseAlarmAction.Items.Add(closeAction);
            }

            var panel = new StackPanel { Margin = new Thickness(4) };
            panel.Children.Add(new Label { Content = Properties.Resources.Orientation });
            panel.Children.Add(comboBoxOrientation);
            panel.Children.Add(checkBoxShowAlarmList);
            panel.Children.Add(new Label { Content = Properties.Resources.AlarmListHeight });
            panel.Children.Add(numericUpDownAlarmListHeight);
            panel.Children.Add(new Label { Content = Properties.Resources.Mode });
            panel.Children.Add(comboBoxMode);
            panel.Children.Add(new Label { Content = Properties.Resources.CloseAlarmAction });
            panel.Children.Add(comboBoxCloseAlarmAction);
            Content = panel;

            SetViewItemProperties(orientation, alarmListHeight, toggleAlarms, closeAlarmActionIndex);

            comboBoxOrientation.SelectionChanged += (s, e) => ViewItemPropertiesChanged();
            checkBoxShowAlarmList.Click += (s, e) => ViewItemPropertiesChanged();
            numericUpDownAlarmListHeight.ValueChanged += (s, e) => ViewItemPropertiesChanged();
            comboBoxMode.SelectionChanged += (s, e) => _viewItemManager.ToggleAlarms = comboBoxMode.SelectedIndex != 0;
            // The close actions follow the no-action entry, so the stored index is one less.
            comboBoxCloseAlarmAction.SelectionChanged += (s, e) => _viewItemManager.CloseAlarmActionIndex = comboBoxCloseAlarmAction.SelectedIndex - 1;
        }

        /// <summary>
        /// Loads stored view item values into the controls; only operator changes are written back.
        /// </summary>
        public void SetViewItemProperties(AlarmMatrixItemOrientation Orientation, int AlarmListHeight, bool ToggleAlarms, int CloseAlarmActionIndex)
        {
            try
            {
                _settingProperties = true;
                comboBoxOrientation.SelectedIndex = (int)Orientation;
                // A height of zero or less means the list is hidden; the spinner keeps its value.
                checkBoxShowAlarmList.IsChecked = AlarmListHeight > 0;
                if (AlarmListHeight > 0)
                {
                    numericUpDownAlarmListHeight.Value = AlarmListHeight;
                }
                numericUpDownAlarmListHeight.IsEnabled = AlarmListHeight > 0;
                comboBoxMode.SelectedIndex = ToggleAlarms ? 1 : 0;
                comboBoxCloseAlarmAction.SelectedIndex = CloseAlarmActionIndex < 0 ? 0 : CloseAlarmActionIndex + 1;
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "SetViewItemProperties", ex);
            }
            finally
            {
                _settingProperties = false;
            }
        }

        private bool _settingProperties;

        /// <summary>
        /// Change the orientation and alarm list height in the ViewItemManager; an unchecked alarm
        /// list is sent as height 0.
        /// </summary>
        private void ViewItemPropertiesChanged()
        {
            if (_settingProperties)
                return;
            try
            {
                bool showAlarmList = checkBoxShowAlarmList.IsChecked == true;
                numericUpDownAlarmListHeight.IsEnabled = showAlarmList;
                _viewItemManager.SetViewItemProperties(
                    (AlarmMatrixItemOrientation)comboBoxOrientation.SelectedIndex,
                    showAlarmList ? numericUpDownAlarmListHeight.Value : 0);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ViewItemPropertiesChanged", ex);
                EnvironmentManager.Instance.ExceptionDialog("AlarmMatrix Properties UserControl", ex);
            }
        }
    }
}
