/*
 * Edits one generic-event item and offers a test panel for sending sample events when no item is
 * shown. FillContent copies the item's name, enabled flag, expression, expression type, data
 * source and priority into the controls. UpdateItem checks those values and writes them back,
 * stopping at the first failure and focusing the control at fault. While code rather than the user
 * sets control values, the _filling flag makes the change handlers return early; otherwise they
 * raise ConfigurationChangedByUser. Expression types 0 and 1 are classic expressions, parsed into
 * a rule tree and turned into a regular expression, while type 2 is used as a regular expression
 * as typed.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform.ConfigurationItems;
using GenericEventRuleExpressionTree = VideoOS.Generic.Events.GenericEventRules.ILogicalExpression;


namespace VideoOS.Generic.Events.Admin
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// This is the user interface associated with each GenericEvent item
    /// </summary>
    public class GenericEventsUserControl : UserControl
    {
        #region Private fields
        // indicates whether a change was made by the user
        internal event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelExpression;
        private TextBox textBoxExpression;
        private CheckBox checkBoxEnabled;
        private TextBox textBoxExpressionMessage;

        private TableLayoutPanel tableLayoutPanel1;
        private Label labelExpressionType;
        private ComboBox comboBoxExpressionType;
        private Label labelDataSource;
        private ComboBox comboBoxDataSource;
        private Label labelPriority;
        private TextBox textBoxPriority;
        private TextBox textBoxNameMessage;
        private Label labelTestEvent;
        private TextBox textBoxTestEvent;
        private TableLayoutPanel tableLayoutPanelTest;
        private TextBox textBoxGenericEventString;
        private Label labelGenericEventString;
        private Label labelEcho;
        private TextBox textBoxEcho;
        private Label labelDataSourceSend;
        private ComboBox comboBoxDataSourceSend;
        private Panel panelButtonTest;
        private Button buttonTest;
        private Panel panel1;
        private TextBox textBoxSendMessage;

        // displaying state information while filling GUI
        private bool _filling;

        // some key fields to allow us to provide better feedback to the Administrator
        private string _originalExpression;
        /// <summary>
        /// Set by FillContent to the name as loaded; _originalExpression and _originalPriority are
        /// set beside it in the same way.
        /// </summary>
        private string _originalName;
        private string _originalPriority;

        // track the expression type to provide more of a wizard-like experience
        private int _lastExpressionType;
        /// <summary>
        /// Last classic expression that parsed, so switching from type 2 back to 0 or 1 restores
        /// the classic text instead of the generated pattern.
        /// </summary>
        private string _lastClassicExpression;

        /// <summary>
        /// Send data source kept across list refills. Guid.Empty means none is chosen yet, and
        /// FillDataSourcesSend then takes the first enabled entry.
        /// </summary>
        private Guid _lastSelectedDataSourceSendGuid = Guid.Empty;
        /// <summary>
        /// Host of the event server, looked up on the first Test click and kept for later clicks;
        /// empty means not yet found.
        /// </summary>
        private string _eventServerAddress = string.Empty;
        /// <summary>
        /// Shows match, no match, or the expression error for the test string typed under the
        /// editor.
        /// </summary>
        private Label labelMatch;
        /// <summary>
        /// Tells how the chosen send data source echoes, or why no test can be sent.
        /// </summary>
        private Label labelEchoInfo;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor set rules for this plugin
        /// </summary>
        public GenericEventsUserControl()
        {
            // Must run first, because it creates every control the following lines set.
            InitializeComponent();

            // localization
            labelName.Text       = Properties.Resources.LabelEventNameColon;
            labelExpression.Text = Properties.Resources.LabelEventExpressionColon;
            checkBoxEnabled.Text = Properties.Resources.CheckboxEventEnabled;

            labelExpressionType.Text = Properties.Resources.LabelEventExpressionTypeColon;
            labelDataSource.Text = Properties.Resources.LabelEventDataSourceColon;
            labelPriority.Text = Properties.Resources.LabelEventPriorityColon;

            buttonTest.Text = Properties.Resources.ButtonTestEvent;
            labelTestEvent.Text = Properties.Resources.LabelTestEventString;
            labelGenericEventString.Text = Properties.Resources.LabelGenericEventString;
            labelEcho.Text = Properties.Resources.LabelEcho;
            // The echo log starts with the clearing hint; textBoxEcho_KeyUp empties it on Ctrl+X
            // or Backspace.
            textBoxEcho.Text = Properties.Resources.ClearInstructions + "\r\n";
            labelDataSourceSend.Text = Properties.Resources.LabelDataSourceSend;
            textBoxGenericEventString.Text = Properties.Resources.SampleEventString;

            // Add order fixes the indices 0, 1 and 2 that are stored as ExpressionType and tested
            // by every switch on SelectedIndex in this class.
            comboBoxExpressionType.Items.Add(Properties.Resources.ExpressionTypeChoice_Search);
            comboBoxExpressionType.Items.Add(Properties.Resources.ExpressionTypeChoice_Match);
            comboBoxExpressionType.Items.Add(Properties.Resources.ExpressionTypeChoice_RegularExpressions);

            // show the name property in the combo box for data sources instead of the default
            comboBoxDataSource.DisplayMember = "Name";
            // The combos show DataSourceEntry.Name, which is where FillDataSources appends the
            // disabled marker.
            comboBoxDataSourceSend.DisplayMember = "Name";

            // Stays empty until TestEventMatch has a result to show.
            labelMatch.Text = "";
        }
        #endregion

        #region Private functions/callbacks

        #region Make our controls visible/enabled
        /// <summary>
        /// Shows or hides the editor controls for one item. Both message boxes are hidden either
        /// way, and when the editor is shown their old text is also cleared.
        /// </summary>
        private void MakeItemControlsVisible(bool visible)
        {
            labelDataSource.Visible = visible;
            labelExpression.Visible = visible;
            labelExpressionType.Visible = visible;
            labelName.Visible = visible;
            labelPriority.Visible = visible;
            labelTestEvent.Visible = visible;
            textBoxExpression.Visible = visible;
            textBoxName.Visible = visible;
            textBoxPriority.Visible = visible;
            textBoxTestEvent.Visible = visible;
            comboBoxDataSource.Visible = visible;
            comboBoxExpressionType.Visible = visible;
            checkBoxEnabled.Visible = visible;
            labelMatch.Visible = visible;
            tableLayoutPanel1.Visible = visible;
            tableLayoutPanelTest.Visible = visible;

            if (visible)
            {
                textBoxExpressionMessage.Visible = false;
                textBoxNameMessage.Visible = false;

                SetMessage(textBoxExpressionMessage, null);
                SetMessage(textBoxNameMessage, null);
            }
            else
            {
                textBoxExpressionMessage.Visible = false;
                textBoxNameMessage.Visible = false;
            }
        }

        /// <summary>
        /// Shows the test-send controls and enables them as a group; labelEchoInfo is always
        /// enabled so its explanation stays readable while the rest is greyed out.
        /// </summary>
        private void MakeNoItemControlsVisible(bool visible, bool enabled)
        {
            labelTestEvent.Visible = visible;
            labelTestEvent.Enabled = enabled;

            labelGenericEventString.Visible = visible;
            labelGenericEventString.Enabled = enabled;
            textBoxGenericEventString.Visible = visible;
            textBoxGenericEventString.Enabled = enabled;

            buttonTest.Visible = visible;
            buttonTest.Enabled = enabled;

            labelEcho.Visible = visible;
            labelEcho.Enabled = enabled;
            textBoxEcho.Visible = visible;
            textBoxEcho.Enabled = enabled;

            labelDataSourceSend.Visible = visible;
            labelDataSourceSend.Enabled = enabled;
            comboBoxDataSourceSend.Visible = visible;
            comboBoxDataSourceSend.Enabled = enabled;

            labelEchoInfo.Visible = visible;
            labelEchoInfo.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Setting this raises textBoxName's TextChanged, which reports a user change unless
        /// _filling is set.
        /// </summary>
        internal string DisplayName
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        /// <summary>
        /// Handlers pass null arguments; the event is always raised with this control as sender.
        /// </summary>
        internal void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        /// <summary>
        /// The called for each Item in the item tree when it is expanded.
        /// We need to fill in the controls in the right hand side of the tree using the Item data.
        /// </summary>
        /// <param name="item">The Item provided to the callback for event definitions.  It should have
        /// the properties previously defined where the UI is to allow custom configuration of any additional
        /// properties the user needs to control.</param>
        internal void FillContent(Item item)
        {
            // A null item leaves the controls unchanged.
            if (item == null) return;

            // Hides the test panel and shows the editor before the values are loaded into it.
            MakeNoItemControlsVisible(false, true);
            MakeItemControlsVisible(true);

            // Stops the change handlers from raising ConfigurationChangedByUser while values are
            // loaded; cleared again at the end.
            _filling = true;

            SetMessage(textBoxExpressionMessage, null);
            textBoxName.Text = _originalName = item.Name;
            SetMessage(textBoxNameMessage, null);
            checkBoxEnabled.Checked = item.Enabled;
            // An item without an Expression property gets a sample classic expression.
            textBoxExpression.Text = _originalExpression = item.Properties.ContainsKey("Expression") ? item.Properties["Expression"] : "\"a\" AND (\"b\" OR \"c\")";
            SetMessage(textBoxExpressionMessage, null);
            // TryParse leaves 0 on failure, and the range check below maps anything outside 0..2
            // to 0: "5" gives 0, and "abc" gives 0.
            int eType = 0;
            if (item.Properties.ContainsKey("ExpressionType"))
                int.TryParse(item.Properties["ExpressionType"], out eType);
            // Setting SelectedIndex fires comboBoxExpressionType_SelectedIndexChanged, but
            // _filling makes it return before converting any text.
            comboBoxExpressionType.SelectedIndex = _lastExpressionType = ((eType > -1) && (eType < 3)) ? eType : 0;
            // Only classic types seed the restore text, so a regex item switched to type 0 or 1
            // shows an empty box.
            _lastClassicExpression = _lastExpressionType < 2 ? _originalExpression : string.Empty;

            Guid itemDataSourceGuid;
            // A missing DataSource property, or one that new Guid cannot parse, falls back to
            // DataSourceEntries.GuidCompatible.
            if (item.Properties.ContainsKey("DataSource"))
            {
                try
                {
                    itemDataSourceGuid = new Guid(item.Properties["DataSource"]);
                }
                catch
                {
                    itemDataSourceGuid = DataSourceEntries.GuidCompatible;
                }
            }
            else
            {
                itemDataSourceGuid = DataSourceEntries.GuidCompatible;
            }
            // If no listed entry has this guid, nothing is selected, and UpdateItem then refuses
            // to save until one is picked.
            FillDataSources(itemDataSourceGuid);

            // Priority defaults to "1" and is normalised through int: "07" shows as "7", and "x"
            // as "1".
            string priorityString = item.Properties.ContainsKey("Priority") ? item.Properties["Priority"] : "1";

            int priority;
            textBoxPriority.Text = _originalPriority = int.TryParse(priorityString, out priority) ? priority.ToString() : "1";
            // Window colour marks the box as editable; ClearContent greys it with Control.
            textBoxPriority.BackColor = SystemColors.Window;

            // Re-evaluates any test string already typed against the expression just loaded.
            TestEventMatch();

            _filling = false;
        }

        /// <summary>
        /// Rebuilds the item's data-source list from DataSourceEntries.List and selects the entry
        /// whose Guid equals the given guid. Disabled sources are still listed, so an item bound to
        /// one keeps its binding.
        /// </summary>
        internal void FillDataSources(Guid guid)
        {
            comboBoxDataSource.Items.Clear();

            // read the data sources while holding their lock
            lock (DataSourceEntries.LockObject)
            {
                // show all data sources, marking the disabled ones
                foreach (DataSourceEntry element in DataSourceEntries.List)
                {
                    // A new entry is built from each element, and the disabled suffix is added to
                    // that new entry's Name.
                    DataSourceEntry entry = new DataSourceEntry(element);
                    if (!entry.Enabled)
                    {
                        entry.Name += " (Disabled)";
                    }
                    comboBoxDataSource.Items.Add(entry);
                }

                // next, try to find the one bound to the selected saved item
                foreach (DataSourceEntry dse in comboBoxDataSource.Items)
                {
                    if (dse.Guid == guid)
                    {
                        // The previous _filling value is saved and restored. The selection then
                        // reports no user change, and a call from FillContent keeps _filling set.
                        bool prevFilling = _filling;
                        _filling = true;
                        comboBoxDataSource.SelectedItem = dse;
                        _filling = prevFilling;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Lists only enabled data sources for test sending and selects the remembered one. If that
        /// entry is gone, for example because it was disabled, the first entry is selected and
        /// remembered.
        /// </summary>
        internal void FillDataSourcesSend()
        {
            comboBoxDataSourceSend.Items.Clear();

            // read the data sources while holding their lock
            lock (DataSourceEntries.LockObject)
            {
                // show only enabled data sources
                foreach (DataSourceEntry element in DataSourceEntries.List)
                {
                    if (element.Enabled)
                    {
                        comboBoxDataSourceSend.Items.Add(element);
                        // With nothing remembered yet, the first enabled entry becomes the
                        // remembered choice.
                        if (_lastSelectedDataSourceSendGuid == Guid.Empty)
                            _lastSelectedDataSourceSendGuid = element.Guid;
                    }
                }

                // next, try to find the last selected one
                bool guidComboSet = false;
                if (comboBoxDataSourceSend.Items.Count > 0)
                {
                    foreach (DataSourceEntry dse in comboBoxDataSourceSend.Items)
                    {
                        if (dse.Guid == _lastSelectedDataSourceSendGuid)
                        {
                            // Setting SelectedItem fires
                            // comboBoxDataSourceSend_SelectedIndexChanged, which also updates the
                            // remembered guid and the echo info text.
                            comboBoxDataSourceSend.SelectedItem = dse;
                            guidComboSet = true;
                            break;
                        }
                    }
                    if (!guidComboSet)
                    {
                        comboBoxDataSourceSend.SelectedIndex = 0;
                        _lastSelectedDataSourceSendGuid = ((DataSourceEntry)comboBoxDataSourceSend.SelectedItem).Guid;
                    }
                }
                else
                {
                    // The combo stays empty, so a Test click then reports that no data source is
                    // selected.
                    labelEchoInfo.Text = Properties.Resources.AtLeastOneDataSourcesEnabled;
                }
            }
        }

        /// <summary>
        /// Called when the configured Item is to be saved.  It should have updated the Item structure from the UI.
        /// Any local changes, such as cached values should also be set at this time (but don't do anything that involves 
        /// PRIBEZO configuration saving, it will corrupt the current save operation)
        /// </summary>
        /// <param name="item">The Item that corresponds to the displayed node in the item explorer tree</param>
        /// <returns>True if it is ok to save the item, false if any problems are encountered</returns>
        internal bool UpdateItem(Item item)
        {
            // Assigned before any check, so the item's enabled flag changes even when a later step
            // returns false.
            item.Enabled = checkBoxEnabled.Checked;

            // ExpressionError checks the text against the selected type and returns an empty
            // string when it is valid.
            string err = ExpressionError();
            if (!string.IsNullOrEmpty(err))
            {
                MessageBox.Show(err, Properties.Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxExpression.Focus();
                return false; // no changes made
            }

            // Expression is done before we check anything else because
            // the expression also determines if an item is good or bad
            item.Properties["Expression"] = textBoxExpression.Text;
            // Stored as the combo index, which FillContent reads back and limits to 0..2.
            item.Properties["ExpressionType"] = comboBoxExpressionType.SelectedIndex.ToString();
            // Derives the RegularExpression property from the expression according to its type.
            switch (comboBoxExpressionType.SelectedIndex)
            {
                case 0:
                case 1:
                    {
                        string builtMatchExpression = string.Empty;
                        try
                        {
                            string txt = textBoxExpression.Text;
                            // A blank classic expression is rejected here before any parsing.
                            if (string.IsNullOrEmpty(txt))
                            {
                                MessageBox.Show(Properties.Resources.BlankClassicExpression, Properties.Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                textBoxExpression.Focus();
                                return false; // no changes made
                            }

                            // Index 1 builds a match expression and then passes it through
                            // FinishMatchExpression; index 0 uses the tree's search expression as
                            // it is.
                            bool doMatch = comboBoxExpressionType.SelectedIndex == 1;
                            GenericEventRuleExpressionTree tree = GenericEventRules.BuildGenericEventRuleTree(txt);
                            builtMatchExpression = tree.GetExpression(doMatch);
                            if (doMatch)
                                builtMatchExpression = GenericEventRules.FinishMatchExpression(builtMatchExpression);
                            item.Properties["RegularExpression"] = builtMatchExpression;
                        }
                        catch (Exception exp)
                        {
                            // Any failure while building or converting the tree is shown with its
                            // own message, and nothing further is written.
                            MessageBox.Show(exp.Message, Properties.Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            textBoxExpression.Focus();
                            return false; // no changes made
                        }
                    }
                    break;

                case 2:
                    // Type 2 is stored as typed; ExpressionError has already compiled it as a
                    // Regex.
                    item.Properties["RegularExpression"] = textBoxExpression.Text;
                    break;

                default:
                    // Reached when nothing is selected in the type combo, because ExpressionError
                    // returns no error for that case.
                    item.Properties["RegularExpression"] = string.Empty;
                    break;
            }

            // PRIORITY
            int priority = 1;
            // The TextChanged filter keeps only digits here, so TryParse fails only on an empty
            // box or a number too large for int, such as "99999999999".
            if (int.TryParse(textBoxPriority.Text, out priority))
            {
                item.Properties["Priority"] = priority.ToString();
            }
            else
            {
                MessageBox.Show(Properties.Resources.InvalidPriority, Properties.Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxPriority.Focus();
                return false; // no changes made
            }

            // Null when nothing is selected in the data-source combo.
            DataSourceEntry selectedDataSource = (DataSourceEntry)comboBoxDataSource.SelectedItem;
            if (selectedDataSource != null)
            {
                item.Properties["DataSource"] = selectedDataSource.Guid.ToString();
            }
            else
            {
                MessageBox.Show(Properties.Resources.InvalidDataSource, Properties.Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                comboBoxDataSource.Focus();
                return false; // no changes made
            }


            // ---------  Update the name of the trigger event (if we can find it)
            try
            {
                // Looks up the trigger event whose ObjectId equals the item's shadow id, and
                // renames it together with the item. A malformed id, an id that matches no trigger
                // event, or a trigger event that is not a ConfigItem all throw, and every one of
                // them is reported as an invalid name.
                string shadowId = item.Properties[GenericEventsDefinition.ShadowIdKey];
                Item o = null;
                if (shadowId != null)
                {
                    Guid shadowGuid = new Guid(shadowId);

                    // find the trigger event root folder
                    Item teRoot = Configuration.Instance.GetItem(Kind.TriggerEvent, Kind.TriggerEvent);

                    // find the one trigger event that matches
                    foreach (Item c in teRoot.GetChildren())
                    {
                        if (c.FQID.ObjectId == shadowGuid)
                        {
                            o = c;
                            break;
                        }
                    }

                    if (o == null)
                        throw new Exception();
                }
                else
                {
                    throw new Exception();
                }

                // The match must be a ConfigItem so that its Name can be set.
                ConfigItem co = o as ConfigItem;
                if (co == null)
                    throw new Exception();

                // The trigger event is renamed before the item, so the item keeps its old name if
                // this assignment throws.
                co.Name = textBoxName.Text;

                item.Name = textBoxName.Text;
            }
            catch (Exception)
            {
                MessageBox.Show(Properties.Resources.InvalidEventNameError, Properties.Resources.GenericEvents_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxName.Focus();
                return false; // no changes made
            }

            return true;
        }

        /// <summary>
        /// Refreshes only the lists that are visible, and keeps the item's current data-source
        /// selection by re-selecting its guid.
        /// </summary>
        internal void RefreshDataSources()
        {
            if (comboBoxDataSourceSend.Visible)
                FillDataSourcesSend();

            if (comboBoxDataSource.Visible)
            {
                DataSourceEntry dse = (DataSourceEntry)comboBoxDataSource.SelectedItem;
                Guid gd = dse != null ? dse.Guid : Guid.Empty;
                FillDataSources(gd);
            }
        }

        /// <summary>
        /// Switches to the test panel when no item is shown. A numItems of 0 disables the test
        /// controls and shows a message that a generic event type must be enabled. A value of -1 or
        /// any positive value adds nothing, leaving whatever text FillDataSourcesSend set.
        /// </summary>
        internal void ClearContent(int numItems)
        {
            MakeNoItemControlsVisible(true, numItems != 0);
            MakeItemControlsVisible(false);

            textBoxName.Text = "";
            textBoxExpression.Text = "";
            textBoxPriority.Text = "";
            comboBoxDataSource.Text = "";
            comboBoxExpressionType.Text = "";
            checkBoxEnabled.Checked = false;

            SetMessage(textBoxNameMessage, null);
            SetMessage(textBoxExpressionMessage, null);
            // Greys the priority box to match the editor being hidden.
            textBoxPriority.BackColor = SystemColors.Control;

            // Refills the send list, which may set labelEchoInfo text before the switch below
            // overrides it.
            FillDataSourcesSend();

            switch (numItems)
            {
                case -1:
                    break;
                case 0:
                    labelEchoInfo.Visible = true;
                    labelEchoInfo.Text = Properties.Resources.AtLeastOneGenericEventTypeEnabled;
                    break;
            }
        }

        /// <summary>
        /// An empty or null message clears the box and greys it; otherwise the text is shown in red
        /// on the info colour. Visibility is not changed here; MakeItemControlsVisible controls
        /// that.
        /// </summary>
        private void SetMessage(TextBox tb, string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                tb.Enabled = true;
                tb.BackColor = SystemColors.Control;
                tb.Text = string.Empty;
            }
            else
            {
                tb.Enabled = true;
                tb.BackColor = SystemColors.Info;
                tb.ForeColor = Color.Red;
                tb.Text = msg;
            }
        }
        #endregion

        #region Callbacks for controls changing/entering/leaving
        /// <summary>
        /// Editing the name clears any earlier name message and reports a user change.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (_filling) return;
            OnUserChange(null, null);
            SetMessage(textBoxNameMessage, null);
        }

        /// <summary>
        /// Wired in InitializeComponent; the Enter and Leave handlers here have empty bodies.
        /// </summary>
        private void textBoxName_Enter(object sender, EventArgs e)
        {
        }

        private void textBoxName_Leave(object sender, EventArgs e)
        {
        }

        private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (_filling) return;
            OnUserChange(null, null);
        }

        private void textBoxExpression_TextChanged(object sender, EventArgs e)
        {
            if (_filling) return;
            OnUserChange(null, null);
            SetMessage(textBoxExpressionMessage, null);
        }

        private void textBoxExpression_Enter(object sender, EventArgs e)
        {
        }

        private void textBoxExpression_Leave(object sender, EventArgs e)
        {
        }

        // called to verify the content of the expression is OK for any expression type
        // returns an empty string if the expression is valid
        private string ExpressionError()
        {
            // For classic types, both parsing and conversion must succeed, and a success remembers
            // the text for type switches. A ValueInvalidFormatException message is looked up as a
            // resource key and prefixed with its Position. If that lookup throws, the raw message
            // is used. A selected index outside 0..2 yields no error.
            string txt = textBoxExpression.Text;
            string err = string.Empty;
            switch (comboBoxExpressionType.SelectedIndex)
            {
                case 0:
                case 1:
                    try
                    {
                        GenericEventRuleExpressionTree tree = GenericEventRules.BuildGenericEventRuleTree(txt);
                        tree.GetExpression(comboBoxExpressionType.SelectedIndex == 1);
                        SetMessage(textBoxExpressionMessage, null);
                        // This is where the text restored by
                        // comboBoxExpressionType_SelectedIndexChanged is captured.
                        _lastClassicExpression = txt;
                    }
                    catch (ValueInvalidFormatException vife)
                    {
                        string txtErr;
                        try
                        {
                            txtErr = vife.Position + ": " + Properties.Resources.ResourceManager.GetString(vife.Message);
                        }
                        catch
                        {
                            txtErr = vife.Message;
                        }
                        err = Properties.Resources.InvalidClassicExpression + " " + txtErr;
                    }
                    catch (Exception exp)
                    {
                        err = Properties.Resources.InvalidClassicExpressionUnknown + " " + exp.Message;
                    }
                    break;

                case 2:
                    try
                    {
                        // Compiling the pattern is the validity check; the Regex constructor
                        // throws on an invalid pattern.
                        new System.Text.RegularExpressions.Regex(txt);
                        SetMessage(textBoxExpressionMessage, null);
                    }
                    catch (Exception exp)
                    {
                        err = Properties.Resources.InvalidRegularExpression + " " + exp.Message;
                    }
                    break;
            }

            return err;
        }

        /// <summary>
        /// Switching between 0 and 1 keeps the text. Moving to 2 converts the current classic text
        /// using the previous type's search or match mode, and clears the box if parsing fails.
        /// Moving back from 2 restores _lastClassicExpression. Each text assignment raises
        /// textBoxExpression_TextChanged, which also reports a change and clears the message.
        /// </summary>
        private void comboBoxExpressionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_filling) return;
            int newType = comboBoxExpressionType.SelectedIndex;

            switch (newType)
            {
                case 0:
                case 1:
                    if (_lastExpressionType == 2)
                    {
                        textBoxExpression.Text = _lastClassicExpression;
                    }
                    _lastExpressionType = newType;
                    break;

                case 2:
                    try
                    {
                        bool doMatch = _lastExpressionType == 1;
                        GenericEventRuleExpressionTree tree = GenericEventRules.BuildGenericEventRuleTree(textBoxExpression.Text);
                        string newExpr = tree.GetExpression(doMatch);
                        if (doMatch)
                            newExpr = GenericEventRules.FinishMatchExpression(newExpr);
                        textBoxExpression.Text = newExpr;
                    }
                    catch
                    {
                        textBoxExpression.Text = string.Empty;
                    }
                    _lastExpressionType = newType;
                    break;
            }

            // Clears the stale match result; it is recomputed on the next test-string edit or
            // focus.
            labelMatch.Text = "";
            OnUserChange(null, null);
        }

        private void comboBoxDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_filling) return;
            OnUserChange(null, null);
        }

        /// <summary>
        /// Strips every non-digit as it is typed and sets the cleaned text under _filling, so the
        /// nested TextChanged is ignored. The caret is moved back one place: typing "a" into "12"
        /// with the caret at 3 gives "12" with the caret at 2. A change that only removes
        /// characters reports no user change.
        /// </summary>
        private void textBoxPriority_TextChanged(object sender, EventArgs e)
        {
            if (_filling) return;

            string tbText = textBoxPriority.Text;
            string regexPattern = "[^0-9]";
            int selStart = textBoxPriority.SelectionStart;

            try
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(tbText, regexPattern))
                {
                    System.Text.RegularExpressions.Regex myReg = new System.Text.RegularExpressions.Regex(regexPattern);
                    bool prevFilling = _filling;
                    _filling = true;
                    textBoxPriority.Text = myReg.Replace(tbText, string.Empty);
                    _filling = prevFilling;
                    textBoxPriority.SelectionStart = selStart > 0 ? selStart - 1 : 0;
                }
                else
                {
                    OnUserChange(null, null);
                }
            }
            catch
            {
            }
        }

        private void textBoxPriority_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Entering the test box re-runs the match, so expression edits made meanwhile are
        /// reflected.
        /// </summary>
        private void textBoxTestEvent_Enter(object sender, EventArgs e)
        {
            TestEventMatch();
        }

        private void textBoxTestEvent_TextChanged(object sender, EventArgs e)
        {
            TestEventMatch();
        }

        /// <summary>
        /// Shows the expression error if there is one, clears the label for an empty test string,
        /// and otherwise builds the regular expression the way UpdateItem would. Regex.IsMatch
        /// matches anywhere in the test string unless the pattern itself is anchored.
        /// </summary>
        private void TestEventMatch()
        {
            string err = ExpressionError();
            if (!string.IsNullOrEmpty(err))
            {
                labelMatch.Text = err;
                return;
            }
            if (string.IsNullOrEmpty(textBoxTestEvent.Text))
            {
                labelMatch.Text = string.Empty;
                return;
            }

            bool isMatch = false;
            bool noErrors = true;
            // Replaced on every path that keeps noErrors true, so it is never matched against the
            // test string.
            string regEx = "^$";
            // Switches on _lastExpressionType, which FillContent and each type change set equal to
            // the combo index.
            switch (_lastExpressionType)
            {
                case 0:
                case 1:
                    try
                    {
                        bool doMatch = comboBoxExpressionType.SelectedIndex == 1;
                        GenericEventRuleExpressionTree tree = GenericEventRules.BuildGenericEventRuleTree(textBoxExpression.Text);
                        string newExpr = tree.GetExpression(doMatch);
                        if (doMatch)
                            newExpr = GenericEventRules.FinishMatchExpression(newExpr);
                        regEx = newExpr;
                    }
                    catch (Exception)
                    {
                        noErrors = false;
                    }
                    break;

                case 2:
                    regEx = textBoxExpression.Text;
                    break;

                default:
                    noErrors = false;
                    break;
            }

            if (noErrors)
            {
                isMatch = System.Text.RegularExpressions.Regex.IsMatch(textBoxTestEvent.Text, regEx);
            }

            labelMatch.Text = isMatch ? Properties.Resources.TextEventMatch : Properties.Resources.TextEventNoMatch;
        }

        /// <summary>
        /// Resolves the event server host once, from the first URI of the first registered service
        /// for the master site. It then sends the typed event string through an EventSender built
        /// for the selected send data source.
        /// </summary>
        private void buttonTest_Click(object sender, EventArgs e)
        {
            // initialize the event server to send the generic event to
            if (_eventServerAddress.Equals(string.Empty))
            {
                try
                {
                    ServerId serverId = EnvironmentManager.Instance.MasterSite.ServerId;
                    List<Configuration.ServiceURIInfo> infos = Configuration.Instance.GetRegisteredServiceUriInfo(Configuration.MAPServiceType, serverId);
                    if (infos.Count == 0 || infos[0].UriArray.Count == 0)
                    {
                        AddError(Properties.Resources.EventServerNotInstalled);
                    }
                    else
                    {
                        Uri uri = new Uri(infos[0].UriArray[0]);
                        _eventServerAddress = uri.Host;
                    }
                }
                catch (Exception ex)
                {
                    AddError(ex.Message);
                }
            }

            // An empty host stops the send; the next click tries the lookup again.
            if (_eventServerAddress.Equals(string.Empty))
            {
                AddError(Properties.Resources.NoEventServerRegistered);
                return;
            }

            if (comboBoxDataSourceSend.SelectedItem == null)
            {
                AddError(Properties.Resources.NoDataSource);
                return;
            }

            // build and send the generic event to our host
            try
            {
                // A new sender is built on each click, and echoes are subscribed before Send so
                // none are missed.
                Test.EventSender eventSender = new Test.EventSender(_eventServerAddress, (DataSourceEntry)comboBoxDataSourceSend.SelectedItem);
                // connect the communication event so we can see the result
                eventSender.EchoReceivedEvent += new VideoOS.Generic.Events.Test.EventSender.EchoReceivedEventHandler(s_EchoReceivedEvent);
                // send the event and return any exceptions that may occur
                Cursor oldCursor = this.Cursor;
                // Shows the wait cursor while Send runs on the UI thread; Send returns error text,
                // or an empty string when the send succeeded.
                this.Cursor = Cursors.WaitCursor;
                string ret = eventSender.Send(textBoxGenericEventString.Text);
                this.Cursor = oldCursor;
                // add the exceptions to the output box
                if (!ret.Equals(string.Empty))
                    AddError(ret);
            }
            catch (Exception exp)
            {
                AddError(exp.Message);
            }
        }
        /// <summary>
        /// The echo may arrive on another thread, so BeginInvoke moves the append onto the echo
        /// box's UI thread.
        /// </summary>
        private void s_EchoReceivedEvent(object sender, VideoOS.Generic.Events.Test.EchoReceivedEventArgs e)
        {
            // use the begininvoke object to allow for asynchonous call back from the event sender
            textBoxEcho.BeginInvoke(new AddEchoCallback(AddEcho), new object[] { e.Echo });
        }
        /// <summary>
        /// Prefixes locally raised errors so they can be told apart from server echoes in the same
        /// log.
        /// </summary>
        private void AddError(string err)
        {
            AddEcho(Properties.Resources.LocalColon + " " + err);
        }
        private delegate void AddEchoCallback(string echo);
        /// <summary>
        /// Each entry is made to end with a line break, and the caret is moved to the end so the
        /// newest line scrolls into view.
        /// </summary>
        private void AddEcho(string echo)
        {
            if (echo.EndsWith("\r\n"))
                textBoxEcho.Text += echo;
            else
                textBoxEcho.Text += echo + "\r\n";
            textBoxEcho.SelectionStart = textBoxEcho.Text.Length;
            textBoxEcho.ScrollToCaret();
        }

        /// <summary>
        /// Remembers the chosen source so that FillDataSourcesSend can re-select it, and shows the
        /// resource text for its echo type. Echo types other than the three listed leave the label
        /// unchanged.
        /// </summary>
        private void comboBoxDataSourceSend_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataSourceEntry dse = (DataSourceEntry)comboBoxDataSourceSend.SelectedItem;
            _lastSelectedDataSourceSendGuid = dse.Guid;

            string resource = string.Empty;
            switch (dse.Echo)
            {
                case DataSourceBase.EchoType.None:
                    resource = "EchoInfoNone";
                    break;
                case DataSourceBase.EchoType.Full:
                    resource = "EchoInfoFull";
                    break;
                case DataSourceBase.EchoType.Statistics:
                    resource = "EchoInfoStatistics";
                    break;
            }
            if (!resource.Equals(string.Empty))
                labelEchoInfo.Text = Properties.Resources.ResourceManager.GetString(resource);
        }

        /// <summary>
        /// The log box is read-only, so these keys serve only to empty it: Ctrl+X or Backspace
        /// clears it.
        /// </summary>
        private void textBoxEcho_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.X)
                textBoxEcho.Text = string.Empty;
            if (e.KeyCode == Keys.Back)
                textBoxEcho.Text = string.Empty;
        }

        #endregion

        #region User Interface Setup and Dispose
        /// <summary>
        /// Disposes the designer container when disposing, then the base control and its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies sizes and positions from the resources, places them in the
        /// two table panels and wires the event handlers. The constructor later replaces the
        /// resource text of the localized labels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericEventsUserControl));
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelExpression = new System.Windows.Forms.Label();
            this.textBoxExpression = new System.Windows.Forms.TextBox();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.textBoxExpressionMessage = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelExpressionType = new System.Windows.Forms.Label();
            this.comboBoxExpressionType = new System.Windows.Forms.ComboBox();
            this.labelDataSource = new System.Windows.Forms.Label();
            this.comboBoxDataSource = new System.Windows.Forms.ComboBox();
            this.labelPriority = new System.Windows.Forms.Label();
            this.textBoxPriority = new System.Windows.Forms.TextBox();
            this.textBoxNameMessage = new System.Windows.Forms.TextBox();
            this.labelTestEvent = new System.Windows.Forms.Label();
            this.textBoxTestEvent = new System.Windows.Forms.TextBox();
            this.tableLayoutPanelTest = new System.Windows.Forms.TableLayoutPanel();
            this.labelMatch = new System.Windows.Forms.Label();
            this.textBoxGenericEventString = new System.Windows.Forms.TextBox();
            this.labelGenericEventString = new System.Windows.Forms.Label();
            this.labelEcho = new System.Windows.Forms.Label();
            this.textBoxEcho = new System.Windows.Forms.TextBox();
            this.labelDataSourceSend = new System.Windows.Forms.Label();
            this.comboBoxDataSourceSend = new System.Windows.Forms.ComboBox();
            this.panelButtonTest = new System.Windows.Forms.Panel();
            this.buttonTest = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxSendMessage = new System.Windows.Forms.TextBox();
            this.labelEchoInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelTest.SuspendLayout();
            this.panelButtonTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            this.textBoxName.Enter += new System.EventHandler(this.textBoxName_Enter);
            this.textBoxName.Leave += new System.EventHandler(this.textBoxName_Leave);
            // 
            // labelExpression
            // 
            resources.ApplyResources(this.labelExpression, "labelExpression");
            this.labelExpression.Name = "labelExpression";
            // 
            // textBoxExpression
            // 
            resources.ApplyResources(this.textBoxExpression, "textBoxExpression");
            this.textBoxExpression.Name = "textBoxExpression";
            this.textBoxExpression.TextChanged += new System.EventHandler(this.textBoxExpression_TextChanged);
            this.textBoxExpression.Enter += new System.EventHandler(this.textBoxExpression_Enter);
            this.textBoxExpression.Leave += new System.EventHandler(this.textBoxExpression_Leave);
            // 
            // checkBoxEnabled
            // 
            resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.checkBoxEnabled_CheckedChanged);
            // 
            // textBoxExpressionMessage
            // 
            this.textBoxExpressionMessage.BackColor = System.Drawing.SystemColors.Info;
            this.textBoxExpressionMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxExpressionMessage, "textBoxExpressionMessage");
            this.textBoxExpressionMessage.Name = "textBoxExpressionMessage";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelExpressionType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxExpressionType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDataSource, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxDataSource, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelPriority, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxPriority, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelExpressionType
            // 
            resources.ApplyResources(this.labelExpressionType, "labelExpressionType");
            this.labelExpressionType.Name = "labelExpressionType";
            // 
            // comboBoxExpressionType
            // 
            resources.ApplyResources(this.comboBoxExpressionType, "comboBoxExpressionType");
            this.comboBoxExpressionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExpressionType.FormattingEnabled = true;
            this.comboBoxExpressionType.Name = "comboBoxExpressionType";
            this.comboBoxExpressionType.SelectedIndexChanged += new System.EventHandler(this.comboBoxExpressionType_SelectedIndexChanged);
            // 
            // labelDataSource
            // 
            resources.ApplyResources(this.labelDataSource, "labelDataSource");
            this.labelDataSource.Name = "labelDataSource";
            // 
            // comboBoxDataSource
            // 
            resources.ApplyResources(this.comboBoxDataSource, "comboBoxDataSource");
            this.comboBoxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataSource.FormattingEnabled = true;
            this.comboBoxDataSource.Name = "comboBoxDataSource";
            this.comboBoxDataSource.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataSource_SelectedIndexChanged);
            // 
            // labelPriority
            // 
            resources.ApplyResources(this.labelPriority, "labelPriority");
            this.labelPriority.Name = "labelPriority";
            // 
            // textBoxPriority
            // 
            resources.ApplyResources(this.textBoxPriority, "textBoxPriority");
            this.textBoxPriority.Name = "textBoxPriority";
            this.textBoxPriority.TextChanged += new System.EventHandler(this.textBoxPriority_TextChanged);
            this.textBoxPriority.Leave += new System.EventHandler(this.textBoxPriority_Leave);
            // 
            // textBoxNameMessage
            // 
            this.textBoxNameMessage.BackColor = System.Drawing.SystemColors.Info;
            this.textBoxNameMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxNameMessage, "textBoxNameMessage");
            this.textBoxNameMessage.Name = "textBoxNameMessage";
            // 
            // labelTestEvent
            // 
            resources.ApplyResources(this.labelTestEvent, "labelTestEvent");
            this.labelTestEvent.Name = "labelTestEvent";
            // 
            // textBoxTestEvent
            // 
            resources.ApplyResources(this.textBoxTestEvent, "textBoxTestEvent");
            this.textBoxTestEvent.Name = "textBoxTestEvent";
            this.textBoxTestEvent.TextChanged += new System.EventHandler(this.textBoxTestEvent_TextChanged);
            this.textBoxTestEvent.Enter += new System.EventHandler(this.textBoxTestEvent_Enter);
            // 
            // tableLayoutPanelTest
            // 
            resources.ApplyResources(this.tableLayoutPanelTest, "tableLayoutPanelTest");
            this.tableLayoutPanelTest.Controls.Add(this.labelMatch, 0, 0);
            this.tableLayoutPanelTest.Name = "tableLayoutPanelTest";
            // 
            // labelMatch
            // 
            resources.ApplyResources(this.labelMatch, "labelMatch");
            this.labelMatch.Name = "labelMatch";
            // 
            // textBoxGenericEventString
            // 
            resources.ApplyResources(this.textBoxGenericEventString, "textBoxGenericEventString");
            this.textBoxGenericEventString.Name = "textBoxGenericEventString";
            // 
            // labelGenericEventString
            // 
            resources.ApplyResources(this.labelGenericEventString, "labelGenericEventString");
            this.labelGenericEventString.Name = "labelGenericEventString";
            // 
            // labelEcho
            // 
            resources.ApplyResources(this.labelEcho, "labelEcho");
            this.labelEcho.Name = "labelEcho";
            // 
            // textBoxEcho
            // 
            resources.ApplyResources(this.textBoxEcho, "textBoxEcho");
            this.textBoxEcho.Name = "textBoxEcho";
            this.textBoxEcho.ReadOnly = true;
            this.textBoxEcho.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxEcho_KeyUp);
            // 
            // labelDataSourceSend
            // 
            resources.ApplyResources(this.labelDataSourceSend, "labelDataSourceSend");
            this.labelDataSourceSend.Name = "labelDataSourceSend";
            // 
            // comboBoxDataSourceSend
            // 
            resources.ApplyResources(this.comboBoxDataSourceSend, "comboBoxDataSourceSend");
            this.comboBoxDataSourceSend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataSourceSend.FormattingEnabled = true;
            this.comboBoxDataSourceSend.Name = "comboBoxDataSourceSend";
            this.comboBoxDataSourceSend.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataSourceSend_SelectedIndexChanged);
            // 
            // panelButtonTest
            // 
            resources.ApplyResources(this.panelButtonTest, "panelButtonTest");
            this.panelButtonTest.Controls.Add(this.buttonTest);
            this.panelButtonTest.MinimumSize = new System.Drawing.Size(64, 24);
            this.panelButtonTest.Name = "panelButtonTest";
            // 
            // buttonTest
            // 
            resources.ApplyResources(this.buttonTest, "buttonTest");
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.MinimumSize = new System.Drawing.Size(0, 8);
            this.panel1.Name = "panel1";
            // 
            // textBoxSendMessage
            // 
            this.textBoxSendMessage.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.textBoxSendMessage, "textBoxSendMessage");
            this.textBoxSendMessage.Name = "textBoxSendMessage";
            // 
            // labelEchoInfo
            // 
            resources.ApplyResources(this.labelEchoInfo, "labelEchoInfo");
            this.labelEchoInfo.Name = "labelEchoInfo";
            // 
            // GenericEventsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelEchoInfo);
            this.Controls.Add(this.comboBoxDataSourceSend);
            this.Controls.Add(this.labelDataSourceSend);
            this.Controls.Add(this.textBoxSendMessage);
            this.Controls.Add(this.textBoxEcho);
            this.Controls.Add(this.labelEcho);
            this.Controls.Add(this.panelButtonTest);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tableLayoutPanelTest);
            this.Controls.Add(this.textBoxTestEvent);
            this.Controls.Add(this.labelTestEvent);
            this.Controls.Add(this.textBoxGenericEventString);
            this.Controls.Add(this.labelGenericEventString);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.textBoxExpressionMessage);
            this.Controls.Add(this.textBoxExpression);
            this.Controls.Add(this.labelExpression);
            this.Controls.Add(this.checkBoxEnabled);
            this.Controls.Add(this.textBoxNameMessage);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Name = "GenericEventsUserControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanelTest.ResumeLayout(false);
            this.tableLayoutPanelTest.PerformLayout();
            this.panelButtonTest.ResumeLayout(false);
            this.panelButtonTest.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
