/*
 * A modal dialog that collects the settings for one alarm-matrix view item and turns them into a
 * SmartWallViewItemSettings. The constructor fills the labels and combo lists from localized
 * resources and starts each combo on its first entry. The OK handler maps the controls to settings
 * values, stores the result in _newItem, sets DialogResult to OK and closes. Cancel clears
 * _newItem, so a caller should read NewItem only after the dialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    /// <summary>
    /// New SmartWall view item form
    /// </summary>
    public partial class NewSmartWallViewItemForm : Form
    {
        /// <summary>
        /// Result of the dialog: null until OK is clicked, and set back to null by Cancel.
        /// </summary>
        private VideoOS.CustomDevelopment.AlarmMatrix.Common.Client.SmartWallViewItemSettings _newItem;
        /// <summary>
        /// NewSmartWallViewItemForm constructor
        /// </summary>
        public NewSmartWallViewItemForm()
        {
            InitializeComponent();
            groupBoxNewSmartWallAlarmMatrixViewItem.Text = Properties.Resources.GroupBoxNewSmartWallAlarmMatrixViewItem;
            labelSCViewItemIndex.Text = Properties.Resources.LabelSmartWallMonitorViewItemIndex;
            labelSCViewItemSplitter.Text = Properties.Resources.LabelAlarmMatrixSplitter;
            labelSCViewItemOrientation.Text = Properties.Resources.Orientation;
            checkBoxShowAlarmList.Text = Properties.Resources.ShowAlarmList;
            labelAlarmListHeight.Text = Properties.Resources.AlarmListHeight;
            comboBoxOrientation.Items.Add(Properties.Resources.LiveOnLeftPlaybackOnRight);
            comboBoxOrientation.Items.Add(Properties.Resources.LiveOnTopPlaybackOnBottom);
            comboBoxOrientation.Items.Add(Properties.Resources.PlaybackOnLeftLiveOnRight);
            comboBoxOrientation.Items.Add(Properties.Resources.PlaybackOnTopLiveOnBottom);
            comboBoxOrientation.Items.Add(Properties.Resources.LiveOnly);
            comboBoxOrientation.Items.Add(Properties.Resources.PlaybackOnly);
            // Starting on entry 0 gives the OK handler a selection even if the user never touches
            // the list.
            comboBoxOrientation.SelectedIndex = 0;
            labelSCViewItemMode.Text = Properties.Resources.Mode;
            comboBoxMode.Items.Add(Properties.Resources.ModeDisplayLatestAlarm);
            comboBoxMode.Items.Add(Properties.Resources.ModeSwitchBetweenAlarms);
            comboBoxMode.SelectedIndex = 0;
            labelSCViewItemCloseAction.Text = Properties.Resources.CloseAlarmAction;
            // Entry 0 means no close action, so each CloseActions entry sits one index above its
            // position in CloseActions.
            comboBoxCloseAlarmAction.Items.Add(Properties.Resources.NoCloseAction);
            for (int i = 0; i < Common.Constants.CloseActions.Length; i++)
            {
                comboBoxCloseAlarmAction.Items.Add(Common.Constants.CloseActions[i]);
            }
            comboBoxCloseAlarmAction.SelectedIndex = 0;

            buttonOk.Text = Properties.Resources.ButtonOk;
            buttonCancel.Text = Properties.Resources.ButtonCancel;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The designer limits this to 1..99, so the cast to int loses nothing.
            int splitterPercent = (int)numericUpDownSplitter.Value;
            VideoOS.CustomDevelopment.AlarmMatrix.Common.AlarmMatrixItemOrientation orientation;
            // The orientation is found by comparing the selected item's text with the same
            // resource strings added in the constructor, so each string must stay distinct. Note
            // the mapping: "playback on left" gives LiveOnRight and "playback on top" gives
            // LiveOnBottom.
            if (comboBoxOrientation.Items[comboBoxOrientation.SelectedIndex].ToString() == Properties.Resources.LiveOnLeftPlaybackOnRight)
            {
                orientation = Common.AlarmMatrixItemOrientation.LiveOnLeft;
            }
            else if (comboBoxOrientation.Items[comboBoxOrientation.SelectedIndex].ToString() == Properties.Resources.LiveOnTopPlaybackOnBottom)
            {
                orientation = Common.AlarmMatrixItemOrientation.LiveOnTop;
            }
            else if (comboBoxOrientation.Items[comboBoxOrientation.SelectedIndex].ToString() == Properties.Resources.PlaybackOnLeftLiveOnRight)
            {
                orientation = Common.AlarmMatrixItemOrientation.LiveOnRight;
            }
            else if (comboBoxOrientation.Items[comboBoxOrientation.SelectedIndex].ToString() == Properties.Resources.PlaybackOnTopLiveOnBottom)
            {
                orientation = Common.AlarmMatrixItemOrientation.LiveOnBottom;
            }
            else if (comboBoxOrientation.Items[comboBoxOrientation.SelectedIndex].ToString() == Properties.Resources.LiveOnly)
            {
                orientation = Common.AlarmMatrixItemOrientation.OnlyLive;
            }
            else if (comboBoxOrientation.Items[comboBoxOrientation.SelectedIndex].ToString() == Properties.Resources.PlaybackOnly)
            {
                orientation = Common.AlarmMatrixItemOrientation.NoLive;
            }
            else
            {
                // Used only when the selected text matches none of the six resource strings.
                orientation = Common.AlarmMatrixItemOrientation.LiveOnLeft;
            }
            // Mode is true only for the first entry, "display latest alarm". The close action is
            // SelectedIndex minus one: "no close action" (index 0) gives -1, and the first
            // CloseActions entry (index 1) gives 0. The designer limits the index to 1..15 and the
            // list height to 20..400.
            _newItem = new Common.Client.SmartWallViewItemSettings(
                (int)numericUpDownViewItemIndex.Value,
                splitterPercent,
                orientation,
                (comboBoxMode.SelectedIndex == 0),
                comboBoxCloseAlarmAction.SelectedIndex - 1,
                checkBoxShowAlarmList.Checked,
                (int)numericUpDownAlarmListHeight.Value                
                );
            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();           
        }

        /// <summary>
        /// Gets a new view item
        /// </summary>
        public Common.Client.SmartWallViewItemSettings NewItem
        { get { return _newItem; } }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Clearing _newItem keeps a result from an earlier OK from being read after a cancel.
            DialogResult = DialogResult.Cancel;
            _newItem = null;
            Close();            
        }
    }
}
