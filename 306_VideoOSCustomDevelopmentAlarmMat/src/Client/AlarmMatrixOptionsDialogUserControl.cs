/*
 * Lets the user view and edit the plugin's settings on three tabs: general display, alarm
 * definition filters, and where to show alarms when none is on screen. The constructor builds the
 * controls and sets their texts, and Init then copies each value from the stored settings object
 * into the controls and attaches the change handlers. The event handlers only switch controls on
 * and off, open pickers, and add or remove list rows. The read-only properties read the current
 * control values back out. The view FQID, monitor FQID and smart wall item list live in fields
 * because no control holds them, and each alarm definition or smart wall item row keeps its
 * settings object in its Tag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Properties;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// The AlarmMatrixOptionsDialogUserControl provides an interface for viewing and modifying the user-controlled properties of the AlarmMatrix plugin.
    /// </summary>
    public class AlarmMatrixOptionsDialogUserControl : OptionsDialogUserControl
    {
        /// <summary>
        /// Used as the source name when Init logs an exception.
        /// </summary>
        internal static string _className = "AlarmMatrixOptionsDialogUserControl";
        /// <summary>
        /// Received in the constructor and read by Init. Init also writes a clamped floating window
        /// height or width back into it.
        /// </summary>
        private Common.Client.SettingsObject _settingsObject;
        /// <summary>
        /// Set by Init and by the view picker, and null when no view is chosen.
        /// FloatingWindowViewItemFQID returns it as is.
        /// </summary>
        private Platform.FQID _floatingWindowViewItemFQID;
        /// <summary>
        /// Set by Init and by the monitor picker. The picker sets it to null when the chosen item
        /// is not of kind SmartWallMonitor.
        /// </summary>
        private Platform.FQID _smartWallMonitorFQID;
        /// <summary>
        /// Replaced with a new picker on every click of the monitor Browse button.
        /// </summary>
        private ItemPickerForm itemPickerForm;
        /// <summary>
        /// Starts as an empty list. Init replaces it with the stored configuration, and
        /// UpdateSmartWallConfiguration replaces it with a new list built from the rows after each
        /// add or delete.
        /// </summary>
        private List<Common.Client.SmartWallViewItemSettings> _smartWallViewItems = new List<Common.Client.SmartWallViewItemSettings>();

        #region Constructors / Events

        /// <summary>
        /// Constructor for the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        /// <param name="settingsObject">Settings object that stores the configurable properties for the AlarmMatrix plugin.</param>
        public AlarmMatrixOptionsDialogUserControl(Common.Client.SettingsObject settingsObject)
        {
            // Must run before anything below, because it creates every control the following lines
            // set texts on.
            InitializeComponent();

            // These texts from Resources replace the placeholder texts set in InitializeComponent.
            tabPageGeneral.Text = Resources.TabPageGeneral;
            groupBoxTimerSettings.Text = Resources.GroupBoxTimerSettings;
            labelPreAlarmBuffer.Text = Resources.PreAlarmBuffer;
            labelLoopInterval.Text = Resources.LoopInterval;
            groupBoxVideoFeeds.Text = Resources.GroupBoxVideoFeeds;
            labelLiveVideoFeeds.Text = Resources.LiveVideoFeeds;
            // The order of these three items matters: the selected index is cast to and from
            // Common.VideoFeeds, so item n must match enum value n.
            comboBoxLiveVideoFeeds.Items.Add(Resources.ShowAlarmSourceLive);
            comboBoxLiveVideoFeeds.Items.Add(Resources.ShowRelatedDevicesLive);
            comboBoxLiveVideoFeeds.Items.Add(Resources.ShowAlarmSourceAndRelatedDevicesLive);
            labelPlaybackVideoFeeds.Text = Resources.PlaybackVideoFeeds;
            // Same order rule as the live combo box, because PlaybackVideoFeeds casts
            // SelectedIndex the same way.
            comboBoxPlaybackVideoFeeds.Items.Add(Resources.ShowAlarmSourcePlayback);
            comboBoxPlaybackVideoFeeds.Items.Add(Resources.ShowRelatedDevicesPlayback);
            comboBoxPlaybackVideoFeeds.Items.Add(Resources.ShowAlarmSourceAndRelatedDevicesPlayback);
            checkBoxEnableSoundOnAlarm.Text = Resources.CheckBoxEnableSoundAlarm;
            // The caption is set to as many spaces as the check box text has characters. The check
            // box sits at the caption position, so it covers a blank strip instead of overlapping
            // text.
            groupBoxSoundAlarm.Text = "".PadLeft(checkBoxEnableSoundOnAlarm.Text.Length);
            buttonWavFileBrowse.Text = Resources.ButtonBrowse;
            groupBoxBorder.Text = Resources.ViewItemBorder;
            labelBorderWidth.Text = Resources.BorderWidth;
            labelBorderPrimaryColor.Text = Resources.BorderPrimaryColor;
            checkBoxBorderFlash.Text = Resources.BorderFlash;
            labelBorderAlternatingColor.Text = Resources.BorderAlternatingColor;
            checkBoxShowLiveOverlay.Text = Resources.ShowLiveOverlayImageTimestamp;
            // Same blank-caption method, so the overlay check box acts as this group's title.
            groupBoxLiveOverlayTimer.Text = "".PadLeft(checkBoxShowLiveOverlay.Text.Length);
            labelLiveOverlayFontSize.Text = Resources.LiveOverlayFontSize;
            tabPageAlarmDefinitions.Text = Resources.TabPageAlarmDefinitions;
            checkBoxUseAlarmDefinitionFilters.Text = Resources.CheckBoxUseAlarmDefinitionFilters;
            // Same blank-caption method for the alarm definition filter check box.
            groupBoxAlarmDefinitions.Text = "".PadLeft(checkBoxUseAlarmDefinitionFilters.Text.Length);
            buttonAddAlarmDefinition.Text = Resources.ButtonAdd;
            buttonDeleteAlarmDefinition.Text = Resources.ButtonDelete;
            tabPageSmartWallAndPopUp.Text = Resources.TabPageSmartWallAndPopUp;
            groupBoxSmartWalllAndPopUp.Text = Resources.GroupBoxSmartWalllAndPopUp;
            radioButtonNoSmartWallOrFloatingWindow.Text = Resources.NoActiveItemAction_DoNothing;
            radioButtonFloatingWindow.Text = Resources.NoActiveItemAction_OpenFloatingWindow;
            groupBoxFloatingWindow.Text = Resources.Settings;
            labelFloatingWindowView.Text = Resources.LabelFloatingWindowView;
            buttonFloatingWindowViewBrowse.Text = Resources.ButtonBrowse;
            labelFloatingWindowXPos.Text = Resources.LabelFloatingWindowXPos;
            labelFloatingWindowYPos.Text = Resources.LabelFloatingWindowYPos;
            labelFloatingWindowWidth.Text = Resources.LabelFloatingWindowWidth;
            labelFloatingWindowHeight.Text = Resources.LabelFloatingWindowHeight;
            labelFloatingWindowPreferedScreen.Text = Resources.LabelFloatingWindowPreferedScreen;
            // Screen names are added in the order returned, so combo index i refers to screens[i],
            // and that index is saved as FloatingWindowScreenIndex. If no list is returned, the
            // combo box stays empty.
            List<Item> screens = Configuration.Instance.GetItemsByKind(Kind.Screen);
            if (screens != null)
            {
                for (int i = 0; i < screens.Count; i++)
                {
                    comboBoxScreen.Items.Add(screens[i].Name);
                }
            }
            radioButtonSmartWall.Text = Resources.NoActiveItemAction_SendToSmartWall;
            groupBoxSmartWall.Text = Resources.Settings;
            labelSmartWallMonitor.Text = Resources.LabelSmartWallMonitor;
            buttonSmartWallMonitorBrowse.Text = Resources.ButtonBrowse;
            // Column positions 0 to 5 must match the order of the six sub-item strings that Init
            // and buttonSmartWallViewItemAdd_Click write into each row.
            listViewSmartWallItems.Columns[0].Text = Resources.LabelSmartWallMonitorViewItemIndex;
            listViewSmartWallItems.Columns[1].Text = Resources.LabelAlarmMatrixSplitter;
            listViewSmartWallItems.Columns[2].Text = Resources.Orientation;
            listViewSmartWallItems.Columns[3].Text = Resources.Mode;
            listViewSmartWallItems.Columns[4].Text = Resources.CloseAlarmAction;
            listViewSmartWallItems.Columns[5].Text = Resources.AlarmListHeight;
            buttonSmartWallViewItemAdd.Text = Resources.ButtonAdd;
            labelAlarmMatrixViewItems.Text = Resources.LabelSmartWallMonitorAlarmMatrixViewItems;
            buttonSmartWallViewItemDelete.Text = Resources.ButtonDelete;


            // Only stored here. No control shows a stored value until Init runs.
            _settingsObject = settingsObject;
        }

        /// <summary>
        /// Called upon initialization of the AlarmMatrixOptionsDialogUserControl.  Use this method to configure the
        /// initial display of the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public override void Init()
        {
            // If any step below throws, the exception is logged and the rest of the fill is
            // skipped. Controls not yet set keep their designer defaults, and the radio handlers
            // after the catch are still attached.
            try
            {
                //Set the any of the configuration settings found in the _settingsObject here to configure the initial display of any UI components.
                numericUpDownPreAlarmBuffer.Value = (decimal)_settingsObject.PreAlarmBuffer;
                // The NumericUpDown.Value setter throws when the value is outside Minimum and
                // Maximum. The loop interval minimum is 1, so a stored 0 ends the fill here.
                numericUpDownLoopInterval.Value = (decimal)_settingsObject.LoopInterval;
                // Both settings are enums used directly as combo indexes, so only values 0 to 2
                // map to an item.
                comboBoxLiveVideoFeeds.SelectedIndex = (int)_settingsObject.LiveVideoFeeds;
                comboBoxPlaybackVideoFeeds.SelectedIndex = (int)_settingsObject.PlaybackVideoFeeds;
                // A null path means sound is off, and any non-null path, even an empty one, means
                // sound is on. This one chained assignment sets the check box and enables the path
                // box and Browse button together.
                textBoxWavFilePath.Enabled = buttonWavFileBrowse.Enabled = checkBoxEnableSoundOnAlarm.Checked = (_settingsObject.WavFilePath != null);
                // A null path is shown as an empty text box.
                textBoxWavFilePath.Text = _settingsObject.WavFilePath == null ? "" : _settingsObject.WavFilePath;
                numericUpDownBorderWidth.Value = (decimal)_settingsObject.BorderWidth;
                buttonBorderPrimaryColor.BackColor = _settingsObject.BorderPrimaryColor;
                // The button displays the colour twice: as its BackColor and as the colour's Name
                // in its text.
                buttonBorderPrimaryColor.Text = _settingsObject.BorderPrimaryColor.Name;
                // The alternating colour only applies while flashing, so its button is enabled
                // only when flashing is checked.
                buttonBorderAlternatingColor.Enabled = checkBoxBorderFlash.Checked = _settingsObject.FlashEnabled;
                buttonBorderAlternatingColor.BackColor = _settingsObject.BorderAlternatingColor;
                buttonBorderAlternatingColor.Text = _settingsObject.BorderAlternatingColor.Name;
                numericUpDownLiveOverlayFontSize.Enabled = checkBoxShowLiveOverlay.Checked = _settingsObject.LiveOverlayEnabled;
                numericUpDownLiveOverlayFontSize.Value = (decimal)_settingsObject.LiveOverlayFontSize;
                // These handlers are attached after the Checked values above are set, so they do
                // not run for the initial values. The matching Enabled states were already set
                // directly.
                checkBoxEnableSoundOnAlarm.CheckedChanged += new EventHandler(checkBoxEnableSoundOnAlarm_CheckedChanged);
                checkBoxBorderFlash.CheckedChanged += new EventHandler(checkBoxBorderFlash_CheckedChanged);
                checkBoxShowLiveOverlay.CheckedChanged += new EventHandler(checkBoxShowLiveOverlay_CheckedChanged);

                // The alarm definition column headers get their localized text here rather than in
                // the constructor.
                alarmDefinitionNameColumnHeader.Text = Resources.LabelAlarmDefinitionName;
                customPreAlarmColumnHeader.Text = Resources.LabelPreAlarmBuffer;
                customLoopIntervalColumnHeader.Text = Resources.LabelLoopInterval;

                // A checked box means filtering by definitions. Its inverse is saved as
                // SubscribeToAllAlarmDefinitions.
                listViewAlarmDefinitions.Enabled =
                    buttonAddAlarmDefinition.Enabled = checkBoxUseAlarmDefinitionFilters.Checked = !_settingsObject.SubscribeToAllAlarmDefinitions;
                // Stored definitions are listed only when filtering. Otherwise the list stays
                // empty, and the AlarmDefinitions property then returns an empty collection.
                if (!_settingsObject.SubscribeToAllAlarmDefinitions)
                {
                    listViewAlarmDefinitions.Items.Clear();
                    foreach(var alarmDefinition in _settingsObject.AlarmDefinitions)
                    {
                        listViewAlarmDefinitions.Items.Add(CreateAlarmDefinitionListViewItem (alarmDefinition));
                    }
                }
                // Attached only after the initial Checked value is set, for the same reason as the
                // handlers above.
                checkBoxUseAlarmDefinitionFilters.CheckedChanged += new EventHandler(CheckBoxUseAlarmDefinitionFilters_CheckedChanged);
                listViewAlarmDefinitions.SelectedIndexChanged += new EventHandler(ListBoxAlarmDefinitions_SelectedIndexChanged);

                // 2 selects smart wall, 1 selects floating window, and any other value selects do
                // nothing. This matches the values the SmartWallOrFloatingWindowEnabled getter
                // returns.
                if (_settingsObject.SmartWallOrFloatingWindowEnabled == 2) radioButtonSmartWall.Checked = true;
                else if (_settingsObject.SmartWallOrFloatingWindowEnabled == 1) radioButtonFloatingWindow.Checked = true;
                else radioButtonNoSmartWallOrFloatingWindow.Checked = true;

                // The floating window controls are usable only while the floating window option is
                // selected.
                textBoxViewPath.Enabled =
                    buttonFloatingWindowViewBrowse.Enabled =
                    numericUpDownXPos.Enabled =
                    numericUpDownYPos.Enabled =
                    numericUpDownWidth.Enabled =
                    comboBoxScreen.Enabled =
                    numericUpDownHeight.Enabled = radioButtonFloatingWindow.Checked;

                // The smart wall controls are usable only while the smart wall option is selected.
                textBoxSmartWallMonitorPath.Enabled =
                    buttonSmartWallMonitorBrowse.Enabled =
                    listViewSmartWallItems.Enabled =
                    buttonSmartWallViewItemAdd.Enabled =
                    buttonSmartWallViewItemDelete.Enabled = radioButtonSmartWall.Checked;

                // Each row keeps its SmartWallViewItemSettings object in Tag.
                // UpdateSmartWallConfiguration rebuilds the saved list from those Tags, so every
                // row needs one.
                listViewSmartWallItems.Items.Clear();
                foreach (var item in _settingsObject.SmartWallItemConfiguration)
                {
                    // The six strings follow the column order set in the constructor: index,
                    // splitter, orientation, mode, close action and alarm list height.
                    listViewSmartWallItems.Items.Add(new ListViewItem(
                        new string[]
                        {
                            item.Index.ToString(),
                            item.SplitterPosition.ToString(),
                            GetOrientationString(item.Orientation),
                            GetToggleAlarmsString(item.ToggleAlarms),
                            GetCloseActionString(item.CloseActionIndex),
                            item.AlarListHeightString
                        })
                        { Tag = item });

                }

                // Init takes the stored list as is. Later adds and deletes replace the field with
                // a new list instead of changing this one.
                _smartWallViewItems = _settingsObject.SmartWallItemConfiguration;
                _floatingWindowViewItemFQID = _settingsObject.FloatingWindowViewItemFQID;
                if (_floatingWindowViewItemFQID != null)
                {
                    // Shown as slash-joined item names from the top of the hierarchy down to the
                    // view.
                    textBoxViewPath.Text = GetParentPath(_floatingWindowViewItemFQID);
                }

                // X and Y must lie between 0 and 10000, the designer range; otherwise the Value
                // setter throws and the fill stops.
                numericUpDownXPos.Value = _settingsObject.FloatingWindowXPos;
                numericUpDownYPos.Value = _settingsObject.FloatingWindowYPos;
                // A stored height below the 200 minimum is raised to 200 and written back to the
                // settings object. For example, a stored 0 becomes 200, so the Value setter below
                // does not throw.
                if (_settingsObject.FloatingWindowHeight < numericUpDownHeight.Minimum)
                {
                    _settingsObject.FloatingWindowHeight = (int)numericUpDownHeight.Minimum;
                }
                numericUpDownHeight.Value = _settingsObject.FloatingWindowHeight;
                // Same clamp for the width, whose minimum is also 200.
                if (_settingsObject.FloatingWindowWidth < numericUpDownWidth.Minimum)
                {
                    _settingsObject.FloatingWindowWidth = (int)numericUpDownWidth.Minimum;
                }
                numericUpDownWidth.Value = _settingsObject.FloatingWindowWidth;
                // A negative index, or one past the last listed screen, falls back to the first
                // screen.
                if (_settingsObject.FloatingWindowScreenIndex >= 0 && comboBoxScreen.Items.Count > _settingsObject.FloatingWindowScreenIndex)
                {
                    comboBoxScreen.SelectedIndex = _settingsObject.FloatingWindowScreenIndex;
                }
                else
                {
                    comboBoxScreen.SelectedIndex = 0;
                }
                // The monitor path is filled in only when a monitor FQID was stored; otherwise the
                // text box stays empty.
                _smartWallMonitorFQID = _settingsObject.SmartWallMonitorFQID;
                if (_smartWallMonitorFQID != null)
                {
                    textBoxSmartWallMonitorPath.Text = GetParentPath(_smartWallMonitorFQID);
                }
            }
            catch (Exception exc)
            {
                // Logged, then execution continues to the radio handler wiring below.
                Common.Logger.LogException(_className, "Init", exc);
            }

            //only after initialization of ui
            radioButtonNoSmartWallOrFloatingWindow.CheckedChanged += new EventHandler(radioButtonShowSmartWallOrFloatingWindow_CheckedChanged);
            // All three radio buttons share one handler. A change fires CheckedChanged on both the
            // button being unchecked and the one being checked, but the handler recomputes from
            // the current states, so running it twice gives the same result.
            radioButtonFloatingWindow.CheckedChanged += new EventHandler(radioButtonShowSmartWallOrFloatingWindow_CheckedChanged);
            radioButtonSmartWall.CheckedChanged += new EventHandler(radioButtonShowSmartWallOrFloatingWindow_CheckedChanged);
        }

        /// <summary>
        /// Keeps the path box and Browse button usable only while sound is enabled.
        /// </summary>
        private void checkBoxEnableSoundOnAlarm_CheckedChanged(object sender, EventArgs e)
        {
            textBoxWavFilePath.Enabled =
            buttonWavFileBrowse.Enabled = checkBoxEnableSoundOnAlarm.Checked;
        }

        /// <summary>
        /// The dialog has no file filter, so any file can be chosen. Cancelling leaves the current
        /// path unchanged, and the using block disposes the dialog.
        /// </summary>
        private void buttonWavFileBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxWavFilePath.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// colorDialog1 is shared with the alternating colour button. Its Color keeps the last
        /// pick, so the dialog opens on whichever colour was chosen most recently on either button.
        /// </summary>
        private void buttonBorderPrimaryColor_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                buttonBorderPrimaryColor.BackColor = colorDialog1.Color;
                // Color.Name is the known colour name, or a hex ARGB string for a custom colour.
                buttonBorderPrimaryColor.Text = colorDialog1.Color.Name;
            }
        }

        /// <summary>
        /// Enables the alternating colour only while flashing is on.
        /// </summary>
        private void checkBoxBorderFlash_CheckedChanged(object sender, EventArgs e)
        {
            buttonBorderAlternatingColor.Enabled = checkBoxBorderFlash.Checked;
        }

        /// <summary>
        /// Same pattern as the primary colour, using the shared colorDialog1.
        /// </summary>
        private void buttonBorderAlternatingColor_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                buttonBorderAlternatingColor.BackColor = colorDialog1.Color;
                buttonBorderAlternatingColor.Text = colorDialog1.Color.Name;
            }
        }

        /// <summary>
        /// Enables the font size only while the overlay is shown.
        /// </summary>
        private void checkBoxShowLiveOverlay_CheckedChanged(object sender, EventArgs e)
        {
            numericUpDownLiveOverlayFontSize.Enabled = checkBoxShowLiveOverlay.Checked;
        }

        /// <summary>
        /// Enables the list and Add button only while filtering. Delete stays controlled by the
        /// list selection.
        /// </summary>
        private void CheckBoxUseAlarmDefinitionFilters_CheckedChanged(object sender, EventArgs e)
        {
            listViewAlarmDefinitions.Enabled = buttonAddAlarmDefinition.Enabled = checkBoxUseAlarmDefinitionFilters.Checked;
        }

        /// <summary>
        /// This method adds an alarm defintion to the alarm management configurations.
        /// </summary>
        /// <param name="sender">The instance containing the event data.</param>
        /// <param name="e">The event data.</param>
        private void AddAlarmDefinitionButton_Click(object sender, EventArgs e)
        {
            //collect alarm definitions used in configuration
            ServerId id = EnvironmentManager.Instance.MasterSite.ServerId;
            // Builds a configuration client from the master site's host name and port and the
            // current login credentials. BasicUser is true only when the login auth type is the
            // string "Basic".
            var api = new Common.ConfigAPIClient
            {
                ServerAddress = id.ServerHostname,
                Serverport = id.Serverport,
                BasicUser = EnvironmentManager.Instance.LoginAuthType == "Basic",
                Username = EnvironmentManager.Instance.LoginNetworkCredential.UserName,
                Password = EnvironmentManager.Instance.LoginNetworkCredential.Password
            };
            // Must be called before Connected and GetAlarmDefinitions are used.
            api.Initialize();
            // Stays null when no connection is made or no names are returned, and is then passed
            // to the dialog unchanged.
            List<String> alarmdefinitions = null;

            if (api != null && api.Connected)
            {
                // Fetches the names of the alarm definitions from the server.
                alarmdefinitions = api.GetAlarmDefinitions();
                if (alarmdefinitions != null)
                {
                    // Removes names already in the list, so the dialog offers only names not yet
                    // added. Matching is an exact string comparison, and List.Remove drops only
                    // the first occurrence.
                    foreach (var item in listViewAlarmDefinitions.Items)
                    {
                        var setting = ((ListViewItem)item).Tag as Common.Client.AlarmDefinitionSetting;
                        if (setting != null &&  alarmdefinitions.Contains(setting.Name))
                            alarmdefinitions.Remove(setting.Name);
                    }
                }
            }

            // The dialog receives the remaining names, or null.
            NewAlarmDefinitionForm frm = new NewAlarmDefinitionForm(alarmdefinitions);
            frm.MinimizeBox = frm.ShowInTaskbar = false;
            frm.MaximizeBox = false;
            // All dialogs here use the icon associated with this plugin's assembly file.
            frm.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            frm.Text = Resources.AlarmDefinitionSetupNewDialog;
            // Applies the client's theme to the dialog before it is shown.
            VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(frm);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The new row gets the setting in its Tag through
                // CreateAlarmDefinitionListViewItem, so AlarmDefinitions can read it back.
                listViewAlarmDefinitions.Items.Add(CreateAlarmDefinitionListViewItem(frm.NewItem));
            }
        }

        /// <summary>
        /// Delete is enabled only when at least one row is selected.
        /// </summary>
        private void ListBoxAlarmDefinitions_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonDeleteAlarmDefinition.Enabled =
                listViewAlarmDefinitions.SelectedIndices.Count > 0 && listViewAlarmDefinitions.SelectedIndices[0] >= 0;

        }

        /// <summary>
        /// Removes only the first selected row, even when more than one is selected.
        /// </summary>
        private void buttonDeleteAlarmDefinition_Click(object sender, EventArgs e)
        {
            if (listViewAlarmDefinitions.SelectedItems.Count > 0)
            {
                listViewAlarmDefinitions.Items.Remove(listViewAlarmDefinitions.SelectedItems[0]);
            }
        }

        /// <summary>
        /// Recomputes both control groups from the current radio states, with the same assignments
        /// Init uses.
        /// </summary>
        private void radioButtonShowSmartWallOrFloatingWindow_CheckedChanged(object sender, EventArgs e)
        {
            textBoxViewPath.Enabled =
                buttonFloatingWindowViewBrowse.Enabled =
                numericUpDownXPos.Enabled =
                numericUpDownYPos.Enabled =
                numericUpDownWidth.Enabled =
                comboBoxScreen.Enabled =
                numericUpDownHeight.Enabled = radioButtonFloatingWindow.Checked;

            textBoxSmartWallMonitorPath.Enabled =
                buttonSmartWallMonitorBrowse.Enabled =
                listViewSmartWallItems.Enabled =
                buttonSmartWallViewItemAdd.Enabled =
                buttonSmartWallViewItemDelete.Enabled = radioButtonSmartWall.Checked;
        }

        /// <summary>
        /// A new view picker is created on each click.
        /// </summary>
        private void buttonFloatingWindowViewBrowse_Click(object sender, EventArgs e)
        {
            ViewPickerForm viewPickerForm = new ViewPickerForm();
            viewPickerForm.MinimizeBox = viewPickerForm.ShowInTaskbar = false;
            viewPickerForm.MaximizeBox = false;
            viewPickerForm.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            viewPickerForm.Text = Resources.FloatingWindowViewBrowseDialog;
            VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(viewPickerForm);

            if (viewPickerForm.ShowDialog() == DialogResult.OK)
            {
                // A null selection clears the stored FQID.
                _floatingWindowViewItemFQID = viewPickerForm.SelectedItem == null ? null : viewPickerForm.SelectedItem.FQID;
                // For a null item, GetParentPath returns an empty string, which clears the text
                // box.
                textBoxViewPath.Text = GetParentPath(viewPickerForm.SelectedItem);
            }
        }

        /// <summary>
        /// The monitor picker shows only smart walls and their monitors.
        /// </summary>
        private void buttonBrowseSmartWallMonitor_Click(object sender, EventArgs e)
        {
            itemPickerForm = new ItemPickerForm();
            itemPickerForm.AutoAccept = true;
            itemPickerForm.MinimizeBox = itemPickerForm.ShowInTaskbar = false;
            itemPickerForm.MaximizeBox = false;
            itemPickerForm.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);

            itemPickerForm.Text = Resources.SmartWallMonitorBrowseDialog;

            {
                // This filter decides which tree nodes are visible. See
                // itemPickerForm_IsItemVisibleEvent.
                itemPickerForm.IsItemVisibleEvent += new ItemPickerForm.IsItemVisibleHandler(itemPickerForm_IsItemVisibleEvent);

                //option: all visible determined by list of items - get all direct items
                List<Item> visible = new List<Item>();
                // Only top-level system items of kind SmartWall contribute, and each adds its
                // direct children.
                foreach (Item i in Configuration.Instance.GetItems(ItemHierarchy.SystemDefined))
                {
                    if (i.FQID.Kind == Kind.SmartWall)
                    {
                        visible.AddRange(i.GetChildren()); //all monitors
                    }
                }
                itemPickerForm.Init(visible);
            }

            if (itemPickerForm.ShowDialog() == DialogResult.OK)
            {
                // Only a SmartWallMonitor is kept. Picking a SmartWall node stores null.
                _smartWallMonitorFQID = itemPickerForm.SelectedItem != null && itemPickerForm.SelectedItem.FQID.Kind == Kind.SmartWallMonitor ? itemPickerForm.SelectedItem.FQID : null;
                // The text box is cleared when nothing is selected.
                textBoxSmartWallMonitorPath.Text = itemPickerForm.SelectedItem != null ? GetParentPath(_smartWallMonitorFQID) : "";
            }
        }

        /// <summary>
        /// Only SmartWall and SmartWallMonitor nodes are visible, so the tree contains walls and
        /// their monitors and nothing else.
        /// </summary>
        private void itemPickerForm_IsItemVisibleEvent(ItemPickerForm.IsItemVisibleEventArgs e)
        {
            e.Visible = (e.Item.FQID.Kind == Kind.SmartWall || e.Item.FQID.Kind == Kind.SmartWallMonitor);
        }

        /// <summary>
        /// Delete is enabled only while a row is selected.
        /// </summary>
        private void listViewSmartWallItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonSmartWallViewItemDelete.Enabled = listViewSmartWallItems.SelectedItems != null && listViewSmartWallItems.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Adds a smart wall item configured in a separate dialog.
        /// </summary>
        private void buttonSmartWallViewItemAdd_Click(object sender, EventArgs e)
        {
            NewSmartWallViewItemForm picker = new NewSmartWallViewItemForm();
            picker.MinimizeBox = picker.ShowInTaskbar = false;
            picker.MaximizeBox = false;
            picker.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            picker.Text = Resources.SmartWallAlarmViewItemNewDialog;
            VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(picker);
            if (picker.ShowDialog() == DialogResult.OK)
            {
                // The index must be unique among the current items. For example, if index 3
                // already exists, a new item with index 3 is dropped without any message.
                if (!_smartWallViewItems.Exists(x => x.Index == picker.NewItem.Index))
                {
                    //only items with unique index is valid
                    var item = new ListViewItem(
                        new string[]
                        {
                            picker.NewItem.Index.ToString(),
                            picker.NewItem.SplitterPosition.ToString(),
                            GetOrientationString(picker.NewItem.Orientation),
                            GetToggleAlarmsString(picker.NewItem.ToggleAlarms),
                            GetCloseActionString(picker.NewItem.CloseActionIndex),
                            picker.NewItem.AlarListHeightString
                        })
                    { Tag = picker.NewItem };
                    // The row's Tag holds the new settings object, which
                    // UpdateSmartWallConfiguration reads back.
                    listViewSmartWallItems.Items.Add(item);
                    // Rebuilds the saved list so it includes the new row.
                    UpdateSmartWallConfiguration();
                }
            }
        }

        /// <summary>
        /// Removes only the first selected row.
        /// </summary>
        private void buttonSmartWallViewItemDelete_Click(object sender, EventArgs e)
        {
            if (listViewSmartWallItems.SelectedItems != null && listViewSmartWallItems.SelectedItems.Count > 0)
            {
                listViewSmartWallItems.Items.Remove(listViewSmartWallItems.SelectedItems[0]);
            }
            // Rebuilds the list even when no row was removed, which leaves it unchanged.
            UpdateSmartWallConfiguration();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Property to expose the pre-alarm buffer within the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public int PreAlarmBuffer
        {
            get
            {
                // Cast from decimal to int. The control allows no decimal places by default, so
                // nothing is lost.
                return (int)numericUpDownPreAlarmBuffer.Value;
            }
        }

        /// <summary>
        /// Property to expose the loop interval within the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public int LoopInterval
        {
            get
            {
                // The minimum of 1 set in the designer keeps this value at 1 or more.
                return (int)numericUpDownLoopInterval.Value;
            }
        }

        /// <summary>
        /// Property to expose what video feeds to view in live view within the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public Common.VideoFeeds LiveVideoFeeds
        {
            get
            {
                // SelectedIndex is cast straight to the enum. It is -1 when nothing is selected.
                return (Common.VideoFeeds)comboBoxLiveVideoFeeds.SelectedIndex;
            }
        }

        /// <summary>
        /// Property to expose what video feeds to view in playback view within the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public Common.VideoFeeds PlaybackVideoFeeds
        {
            get
            {
                // Same cast as LiveVideoFeeds, for the playback combo box.
                return (Common.VideoFeeds)comboBoxPlaybackVideoFeeds.SelectedIndex;
            }
        }

        /// <summary>
        /// Property to expose whether to subscribe to all alarm definitions or not within the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public bool SubscribeToAllAlarmDefinitions
        {
            // The inverse of the filter check box.
            get { return !checkBoxUseAlarmDefinitionFilters.Checked; }
        }

        /// <summary>
        /// A synchronized collection of selected alarm definitions within the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public SynchronizedCollection<Common.Client.AlarmDefinitionSetting> AlarmDefinitions
        {
            get
            {
                // A new collection is built from the rows on each read, in row order.
                SynchronizedCollection<Common.Client.AlarmDefinitionSetting> alarmDefinitions = new SynchronizedCollection<Common.Client.AlarmDefinitionSetting>();
                foreach (ListViewItem item in listViewAlarmDefinitions.Items)
                {
                    var setting = item.Tag as Common.Client.AlarmDefinitionSetting;
                    // Reached only for a row without a setting Tag. The name then comes from
                    // ListViewItem.ToString(), not from the row's Text. Every row this control
                    // adds has a Tag.
                    if (setting == null) setting = new Common.Client.AlarmDefinitionSetting(item.ToString());
                    alarmDefinitions.Add(setting);
                }
                return alarmDefinitions;
            }
        }

        /// <summary>
        /// The file location for the selected sound to be played upon an alarm occurring within the AlarmMatrixOptionsDialogUserControl.
        /// </summary>
        public string WavFilePath
        {
            get
            {
                // Null means sound is off. When sound is on, the path can still be an empty
                // string.
                if (!checkBoxEnableSoundOnAlarm.Checked) return null;
                return textBoxWavFilePath.Text;
            }
        }

        /// <summary>
        /// The setting for when no AlarmMatrix is being viewed, open the floating window with the AlarmMatrix or don't.
        /// </summary>
        public int SmartWallOrFloatingWindowEnabled
        {
            get
            {
                // 1 means floating window, 2 means smart wall, and 0 means do nothing, matching
                // the values Init reads.
                if (radioButtonFloatingWindow.Checked) return 1;
                else if (radioButtonSmartWall.Checked) return 2;
                else return 0;
            }
        }

        /// <summary>
        /// The location for the new window / control in the client layout for the floating window.
        /// </summary>
        public Platform.FQID FloatingWindowViewItemFQID
        {
            // Null when no view is chosen.
            get { return _floatingWindowViewItemFQID; }
        }

        /// <summary>
        /// The x position of the floating window.
        /// </summary>
        public int FloatingWindowXPos
        {
            // Ranges from 0 to 10000.
            get { return (int)numericUpDownXPos.Value; }
        }

        /// <summary>
        /// The y position of the floating window.
        /// </summary>
        public int FloatingWindowYPos
        {
            get { return (int)numericUpDownYPos.Value; }
        }

        /// <summary>
        /// The width of the floating window.
        /// </summary>
        public int FloatingWindowWidth
        {
            // Ranges from 200 to 10000. Init raises a smaller stored value to 200.
            get { return (int)numericUpDownWidth.Value; }
        }

        /// <summary>
        /// The height of the floating window.
        /// </summary>
        public int FloatingWindowHeight
        {
            // Same 200 to 10000 range as the width.
            get { return (int)numericUpDownHeight.Value; }
        }

        /// <summary>
        /// The prefered screen for the floating window to open or send to.
        /// </summary>
        public int FloatingWindowScreenIndex
        {
            // -1 when nothing is selected. Otherwise it is the index into the screen list built in
            // the constructor.
            get { return comboBoxScreen.SelectedIndex; }
        }

        /// <summary>
        /// The location for the new smart wall view item in the client layout for the smart wall.
        /// </summary>
        public Platform.FQID SmartWallMonitorFQID
        {
            // Null when no monitor, or a non-monitor item, was picked.
            get { return _smartWallMonitorFQID; }
        }

        /// <summary>
        /// Border width for the visual border when an alarm is opened in a view item.
        /// </summary>
        public int BorderWidth
        {
            // Ranges from 0 to 30.
            get { return (int)numericUpDownBorderWidth.Value; }
        }

        /// <summary>
        /// Primary color for the visual border when an alarm is opened in a view item.
        /// </summary>
        public System.Drawing.Color BorderPrimaryColor
        {
            // Taken from the button's BackColor, which Init or the colour dialog sets.
            get { return buttonBorderPrimaryColor.BackColor; }
        }

        /// <summary>
        /// Flash enable for the visual border when an alarm is opened in a view item.
        /// </summary>
        public bool BorderFlash
        {
            get { return checkBoxBorderFlash.Checked; }
        }

        /// <summary>
        /// Second alternating color for the visual border when an alarm is opened in a view item.
        /// </summary>
        public System.Drawing.Color BorderAlternatingColor
        {
            // Kept even when flashing is off.
            get { return buttonBorderAlternatingColor.BackColor; }
        }

        /// <summary>
        /// Enabled for the timestamp value visual overlay that's drawn on the live feed when an alarm is opened in a view item.
        /// </summary>
        public bool LiveOverlayEnabled
        {
            get { return checkBoxShowLiveOverlay.Checked; }
        }

        /// <summary>
        /// Font size for the timestamp value visual overlay that's drawn on the live feed when an alarm is opened in a view item.
        /// </summary>
        public int LiveOverlayFontSize
        {
            // Ranges from 6 to 20.
            get { return (int)numericUpDownLiveOverlayFontSize.Value; }
        }

        /// <summary>
        /// The smart wall view item configuration where to switch in alarm matrix in a smart wall monitor.
        /// </summary>
        public List<Common.Client.SmartWallViewItemSettings> SmartWallViewItemConfiguration
        {
            // Returns the field's current list. Each add or delete replaces the field, so a list
            // obtained earlier does not show later changes.
            get { return _smartWallViewItems; }
        }

        #endregion

        #region Private Methods

        #region Alarm definition

        /// <summary>
        /// Looks for a row whose Tag setting has exactly this name. Rows without a setting Tag are
        /// skipped.
        /// </summary>
        private bool AlarmDefinitionsContains(string alarmDefinition)
        {
            foreach (var item in listViewAlarmDefinitions.Items)
            {
                var li = item as ListViewItem;
                if (li != null)
                {
                    var setting = li.Tag as Common.Client.AlarmDefinitionSetting;
                    if (setting != null && setting.Name == alarmDefinition)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region SmartWall and floating window

        /// <summary>
        /// Resolves the FQID to an Item through Configuration, then builds its path.
        /// </summary>
        private string GetParentPath(Platform.FQID itemFQID)
        {
            return GetParentPath(Configuration.Instance.GetItem(itemFQID));
        }

        /// <summary>
        /// Walks parent links recursively and joins names with "/". For example, a monitor "M1"
        /// under wall "W" under root "R" gives "R/W/M1". An item without a parent returns just its
        /// own name.
        /// </summary>
        private string GetParentPath(Item i)
        {
            if (i == null) return "";
            if (i.GetParent() != null)
                return GetParentPath(i.GetParent()) + "/" + i.Name;
            else return i.Name;
        }

        /// <summary>
        /// Rebuilds the list from the row Tags in row order. The cast requires every Tag to be a
        /// SmartWallViewItemSettings, which every row added by this control has.
        /// </summary>
        private void UpdateSmartWallConfiguration()
        {
            _smartWallViewItems = new List<Common.Client.SmartWallViewItemSettings>();
            foreach (object item in listViewSmartWallItems.Items)
            {
                _smartWallViewItems.Add((Common.Client.SmartWallViewItemSettings)((ListViewItem)item).Tag);
            }
        }

        /// <summary>
        /// -1 means no close action. Any other value indexes Common.Constants.CloseActions and must
        /// lie within its bounds.
        /// </summary>
        private string GetCloseActionString(int CloseActionIndex)
        {
            if (CloseActionIndex == -1) return Resources.NoCloseAction;
            else return Common.Constants.CloseActions[CloseActionIndex];
        }
        #endregion

        #region UI Misc
        /// <summary>
        /// Maps each orientation to its label. Any value not listed falls to the default label.
        /// </summary>
        private string GetOrientationString(Common.AlarmMatrixItemOrientation Orientation)
        {
            switch(Orientation)
            {
                case Common.AlarmMatrixItemOrientation.NoLive: return Resources.PlaybackOnly;
                case Common.AlarmMatrixItemOrientation.OnlyLive: return Resources.LiveOnly;
                case Common.AlarmMatrixItemOrientation.LiveOnBottom: return Resources.PlaybackOnTopLiveOnBottom;
                case Common.AlarmMatrixItemOrientation.LiveOnRight: return Resources.PlaybackOnLeftLiveOnRight;
                case Common.AlarmMatrixItemOrientation.LiveOnTop: return Resources.LiveOnTopPlaybackOnBottom;
                default: return Resources.LiveOnLeftPlaybackOnRight;
            }
        }

        /// <summary>
        /// false means switch between alarms, and true means display the latest alarm.
        /// </summary>
        private string GetToggleAlarmsString(bool ToggleAlarms)
        {
            if (!ToggleAlarms) return Resources.ModeSwitchBetweenAlarms;
            return Resources.ModeDisplayLatestAlarm;
        }

        /// <summary>
        /// A null buffer or interval shows the default-setting label. Otherwise the column shows
        /// the number followed by LabelSec; for example, a buffer of 5 shows "5 " plus LabelSec.
        /// Tag keeps the setting so it can be read back.
        /// </summary>
        private ListViewItem CreateAlarmDefinitionListViewItem(Common.Client.AlarmDefinitionSetting setting)
        {
            return new ListViewItem( new string[]
                        {
                            setting.Name,
                            setting.PreAlarmBuffer == null ? Resources.DefaultSetting : setting.PreAlarmBuffer + " " + Resources.LabelSec,
                            setting.LoopInterval == null ? Resources.DefaultSetting : setting.LoopInterval + " " + Resources.LabelSec
                        })
            { Tag = setting };
        }


        #endregion



        #endregion
        #region Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true, then the base class
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxScreen = new System.Windows.Forms.ComboBox();
            this.labelFloatingWindowPreferedScreen = new System.Windows.Forms.Label();
            this.labelFloatingWindowView = new System.Windows.Forms.Label();
            this.numericUpDownHeight = new System.Windows.Forms.NumericUpDown();
            this.labelFloatingWindowHeight = new System.Windows.Forms.Label();
            this.numericUpDownWidth = new System.Windows.Forms.NumericUpDown();
            this.labelFloatingWindowWidth = new System.Windows.Forms.Label();
            this.numericUpDownYPos = new System.Windows.Forms.NumericUpDown();
            this.labelFloatingWindowYPos = new System.Windows.Forms.Label();
            this.numericUpDownXPos = new System.Windows.Forms.NumericUpDown();
            this.labelFloatingWindowXPos = new System.Windows.Forms.Label();
            this.buttonFloatingWindowViewBrowse = new System.Windows.Forms.Button();
            this.buttonSmartWallViewItemDelete = new System.Windows.Forms.Button();
            this.groupBoxFloatingWindow = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.textBoxViewPath = new System.Windows.Forms.TextBox();
            this.labelAlarmMatrixViewItems = new System.Windows.Forms.Label();
            this.labelSmartWallMonitor = new System.Windows.Forms.Label();
            this.groupBoxSmartWall = new System.Windows.Forms.GroupBox();
            this.buttonSmartWallViewItemAdd = new System.Windows.Forms.Button();
            this.listViewSmartWallItems = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader6 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.buttonSmartWallMonitorBrowse = new System.Windows.Forms.Button();
            this.textBoxSmartWallMonitorPath = new System.Windows.Forms.TextBox();
            this.radioButtonFloatingWindow = new System.Windows.Forms.RadioButton();
            this.groupBoxSmartWalllAndPopUp = new System.Windows.Forms.GroupBox();
            this.radioButtonNoSmartWallOrFloatingWindow = new System.Windows.Forms.RadioButton();
            this.radioButtonSmartWall = new System.Windows.Forms.RadioButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBoxLiveOverlayTimer = new System.Windows.Forms.GroupBox();
            this.numericUpDownLiveOverlayFontSize = new System.Windows.Forms.NumericUpDown();
            this.labelLiveOverlayFontSize = new System.Windows.Forms.Label();
            this.checkBoxShowLiveOverlay = new System.Windows.Forms.CheckBox();
            this.groupBoxBorder = new System.Windows.Forms.GroupBox();
            this.buttonBorderAlternatingColor = new System.Windows.Forms.Button();
            this.labelBorderAlternatingColor = new System.Windows.Forms.Label();
            this.buttonBorderPrimaryColor = new System.Windows.Forms.Button();
            this.labelBorderPrimaryColor = new System.Windows.Forms.Label();
            this.checkBoxBorderFlash = new System.Windows.Forms.CheckBox();
            this.numericUpDownBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.labelBorderWidth = new System.Windows.Forms.Label();
            this.groupBoxSoundAlarm = new System.Windows.Forms.GroupBox();
            this.buttonWavFileBrowse = new System.Windows.Forms.Button();
            this.textBoxWavFilePath = new System.Windows.Forms.TextBox();
            this.checkBoxEnableSoundOnAlarm = new System.Windows.Forms.CheckBox();
            this.groupBoxVideoFeeds = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.comboBoxLiveVideoFeeds = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxPlaybackVideoFeeds = new System.Windows.Forms.ComboBox();
            this.labelLiveVideoFeeds = new System.Windows.Forms.Label();
            this.labelPlaybackVideoFeeds = new System.Windows.Forms.Label();
            this.groupBoxTimerSettings = new System.Windows.Forms.GroupBox();
            this.labelLoopInterval = new System.Windows.Forms.Label();
            this.labelPreAlarmBuffer = new System.Windows.Forms.Label();
            this.numericUpDownPreAlarmBuffer = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownLoopInterval = new System.Windows.Forms.NumericUpDown();
            this.tabPageAlarmDefinitions = new System.Windows.Forms.TabPage();
            this.groupBoxAlarmDefinitions = new System.Windows.Forms.GroupBox();
            this.buttonAddAlarmDefinition = new System.Windows.Forms.Button();
            this.listViewAlarmDefinitions = new System.Windows.Forms.ListView();
            this.alarmDefinitionNameColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.customPreAlarmColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.customLoopIntervalColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.checkBoxUseAlarmDefinitionFilters = new System.Windows.Forms.CheckBox();
            this.buttonDeleteAlarmDefinition = new System.Windows.Forms.Button();
            this.tabPageSmartWallAndPopUp = new System.Windows.Forms.TabPage();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownXPos)).BeginInit();
            this.groupBoxFloatingWindow.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBoxSmartWall.SuspendLayout();
            this.groupBoxSmartWalllAndPopUp.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBoxLiveOverlayTimer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLiveOverlayFontSize)).BeginInit();
            this.groupBoxBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBorderWidth)).BeginInit();
            this.groupBoxSoundAlarm.SuspendLayout();
            this.groupBoxVideoFeeds.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBoxTimerSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPreAlarmBuffer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLoopInterval)).BeginInit();
            this.tabPageAlarmDefinitions.SuspendLayout();
            this.groupBoxAlarmDefinitions.SuspendLayout();
            this.tabPageSmartWallAndPopUp.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxScreen
            // 
            this.comboBoxScreen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxScreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScreen.FormattingEnabled = true;
            this.comboBoxScreen.Location = new System.Drawing.Point(0, 0);
            this.comboBoxScreen.Name = "comboBoxScreen";
            this.comboBoxScreen.Size = new System.Drawing.Size(160, 21);
            this.comboBoxScreen.TabIndex = 37;
            // 
            // labelFloatingWindowPreferedScreen
            // 
            this.labelFloatingWindowPreferedScreen.AutoSize = true;
            this.labelFloatingWindowPreferedScreen.Location = new System.Drawing.Point(308, 61);
            this.labelFloatingWindowPreferedScreen.Name = "labelFloatingWindowPreferedScreen";
            this.labelFloatingWindowPreferedScreen.Size = new System.Drawing.Size(87, 13);
            this.labelFloatingWindowPreferedScreen.TabIndex = 47;
            this.labelFloatingWindowPreferedScreen.Text = "Prefered Screen:";
            // 
            // labelFloatingWindowView
            // 
            this.labelFloatingWindowView.AutoSize = true;
            this.labelFloatingWindowView.Location = new System.Drawing.Point(3, 20);
            this.labelFloatingWindowView.Name = "labelFloatingWindowView";
            this.labelFloatingWindowView.Size = new System.Drawing.Size(33, 13);
            this.labelFloatingWindowView.TabIndex = 36;
            this.labelFloatingWindowView.Text = "View:";
            // 
            // numericUpDownHeight
            // 
            this.numericUpDownHeight.Location = new System.Drawing.Point(235, 77);
            this.numericUpDownHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownHeight.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numericUpDownHeight.Name = "numericUpDownHeight";
            this.numericUpDownHeight.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownHeight.TabIndex = 45;
            this.numericUpDownHeight.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // labelFloatingWindowHeight
            // 
            this.labelFloatingWindowHeight.AutoSize = true;
            this.labelFloatingWindowHeight.Location = new System.Drawing.Point(232, 61);
            this.labelFloatingWindowHeight.Name = "labelFloatingWindowHeight";
            this.labelFloatingWindowHeight.Size = new System.Drawing.Size(41, 13);
            this.labelFloatingWindowHeight.TabIndex = 44;
            this.labelFloatingWindowHeight.Text = "Height:";
            // 
            // numericUpDownWidth
            // 
            this.numericUpDownWidth.Location = new System.Drawing.Point(159, 76);
            this.numericUpDownWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownWidth.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numericUpDownWidth.Name = "numericUpDownWidth";
            this.numericUpDownWidth.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownWidth.TabIndex = 43;
            this.numericUpDownWidth.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // labelFloatingWindowWidth
            // 
            this.labelFloatingWindowWidth.AutoSize = true;
            this.labelFloatingWindowWidth.Location = new System.Drawing.Point(156, 61);
            this.labelFloatingWindowWidth.Name = "labelFloatingWindowWidth";
            this.labelFloatingWindowWidth.Size = new System.Drawing.Size(38, 13);
            this.labelFloatingWindowWidth.TabIndex = 42;
            this.labelFloatingWindowWidth.Text = "Width:";
            // 
            // numericUpDownYPos
            // 
            this.numericUpDownYPos.Location = new System.Drawing.Point(83, 76);
            this.numericUpDownYPos.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownYPos.Name = "numericUpDownYPos";
            this.numericUpDownYPos.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownYPos.TabIndex = 41;
            // 
            // labelFloatingWindowYPos
            // 
            this.labelFloatingWindowYPos.AutoSize = true;
            this.labelFloatingWindowYPos.Location = new System.Drawing.Point(80, 61);
            this.labelFloatingWindowYPos.Name = "labelFloatingWindowYPos";
            this.labelFloatingWindowYPos.Size = new System.Drawing.Size(57, 13);
            this.labelFloatingWindowYPos.TabIndex = 40;
            this.labelFloatingWindowYPos.Text = "Y Position:";
            // 
            // numericUpDownXPos
            // 
            this.numericUpDownXPos.Location = new System.Drawing.Point(7, 77);
            this.numericUpDownXPos.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownXPos.Name = "numericUpDownXPos";
            this.numericUpDownXPos.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownXPos.TabIndex = 39;
            // 
            // labelFloatingWindowXPos
            // 
            this.labelFloatingWindowXPos.AutoSize = true;
            this.labelFloatingWindowXPos.Location = new System.Drawing.Point(3, 61);
            this.labelFloatingWindowXPos.Name = "labelFloatingWindowXPos";
            this.labelFloatingWindowXPos.Size = new System.Drawing.Size(57, 13);
            this.labelFloatingWindowXPos.TabIndex = 38;
            this.labelFloatingWindowXPos.Text = "X Position:";
            // 
            // buttonFloatingWindowViewBrowse
            // 
            this.buttonFloatingWindowViewBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFloatingWindowViewBrowse.Location = new System.Drawing.Point(405, 35);
            this.buttonFloatingWindowViewBrowse.Name = "buttonFloatingWindowViewBrowse";
            this.buttonFloatingWindowViewBrowse.Size = new System.Drawing.Size(68, 23);
            this.buttonFloatingWindowViewBrowse.TabIndex = 37;
            this.buttonFloatingWindowViewBrowse.Text = "Browse";
            this.buttonFloatingWindowViewBrowse.UseVisualStyleBackColor = true;
            this.buttonFloatingWindowViewBrowse.Click += new System.EventHandler(this.buttonFloatingWindowViewBrowse_Click);
            // 
            // buttonSmartWallViewItemDelete
            // 
            this.buttonSmartWallViewItemDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSmartWallViewItemDelete.Location = new System.Drawing.Point(406, 186);
            this.buttonSmartWallViewItemDelete.Name = "buttonSmartWallViewItemDelete";
            this.buttonSmartWallViewItemDelete.Size = new System.Drawing.Size(66, 23);
            this.buttonSmartWallViewItemDelete.TabIndex = 43;
            this.buttonSmartWallViewItemDelete.Text = "Delete";
            this.buttonSmartWallViewItemDelete.UseVisualStyleBackColor = true;
            this.buttonSmartWallViewItemDelete.Click += new System.EventHandler(this.buttonSmartWallViewItemDelete_Click);
            // 
            // groupBoxFloatingWindow
            // 
            this.groupBoxFloatingWindow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFloatingWindow.Controls.Add(this.panel3);
            this.groupBoxFloatingWindow.Controls.Add(this.labelFloatingWindowPreferedScreen);
            this.groupBoxFloatingWindow.Controls.Add(this.labelFloatingWindowView);
            this.groupBoxFloatingWindow.Controls.Add(this.numericUpDownHeight);
            this.groupBoxFloatingWindow.Controls.Add(this.labelFloatingWindowHeight);
            this.groupBoxFloatingWindow.Controls.Add(this.numericUpDownWidth);
            this.groupBoxFloatingWindow.Controls.Add(this.labelFloatingWindowWidth);
            this.groupBoxFloatingWindow.Controls.Add(this.numericUpDownYPos);
            this.groupBoxFloatingWindow.Controls.Add(this.labelFloatingWindowYPos);
            this.groupBoxFloatingWindow.Controls.Add(this.numericUpDownXPos);
            this.groupBoxFloatingWindow.Controls.Add(this.labelFloatingWindowXPos);
            this.groupBoxFloatingWindow.Controls.Add(this.buttonFloatingWindowViewBrowse);
            this.groupBoxFloatingWindow.Controls.Add(this.textBoxViewPath);
            this.groupBoxFloatingWindow.Location = new System.Drawing.Point(22, 65);
            this.groupBoxFloatingWindow.Name = "groupBoxFloatingWindow";
            this.groupBoxFloatingWindow.Size = new System.Drawing.Size(479, 104);
            this.groupBoxFloatingWindow.TabIndex = 39;
            this.groupBoxFloatingWindow.TabStop = false;
            this.groupBoxFloatingWindow.Text = "Settings";
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.comboBoxScreen);
            this.panel3.Location = new System.Drawing.Point(311, 75);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(162, 23);
            this.panel3.TabIndex = 48;
            // 
            // textBoxViewPath
            // 
            this.textBoxViewPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxViewPath.Location = new System.Drawing.Point(6, 38);
            this.textBoxViewPath.Name = "textBoxViewPath";
            this.textBoxViewPath.Size = new System.Drawing.Size(393, 20);
            this.textBoxViewPath.TabIndex = 0;
            // 
            // labelAlarmMatrixViewItems
            // 
            this.labelAlarmMatrixViewItems.AutoSize = true;
            this.labelAlarmMatrixViewItems.Location = new System.Drawing.Point(6, 61);
            this.labelAlarmMatrixViewItems.Name = "labelAlarmMatrixViewItems";
            this.labelAlarmMatrixViewItems.Size = new System.Drawing.Size(92, 13);
            this.labelAlarmMatrixViewItems.TabIndex = 40;
            this.labelAlarmMatrixViewItems.Text = "AlarmMatrix Items:";
            // 
            // labelSmartWallMonitor
            // 
            this.labelSmartWallMonitor.AutoSize = true;
            this.labelSmartWallMonitor.Location = new System.Drawing.Point(3, 20);
            this.labelSmartWallMonitor.Name = "labelSmartWallMonitor";
            this.labelSmartWallMonitor.Size = new System.Drawing.Size(45, 13);
            this.labelSmartWallMonitor.TabIndex = 36;
            this.labelSmartWallMonitor.Text = "Monitor:";
            // 
            // groupBoxSmartWall
            // 
            this.groupBoxSmartWall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSmartWall.Controls.Add(this.buttonSmartWallViewItemAdd);
            this.groupBoxSmartWall.Controls.Add(this.listViewSmartWallItems);
            this.groupBoxSmartWall.Controls.Add(this.buttonSmartWallViewItemDelete);
            this.groupBoxSmartWall.Controls.Add(this.labelAlarmMatrixViewItems);
            this.groupBoxSmartWall.Controls.Add(this.labelSmartWallMonitor);
            this.groupBoxSmartWall.Controls.Add(this.buttonSmartWallMonitorBrowse);
            this.groupBoxSmartWall.Controls.Add(this.textBoxSmartWallMonitorPath);
            this.groupBoxSmartWall.Location = new System.Drawing.Point(22, 198);
            this.groupBoxSmartWall.Name = "groupBoxSmartWall";
            this.groupBoxSmartWall.Size = new System.Drawing.Size(479, 212);
            this.groupBoxSmartWall.TabIndex = 48;
            this.groupBoxSmartWall.TabStop = false;
            this.groupBoxSmartWall.Text = "Settings";
            // 
            // buttonSmartWallViewItemAdd
            // 
            this.buttonSmartWallViewItemAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSmartWallViewItemAdd.Location = new System.Drawing.Point(334, 186);
            this.buttonSmartWallViewItemAdd.Name = "buttonSmartWallViewItemAdd";
            this.buttonSmartWallViewItemAdd.Size = new System.Drawing.Size(66, 23);
            this.buttonSmartWallViewItemAdd.TabIndex = 47;
            this.buttonSmartWallViewItemAdd.Text = "Add";
            this.buttonSmartWallViewItemAdd.UseVisualStyleBackColor = true;
            this.buttonSmartWallViewItemAdd.Click += new System.EventHandler(this.buttonSmartWallViewItemAdd_Click);
            // 
            // listViewSmartWallItems
            // 
            this.listViewSmartWallItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSmartWallItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listViewSmartWallItems.FullRowSelect = true;
            this.listViewSmartWallItems.Location = new System.Drawing.Point(6, 77);
            this.listViewSmartWallItems.Name = "listViewSmartWallItems";
            this.listViewSmartWallItems.Size = new System.Drawing.Size(467, 103);
            this.listViewSmartWallItems.TabIndex = 46;
            this.listViewSmartWallItems.UseCompatibleStateImageBehavior = false;
            this.listViewSmartWallItems.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Index";
            this.columnHeader1.Width = 43;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Splitter";
            this.columnHeader2.Width = 44;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Orientation";
            this.columnHeader3.Width = 111;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Mode";
            this.columnHeader4.Width = 111;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Close action";
            this.columnHeader5.Width = 150;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Alarm List Height";
            // 
            // buttonSmartWallMonitorBrowse
            // 
            this.buttonSmartWallMonitorBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSmartWallMonitorBrowse.Location = new System.Drawing.Point(405, 36);
            this.buttonSmartWallMonitorBrowse.Name = "buttonSmartWallMonitorBrowse";
            this.buttonSmartWallMonitorBrowse.Size = new System.Drawing.Size(68, 23);
            this.buttonSmartWallMonitorBrowse.TabIndex = 37;
            this.buttonSmartWallMonitorBrowse.Text = "Browse";
            this.buttonSmartWallMonitorBrowse.UseVisualStyleBackColor = true;
            this.buttonSmartWallMonitorBrowse.Click += new System.EventHandler(this.buttonBrowseSmartWallMonitor_Click);
            // 
            // textBoxSmartWallMonitorPath
            // 
            this.textBoxSmartWallMonitorPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSmartWallMonitorPath.Location = new System.Drawing.Point(6, 38);
            this.textBoxSmartWallMonitorPath.Name = "textBoxSmartWallMonitorPath";
            this.textBoxSmartWallMonitorPath.Size = new System.Drawing.Size(393, 20);
            this.textBoxSmartWallMonitorPath.TabIndex = 0;
            // 
            // radioButtonFloatingWindow
            // 
            this.radioButtonFloatingWindow.AutoSize = true;
            this.radioButtonFloatingWindow.Location = new System.Drawing.Point(6, 42);
            this.radioButtonFloatingWindow.Name = "radioButtonFloatingWindow";
            this.radioButtonFloatingWindow.Size = new System.Drawing.Size(127, 17);
            this.radioButtonFloatingWindow.TabIndex = 2;
            this.radioButtonFloatingWindow.TabStop = true;
            this.radioButtonFloatingWindow.Text = "Open floating window";
            this.radioButtonFloatingWindow.UseVisualStyleBackColor = true;
            // 
            // groupBoxSmartWalllAndPopUp
            // 
            this.groupBoxSmartWalllAndPopUp.Controls.Add(this.groupBoxSmartWall);
            this.groupBoxSmartWalllAndPopUp.Controls.Add(this.groupBoxFloatingWindow);
            this.groupBoxSmartWalllAndPopUp.Controls.Add(this.radioButtonFloatingWindow);
            this.groupBoxSmartWalllAndPopUp.Controls.Add(this.radioButtonNoSmartWallOrFloatingWindow);
            this.groupBoxSmartWalllAndPopUp.Controls.Add(this.radioButtonSmartWall);
            this.groupBoxSmartWalllAndPopUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxSmartWalllAndPopUp.Location = new System.Drawing.Point(3, 3);
            this.groupBoxSmartWalllAndPopUp.Name = "groupBoxSmartWalllAndPopUp";
            this.groupBoxSmartWalllAndPopUp.Size = new System.Drawing.Size(504, 415);
            this.groupBoxSmartWalllAndPopUp.TabIndex = 2;
            this.groupBoxSmartWalllAndPopUp.TabStop = false;
            this.groupBoxSmartWalllAndPopUp.Text = "When no active AlarmMatrix is displayed";
            // 
            // radioButtonNoSmartWallOrFloatingWindow
            // 
            this.radioButtonNoSmartWallOrFloatingWindow.AutoSize = true;
            this.radioButtonNoSmartWallOrFloatingWindow.Checked = true;
            this.radioButtonNoSmartWallOrFloatingWindow.Location = new System.Drawing.Point(6, 19);
            this.radioButtonNoSmartWallOrFloatingWindow.Name = "radioButtonNoSmartWallOrFloatingWindow";
            this.radioButtonNoSmartWallOrFloatingWindow.Size = new System.Drawing.Size(77, 17);
            this.radioButtonNoSmartWallOrFloatingWindow.TabIndex = 0;
            this.radioButtonNoSmartWallOrFloatingWindow.TabStop = true;
            this.radioButtonNoSmartWallOrFloatingWindow.Text = "Do nothing";
            this.radioButtonNoSmartWallOrFloatingWindow.UseVisualStyleBackColor = true;
            // 
            // radioButtonSmartWall
            // 
            this.radioButtonSmartWall.AutoSize = true;
            this.radioButtonSmartWall.Location = new System.Drawing.Point(3, 175);
            this.radioButtonSmartWall.Name = "radioButtonSmartWall";
            this.radioButtonSmartWall.Size = new System.Drawing.Size(113, 17);
            this.radioButtonSmartWall.TabIndex = 1;
            this.radioButtonSmartWall.Text = "Send to SmartWall";
            this.radioButtonSmartWall.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageGeneral);
            this.tabControl1.Controls.Add(this.tabPageAlarmDefinitions);
            this.tabControl1.Controls.Add(this.tabPageSmartWallAndPopUp);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(520, 450);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.BackColor = System.Drawing.Color.Transparent;
            this.tabPageGeneral.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPageGeneral.Controls.Add(this.groupBoxLiveOverlayTimer);
            this.tabPageGeneral.Controls.Add(this.groupBoxBorder);
            this.tabPageGeneral.Controls.Add(this.groupBoxSoundAlarm);
            this.tabPageGeneral.Controls.Add(this.groupBoxVideoFeeds);
            this.tabPageGeneral.Controls.Add(this.groupBoxTimerSettings);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneral.Size = new System.Drawing.Size(512, 424);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            // 
            // groupBoxLiveOverlayTimer
            // 
            this.groupBoxLiveOverlayTimer.Controls.Add(this.numericUpDownLiveOverlayFontSize);
            this.groupBoxLiveOverlayTimer.Controls.Add(this.labelLiveOverlayFontSize);
            this.groupBoxLiveOverlayTimer.Controls.Add(this.checkBoxShowLiveOverlay);
            this.groupBoxLiveOverlayTimer.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxLiveOverlayTimer.Location = new System.Drawing.Point(3, 235);
            this.groupBoxLiveOverlayTimer.Name = "groupBoxLiveOverlayTimer";
            this.groupBoxLiveOverlayTimer.Size = new System.Drawing.Size(504, 62);
            this.groupBoxLiveOverlayTimer.TabIndex = 44;
            this.groupBoxLiveOverlayTimer.TabStop = false;
            this.groupBoxLiveOverlayTimer.Text = "                                                               ";
            // 
            // numericUpDownLiveOverlayFontSize
            // 
            this.numericUpDownLiveOverlayFontSize.Location = new System.Drawing.Point(6, 36);
            this.numericUpDownLiveOverlayFontSize.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericUpDownLiveOverlayFontSize.Minimum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownLiveOverlayFontSize.Name = "numericUpDownLiveOverlayFontSize";
            this.numericUpDownLiveOverlayFontSize.Size = new System.Drawing.Size(105, 20);
            this.numericUpDownLiveOverlayFontSize.TabIndex = 43;
            this.numericUpDownLiveOverlayFontSize.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // labelLiveOverlayFontSize
            // 
            this.labelLiveOverlayFontSize.AutoSize = true;
            this.labelLiveOverlayFontSize.Location = new System.Drawing.Point(4, 17);
            this.labelLiveOverlayFontSize.Name = "labelLiveOverlayFontSize";
            this.labelLiveOverlayFontSize.Size = new System.Drawing.Size(54, 13);
            this.labelLiveOverlayFontSize.TabIndex = 1;
            this.labelLiveOverlayFontSize.Text = "Font Size:";
            // 
            // checkBoxShowLiveOverlay
            // 
            this.checkBoxShowLiveOverlay.AutoSize = true;
            this.checkBoxShowLiveOverlay.Location = new System.Drawing.Point(6, 0);
            this.checkBoxShowLiveOverlay.Name = "checkBoxShowLiveOverlay";
            this.checkBoxShowLiveOverlay.Size = new System.Drawing.Size(198, 17);
            this.checkBoxShowLiveOverlay.TabIndex = 0;
            this.checkBoxShowLiveOverlay.Text = "Show Image Timestamp in Live view";
            this.checkBoxShowLiveOverlay.UseVisualStyleBackColor = true;
            // 
            // groupBoxBorder
            // 
            this.groupBoxBorder.Controls.Add(this.buttonBorderAlternatingColor);
            this.groupBoxBorder.Controls.Add(this.labelBorderAlternatingColor);
            this.groupBoxBorder.Controls.Add(this.buttonBorderPrimaryColor);
            this.groupBoxBorder.Controls.Add(this.labelBorderPrimaryColor);
            this.groupBoxBorder.Controls.Add(this.checkBoxBorderFlash);
            this.groupBoxBorder.Controls.Add(this.numericUpDownBorderWidth);
            this.groupBoxBorder.Controls.Add(this.labelBorderWidth);
            this.groupBoxBorder.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxBorder.Location = new System.Drawing.Point(3, 173);
            this.groupBoxBorder.Name = "groupBoxBorder";
            this.groupBoxBorder.Size = new System.Drawing.Size(504, 62);
            this.groupBoxBorder.TabIndex = 43;
            this.groupBoxBorder.TabStop = false;
            this.groupBoxBorder.Text = "Border";
            // 
            // buttonBorderAlternatingColor
            // 
            this.buttonBorderAlternatingColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.buttonBorderAlternatingColor.Location = new System.Drawing.Point(310, 32);
            this.buttonBorderAlternatingColor.Name = "buttonBorderAlternatingColor";
            this.buttonBorderAlternatingColor.Size = new System.Drawing.Size(110, 20);
            this.buttonBorderAlternatingColor.TabIndex = 47;
            this.buttonBorderAlternatingColor.Tag = "DoNotThemeMe";
            this.buttonBorderAlternatingColor.Text = "Color";
            this.buttonBorderAlternatingColor.UseVisualStyleBackColor = false;
            this.buttonBorderAlternatingColor.Click += new System.EventHandler(this.buttonBorderAlternatingColor_Click);
            // 
            // labelBorderAlternatingColor
            // 
            this.labelBorderAlternatingColor.AutoSize = true;
            this.labelBorderAlternatingColor.Location = new System.Drawing.Point(307, 16);
            this.labelBorderAlternatingColor.Name = "labelBorderAlternatingColor";
            this.labelBorderAlternatingColor.Size = new System.Drawing.Size(87, 13);
            this.labelBorderAlternatingColor.TabIndex = 46;
            this.labelBorderAlternatingColor.Text = "Alternating Color:";
            // 
            // buttonBorderPrimaryColor
            // 
            this.buttonBorderPrimaryColor.BackColor = System.Drawing.Color.Red;
            this.buttonBorderPrimaryColor.Location = new System.Drawing.Point(121, 32);
            this.buttonBorderPrimaryColor.Name = "buttonBorderPrimaryColor";
            this.buttonBorderPrimaryColor.Size = new System.Drawing.Size(105, 20);
            this.buttonBorderPrimaryColor.TabIndex = 45;
            this.buttonBorderPrimaryColor.Tag = "DoNotThemeMe";
            this.buttonBorderPrimaryColor.Text = "Color";
            this.buttonBorderPrimaryColor.UseVisualStyleBackColor = false;
            this.buttonBorderPrimaryColor.Click += new System.EventHandler(this.buttonBorderPrimaryColor_Click);
            // 
            // labelBorderPrimaryColor
            // 
            this.labelBorderPrimaryColor.AutoSize = true;
            this.labelBorderPrimaryColor.Location = new System.Drawing.Point(118, 16);
            this.labelBorderPrimaryColor.Name = "labelBorderPrimaryColor";
            this.labelBorderPrimaryColor.Size = new System.Drawing.Size(71, 13);
            this.labelBorderPrimaryColor.TabIndex = 44;
            this.labelBorderPrimaryColor.Text = "Primary Color:";
            // 
            // checkBoxBorderFlash
            // 
            this.checkBoxBorderFlash.AutoSize = true;
            this.checkBoxBorderFlash.Location = new System.Drawing.Point(232, 15);
            this.checkBoxBorderFlash.Name = "checkBoxBorderFlash";
            this.checkBoxBorderFlash.Size = new System.Drawing.Size(51, 17);
            this.checkBoxBorderFlash.TabIndex = 43;
            this.checkBoxBorderFlash.Text = "Flash";
            this.checkBoxBorderFlash.UseVisualStyleBackColor = true;
            // 
            // numericUpDownBorderWidth
            // 
            this.numericUpDownBorderWidth.Location = new System.Drawing.Point(6, 32);
            this.numericUpDownBorderWidth.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDownBorderWidth.Name = "numericUpDownBorderWidth";
            this.numericUpDownBorderWidth.Size = new System.Drawing.Size(105, 20);
            this.numericUpDownBorderWidth.TabIndex = 42;
            // 
            // labelBorderWidth
            // 
            this.labelBorderWidth.AutoSize = true;
            this.labelBorderWidth.Location = new System.Drawing.Point(4, 16);
            this.labelBorderWidth.Name = "labelBorderWidth";
            this.labelBorderWidth.Size = new System.Drawing.Size(38, 13);
            this.labelBorderWidth.TabIndex = 0;
            this.labelBorderWidth.Text = "Width:";
            // 
            // groupBoxSoundAlarm
            // 
            this.groupBoxSoundAlarm.Controls.Add(this.buttonWavFileBrowse);
            this.groupBoxSoundAlarm.Controls.Add(this.textBoxWavFilePath);
            this.groupBoxSoundAlarm.Controls.Add(this.checkBoxEnableSoundOnAlarm);
            this.groupBoxSoundAlarm.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxSoundAlarm.Location = new System.Drawing.Point(3, 127);
            this.groupBoxSoundAlarm.Name = "groupBoxSoundAlarm";
            this.groupBoxSoundAlarm.Size = new System.Drawing.Size(504, 46);
            this.groupBoxSoundAlarm.TabIndex = 42;
            this.groupBoxSoundAlarm.TabStop = false;
            this.groupBoxSoundAlarm.Text = "                                           ";
            // 
            // buttonWavFileBrowse
            // 
            this.buttonWavFileBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonWavFileBrowse.Enabled = false;
            this.buttonWavFileBrowse.Location = new System.Drawing.Point(424, 17);
            this.buttonWavFileBrowse.Name = "buttonWavFileBrowse";
            this.buttonWavFileBrowse.Size = new System.Drawing.Size(68, 23);
            this.buttonWavFileBrowse.TabIndex = 36;
            this.buttonWavFileBrowse.Text = "Browse";
            this.buttonWavFileBrowse.UseVisualStyleBackColor = true;
            this.buttonWavFileBrowse.Click += new System.EventHandler(this.buttonWavFileBrowse_Click);
            // 
            // textBoxWavFilePath
            // 
            this.textBoxWavFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxWavFilePath.Location = new System.Drawing.Point(6, 19);
            this.textBoxWavFilePath.Name = "textBoxWavFilePath";
            this.textBoxWavFilePath.Size = new System.Drawing.Size(412, 20);
            this.textBoxWavFilePath.TabIndex = 1;
            // 
            // checkBoxEnableSoundOnAlarm
            // 
            this.checkBoxEnableSoundOnAlarm.AutoSize = true;
            this.checkBoxEnableSoundOnAlarm.Location = new System.Drawing.Point(6, 1);
            this.checkBoxEnableSoundOnAlarm.Name = "checkBoxEnableSoundOnAlarm";
            this.checkBoxEnableSoundOnAlarm.Size = new System.Drawing.Size(137, 17);
            this.checkBoxEnableSoundOnAlarm.TabIndex = 0;
            this.checkBoxEnableSoundOnAlarm.Text = "Enable Sound on Alarm";
            this.checkBoxEnableSoundOnAlarm.UseVisualStyleBackColor = true;
            // 
            // groupBoxVideoFeeds
            // 
            this.groupBoxVideoFeeds.Controls.Add(this.panel2);
            this.groupBoxVideoFeeds.Controls.Add(this.panel1);
            this.groupBoxVideoFeeds.Controls.Add(this.labelLiveVideoFeeds);
            this.groupBoxVideoFeeds.Controls.Add(this.labelPlaybackVideoFeeds);
            this.groupBoxVideoFeeds.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxVideoFeeds.Location = new System.Drawing.Point(3, 65);
            this.groupBoxVideoFeeds.Name = "groupBoxVideoFeeds";
            this.groupBoxVideoFeeds.Size = new System.Drawing.Size(504, 62);
            this.groupBoxVideoFeeds.TabIndex = 41;
            this.groupBoxVideoFeeds.TabStop = false;
            this.groupBoxVideoFeeds.Text = "Video feeds";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.comboBoxLiveVideoFeeds);
            this.panel2.Location = new System.Drawing.Point(6, 33);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(220, 23);
            this.panel2.TabIndex = 34;
            // 
            // comboBoxLiveVideoFeeds
            // 
            this.comboBoxLiveVideoFeeds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLiveVideoFeeds.FormattingEnabled = true;
            this.comboBoxLiveVideoFeeds.Location = new System.Drawing.Point(0, 0);
            this.comboBoxLiveVideoFeeds.Name = "comboBoxLiveVideoFeeds";
            this.comboBoxLiveVideoFeeds.Size = new System.Drawing.Size(218, 21);
            this.comboBoxLiveVideoFeeds.TabIndex = 31;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.comboBoxPlaybackVideoFeeds);
            this.panel1.Location = new System.Drawing.Point(232, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(260, 23);
            this.panel1.TabIndex = 33;
            // 
            // comboBoxPlaybackVideoFeeds
            // 
            this.comboBoxPlaybackVideoFeeds.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPlaybackVideoFeeds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPlaybackVideoFeeds.FormattingEnabled = true;
            this.comboBoxPlaybackVideoFeeds.Location = new System.Drawing.Point(0, 0);
            this.comboBoxPlaybackVideoFeeds.Name = "comboBoxPlaybackVideoFeeds";
            this.comboBoxPlaybackVideoFeeds.Size = new System.Drawing.Size(258, 21);
            this.comboBoxPlaybackVideoFeeds.TabIndex = 32;
            // 
            // labelLiveVideoFeeds
            // 
            this.labelLiveVideoFeeds.AutoSize = true;
            this.labelLiveVideoFeeds.Location = new System.Drawing.Point(3, 16);
            this.labelLiveVideoFeeds.Name = "labelLiveVideoFeeds";
            this.labelLiveVideoFeeds.Size = new System.Drawing.Size(88, 13);
            this.labelLiveVideoFeeds.TabIndex = 27;
            this.labelLiveVideoFeeds.Text = "Live video feeds:";
            // 
            // labelPlaybackVideoFeeds
            // 
            this.labelPlaybackVideoFeeds.AutoSize = true;
            this.labelPlaybackVideoFeeds.Location = new System.Drawing.Point(229, 16);
            this.labelPlaybackVideoFeeds.Name = "labelPlaybackVideoFeeds";
            this.labelPlaybackVideoFeeds.Size = new System.Drawing.Size(112, 13);
            this.labelPlaybackVideoFeeds.TabIndex = 28;
            this.labelPlaybackVideoFeeds.Text = "Playback video feeds:";
            // 
            // groupBoxTimerSettings
            // 
            this.groupBoxTimerSettings.Controls.Add(this.labelLoopInterval);
            this.groupBoxTimerSettings.Controls.Add(this.labelPreAlarmBuffer);
            this.groupBoxTimerSettings.Controls.Add(this.numericUpDownPreAlarmBuffer);
            this.groupBoxTimerSettings.Controls.Add(this.numericUpDownLoopInterval);
            this.groupBoxTimerSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxTimerSettings.Location = new System.Drawing.Point(3, 3);
            this.groupBoxTimerSettings.Name = "groupBoxTimerSettings";
            this.groupBoxTimerSettings.Size = new System.Drawing.Size(504, 62);
            this.groupBoxTimerSettings.TabIndex = 40;
            this.groupBoxTimerSettings.TabStop = false;
            this.groupBoxTimerSettings.Text = "Timer Settings";
            // 
            // labelLoopInterval
            // 
            this.labelLoopInterval.AutoSize = true;
            this.labelLoopInterval.Location = new System.Drawing.Point(229, 16);
            this.labelLoopInterval.Name = "labelLoopInterval";
            this.labelLoopInterval.Size = new System.Drawing.Size(120, 13);
            this.labelLoopInterval.TabIndex = 25;
            this.labelLoopInterval.Text = "Loop interval (seconds):";
            // 
            // labelPreAlarmBuffer
            // 
            this.labelPreAlarmBuffer.AutoSize = true;
            this.labelPreAlarmBuffer.Location = new System.Drawing.Point(3, 16);
            this.labelPreAlarmBuffer.Name = "labelPreAlarmBuffer";
            this.labelPreAlarmBuffer.Size = new System.Drawing.Size(133, 13);
            this.labelPreAlarmBuffer.TabIndex = 23;
            this.labelPreAlarmBuffer.Text = "Pre-alarm buffer (seconds):";
            // 
            // numericUpDownPreAlarmBuffer
            // 
            this.numericUpDownPreAlarmBuffer.Location = new System.Drawing.Point(6, 35);
            this.numericUpDownPreAlarmBuffer.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            this.numericUpDownPreAlarmBuffer.Name = "numericUpDownPreAlarmBuffer";
            this.numericUpDownPreAlarmBuffer.Size = new System.Drawing.Size(220, 20);
            this.numericUpDownPreAlarmBuffer.TabIndex = 24;
            // 
            // numericUpDownLoopInterval
            // 
            this.numericUpDownLoopInterval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownLoopInterval.Location = new System.Drawing.Point(232, 35);
            this.numericUpDownLoopInterval.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            this.numericUpDownLoopInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownLoopInterval.Name = "numericUpDownLoopInterval";
            this.numericUpDownLoopInterval.Size = new System.Drawing.Size(260, 20);
            this.numericUpDownLoopInterval.TabIndex = 26;
            this.numericUpDownLoopInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // tabPageAlarmDefinitions
            // 
            this.tabPageAlarmDefinitions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPageAlarmDefinitions.Controls.Add(this.groupBoxAlarmDefinitions);
            this.tabPageAlarmDefinitions.Location = new System.Drawing.Point(4, 22);
            this.tabPageAlarmDefinitions.Name = "tabPageAlarmDefinitions";
            this.tabPageAlarmDefinitions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAlarmDefinitions.Size = new System.Drawing.Size(512, 424);
            this.tabPageAlarmDefinitions.TabIndex = 1;
            this.tabPageAlarmDefinitions.Text = "Alarm Definitions";
            // 
            // groupBoxAlarmDefinitions
            // 
            this.groupBoxAlarmDefinitions.Controls.Add(this.buttonAddAlarmDefinition);
            this.groupBoxAlarmDefinitions.Controls.Add(this.listViewAlarmDefinitions);
            this.groupBoxAlarmDefinitions.Controls.Add(this.checkBoxUseAlarmDefinitionFilters);
            this.groupBoxAlarmDefinitions.Controls.Add(this.buttonDeleteAlarmDefinition);
            this.groupBoxAlarmDefinitions.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxAlarmDefinitions.Location = new System.Drawing.Point(3, 3);
            this.groupBoxAlarmDefinitions.Name = "groupBoxAlarmDefinitions";
            this.groupBoxAlarmDefinitions.Size = new System.Drawing.Size(504, 343);
            this.groupBoxAlarmDefinitions.TabIndex = 37;
            this.groupBoxAlarmDefinitions.TabStop = false;
            this.groupBoxAlarmDefinitions.Text = "                                            ";
            // 
            // buttonAddAlarmDefinition
            // 
            this.buttonAddAlarmDefinition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddAlarmDefinition.Enabled = false;
            this.buttonAddAlarmDefinition.Location = new System.Drawing.Point(425, 23);
            this.buttonAddAlarmDefinition.Name = "buttonAddAlarmDefinition";
            this.buttonAddAlarmDefinition.Size = new System.Drawing.Size(68, 23);
            this.buttonAddAlarmDefinition.TabIndex = 30;
            this.buttonAddAlarmDefinition.Text = "Add";
            this.buttonAddAlarmDefinition.UseVisualStyleBackColor = true;
            this.buttonAddAlarmDefinition.Click += new System.EventHandler(this.AddAlarmDefinitionButton_Click);
            // 
            // listViewAlarmDefinitions
            // 
            this.listViewAlarmDefinitions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewAlarmDefinitions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.alarmDefinitionNameColumnHeader,
            this.customPreAlarmColumnHeader,
            this.customLoopIntervalColumnHeader});
            this.listViewAlarmDefinitions.Location = new System.Drawing.Point(7, 23);
            this.listViewAlarmDefinitions.Name = "listViewAlarmDefinitions";
            this.listViewAlarmDefinitions.Size = new System.Drawing.Size(412, 314);
            this.listViewAlarmDefinitions.TabIndex = 37;
            this.listViewAlarmDefinitions.UseCompatibleStateImageBehavior = false;
            this.listViewAlarmDefinitions.View = System.Windows.Forms.View.Details;
            // 
            // alarmDefinitionNameColumnHeader
            // 
            this.alarmDefinitionNameColumnHeader.Text = "Alarm Definition Name";
            this.alarmDefinitionNameColumnHeader.Width = 227;
            // 
            // customPreAlarmColumnHeader
            // 
            this.customPreAlarmColumnHeader.Text = "Pre-alarm Buffer";
            this.customPreAlarmColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.customPreAlarmColumnHeader.Width = 90;
            // 
            // customLoopIntervalColumnHeader
            // 
            this.customLoopIntervalColumnHeader.Text = "Loop Interval";
            this.customLoopIntervalColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.customLoopIntervalColumnHeader.Width = 90;
            // 
            // checkBoxUseAlarmDefinitionFilters
            // 
            this.checkBoxUseAlarmDefinitionFilters.AutoSize = true;
            this.checkBoxUseAlarmDefinitionFilters.Location = new System.Drawing.Point(6, 0);
            this.checkBoxUseAlarmDefinitionFilters.Name = "checkBoxUseAlarmDefinitionFilters";
            this.checkBoxUseAlarmDefinitionFilters.Size = new System.Drawing.Size(151, 17);
            this.checkBoxUseAlarmDefinitionFilters.TabIndex = 33;
            this.checkBoxUseAlarmDefinitionFilters.Text = "Use Alarm Definition Filters";
            this.checkBoxUseAlarmDefinitionFilters.UseVisualStyleBackColor = true;
            // 
            // buttonDeleteAlarmDefinition
            // 
            this.buttonDeleteAlarmDefinition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDeleteAlarmDefinition.Enabled = false;
            this.buttonDeleteAlarmDefinition.Location = new System.Drawing.Point(425, 314);
            this.buttonDeleteAlarmDefinition.Name = "buttonDeleteAlarmDefinition";
            this.buttonDeleteAlarmDefinition.Size = new System.Drawing.Size(67, 23);
            this.buttonDeleteAlarmDefinition.TabIndex = 35;
            this.buttonDeleteAlarmDefinition.Text = "Delete";
            this.buttonDeleteAlarmDefinition.UseVisualStyleBackColor = true;
            this.buttonDeleteAlarmDefinition.Click += new System.EventHandler(this.buttonDeleteAlarmDefinition_Click);
            // 
            // tabPageSmartWallAndPopUp
            // 
            this.tabPageSmartWallAndPopUp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPageSmartWallAndPopUp.Controls.Add(this.groupBoxSmartWalllAndPopUp);
            this.tabPageSmartWallAndPopUp.Location = new System.Drawing.Point(4, 22);
            this.tabPageSmartWallAndPopUp.Name = "tabPageSmartWallAndPopUp";
            this.tabPageSmartWallAndPopUp.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSmartWallAndPopUp.Size = new System.Drawing.Size(512, 424);
            this.tabPageSmartWallAndPopUp.TabIndex = 2;
            this.tabPageSmartWallAndPopUp.Text = "SmartWall and pop-up";
            // 
            // AlarmMatrixOptionsDialogUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tabControl1);
            this.Name = "AlarmMatrixOptionsDialogUserControl";
            this.Size = new System.Drawing.Size(520, 450);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownXPos)).EndInit();
            this.groupBoxFloatingWindow.ResumeLayout(false);
            this.groupBoxFloatingWindow.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.groupBoxSmartWall.ResumeLayout(false);
            this.groupBoxSmartWall.PerformLayout();
            this.groupBoxSmartWalllAndPopUp.ResumeLayout(false);
            this.groupBoxSmartWalllAndPopUp.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.groupBoxLiveOverlayTimer.ResumeLayout(false);
            this.groupBoxLiveOverlayTimer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLiveOverlayFontSize)).EndInit();
            this.groupBoxBorder.ResumeLayout(false);
            this.groupBoxBorder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBorderWidth)).EndInit();
            this.groupBoxSoundAlarm.ResumeLayout(false);
            this.groupBoxSoundAlarm.PerformLayout();
            this.groupBoxVideoFeeds.ResumeLayout(false);
            this.groupBoxVideoFeeds.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBoxTimerSettings.ResumeLayout(false);
            this.groupBoxTimerSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPreAlarmBuffer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLoopInterval)).EndInit();
            this.tabPageAlarmDefinitions.ResumeLayout(false);
            this.groupBoxAlarmDefinitions.ResumeLayout(false);
            this.groupBoxAlarmDefinitions.PerformLayout();
            this.tabPageSmartWallAndPopUp.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Disposed in Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds screen names in the order Configuration returned them.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxScreen;
        private System.Windows.Forms.Label labelFloatingWindowPreferedScreen;
        private System.Windows.Forms.Label labelFloatingWindowView;
        /// <summary>
        /// Ranges from 200 to 10000, and Init clamps the stored value up to the minimum.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownHeight;
        private System.Windows.Forms.Label labelFloatingWindowHeight;
        private System.Windows.Forms.NumericUpDown numericUpDownWidth;
        private System.Windows.Forms.Label labelFloatingWindowWidth;
        private System.Windows.Forms.NumericUpDown numericUpDownYPos;
        private System.Windows.Forms.Label labelFloatingWindowYPos;
        private System.Windows.Forms.NumericUpDown numericUpDownXPos;
        private System.Windows.Forms.Label labelFloatingWindowXPos;
        private System.Windows.Forms.Button buttonFloatingWindowViewBrowse;
        private System.Windows.Forms.Button buttonSmartWallViewItemDelete;
        private System.Windows.Forms.GroupBox groupBoxFloatingWindow;
        private System.Windows.Forms.TextBox textBoxViewPath;
        private System.Windows.Forms.Label labelAlarmMatrixViewItems;
        private System.Windows.Forms.Label labelSmartWallMonitor;
        private System.Windows.Forms.GroupBox groupBoxSmartWall;
        private System.Windows.Forms.Button buttonSmartWallMonitorBrowse;
        private System.Windows.Forms.TextBox textBoxSmartWallMonitorPath;
        private System.Windows.Forms.RadioButton radioButtonFloatingWindow;
        private System.Windows.Forms.GroupBox groupBoxSmartWalllAndPopUp;
        private System.Windows.Forms.RadioButton radioButtonNoSmartWallOrFloatingWindow;
        private System.Windows.Forms.RadioButton radioButtonSmartWall;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.GroupBox groupBoxBorder;
        private System.Windows.Forms.Button buttonBorderAlternatingColor;
        private System.Windows.Forms.Label labelBorderAlternatingColor;
        private System.Windows.Forms.Button buttonBorderPrimaryColor;
        private System.Windows.Forms.Label labelBorderPrimaryColor;
        private System.Windows.Forms.CheckBox checkBoxBorderFlash;
        /// <summary>
        /// Ranges from 0 to 30.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownBorderWidth;
        private System.Windows.Forms.Label labelBorderWidth;
        private System.Windows.Forms.GroupBox groupBoxSoundAlarm;
        private System.Windows.Forms.Button buttonWavFileBrowse;
        private System.Windows.Forms.TextBox textBoxWavFilePath;
        private System.Windows.Forms.CheckBox checkBoxEnableSoundOnAlarm;
        private System.Windows.Forms.GroupBox groupBoxVideoFeeds;
        private System.Windows.Forms.Label labelLiveVideoFeeds;
        private System.Windows.Forms.ComboBox comboBoxLiveVideoFeeds;
        private System.Windows.Forms.Label labelPlaybackVideoFeeds;
        private System.Windows.Forms.ComboBox comboBoxPlaybackVideoFeeds;
        private System.Windows.Forms.GroupBox groupBoxTimerSettings;
        private System.Windows.Forms.Label labelLoopInterval;
        private System.Windows.Forms.Label labelPreAlarmBuffer;
        /// <summary>
        /// Ranges from 0 up to the designer maximum.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownPreAlarmBuffer;
        /// <summary>
        /// The minimum is 1, so a stored 0 cannot be shown.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownLoopInterval;
        private System.Windows.Forms.TabPage tabPageAlarmDefinitions;
        private System.Windows.Forms.TabPage tabPageSmartWallAndPopUp;
        private System.Windows.Forms.GroupBox groupBoxLiveOverlayTimer;
        /// <summary>
        /// Ranges from 6 to 20, with a designer default of 8.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownLiveOverlayFontSize;
        private System.Windows.Forms.Label labelLiveOverlayFontSize;
        private System.Windows.Forms.CheckBox checkBoxShowLiveOverlay;
        /// <summary>
        /// Shared by both border colour buttons.
        /// </summary>
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Each row's Tag is a SmartWallViewItemSettings object.
        /// </summary>
        private System.Windows.Forms.ListView listViewSmartWallItems;
        private System.Windows.Forms.Button buttonSmartWallViewItemAdd;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.GroupBox groupBoxAlarmDefinitions;
        private System.Windows.Forms.Button buttonAddAlarmDefinition;
        /// <summary>
        /// Each row's Tag is an AlarmDefinitionSetting object.
        /// </summary>
        private System.Windows.Forms.ListView listViewAlarmDefinitions;
        private System.Windows.Forms.ColumnHeader alarmDefinitionNameColumnHeader;
        private System.Windows.Forms.ColumnHeader customPreAlarmColumnHeader;
        private System.Windows.Forms.ColumnHeader customLoopIntervalColumnHeader;
        /// <summary>
        /// Checked means filtering by the listed definitions.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxUseAlarmDefinitionFilters;
        private System.Windows.Forms.Button buttonDeleteAlarmDefinition;

        #endregion

    }
}
