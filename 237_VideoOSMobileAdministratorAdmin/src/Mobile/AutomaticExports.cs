/*
 * A WinForms user control for editing automatic export rules: an Enabled checkbox plus a list view
 * whose rows are the working copy of the rules. FillContentAutoExports loads an Item through
 * ExportRules into these controls, and UpdateItemAutoExports writes them back the same way. Add
 * and Change open AutoExportRuleForm through AddEditAutoRule, which rejects rules matching another
 * row by IsTheSame. Remove asks for confirmation first. The checkbox turns all rule controls on or
 * off, and the list selection then narrows which of Change and Remove stay usable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Exports;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// User control with parameters for automatic export configuration.
    /// </summary>
    public class AutomaticExports : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomaticExports"/> class.
        /// </summary>
        public AutomaticExports()
        {
            // Creates the child controls and wires the Click, CheckedChanged and
            // SelectedIndexChanged handlers, so it must run before any other member touches the
            // fields.
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fills the content to the controls on document.
        /// </summary>
        /// <param name="item">An item to get an automatic export info.</param>
        public void FillContent(Item item)
        {
            FillContentAutoExports(item);
        }

        /// <summary>
        /// Clears the content of the controls on document.
        /// </summary>
        public void ClearContent()
        {
            // Setting Checked raises CheckedChanged only if the value actually changes, so the
            // enable logic reruns only when the box was previously ticked.
            checkBoxAutoExportEnabled.Checked = false;

            listViewAutoRules.Items.Clear();

            // Calls the selection handler directly so Change and Remove are refreshed for the now
            // empty list (zero selected disables both).
            ListViewAutoRulesSelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Initializes the controls on document to default values.
        /// </summary>
        public void InitDefaultValues()
        {
            // Unlike ClearContent, this does not refresh the Change and Remove buttons afterwards.
            checkBoxAutoExportEnabled.Checked = false;
            listViewAutoRules.Items.Clear();
        }
        
        #endregion

        #region private methods

        private void UpdateExportEnabled()
        {
            groupBoxAutoExports.Enabled = true;
        }

        private void CheckBoxAutoExportEnabledCheckedChanged(object sender, EventArgs e)
        {
            // Control states are updated before the change notification.
            UpdateAutoExportsEnabled();
            OnUserChange(sender, e);
        }

        private void UpdateAutoExportsEnabled()
        {
            bool autoExportsEnabled = checkBoxAutoExportEnabled.Checked;
            UpdateAutoExportsEnabled(autoExportsEnabled);

            // Must follow the blanket enable: with the box ticked and nothing selected, this turns
            // Change and Remove back off.
            ListViewAutoRulesSelectedIndexChanged(null, null);
        }

        private void UpdateAutoExportsGroup()
        {
            // Enabled only when the communication manager reports support and the server type is
            // not Professional.
            groupBoxAutoExports.Enabled =
                CommunicationManagerChecker.Instance.Supported &&
                SurveillanceServer.Instance.Type != SurveillanceType.Professional;
        }

        private void UpdateAutoExportsEnabled(bool autoExportsEnabled)
        {
            labelAutoRules.Enabled = autoExportsEnabled;
            buttonAddAutoRule.Enabled = autoExportsEnabled;
            buttonEditAutoRule.Enabled = autoExportsEnabled;
            buttonRemoveAutoRule.Enabled = autoExportsEnabled;
            listViewAutoRules.Enabled = autoExportsEnabled;
        }

        private void ButtonAddAutoRuleClick(object sender, EventArgs e)
        {
            // Snapshot of all current rows, used only to reject duplicates; a null result means
            // the user cancelled.
            var existingRules = new List<ExportRule>(listViewAutoRules.FromListView().Rules);
            var created = AddEditAutoRule(null, existingRules);
            if (created != null)
            {
                var createdItem = created.ToListViewItem();
                listViewAutoRules.Items.Add(createdItem);
            }
        }

        private void ButtonEditAutoRuleClick(object sender, EventArgs e)
        {
            if (listViewAutoRules.SelectedItems.Count > 0)
            {
                var selectedItem = listViewAutoRules.SelectedItems[0];
                // The selected row is converted back to a rule so the dialog opens with its
                // values.
                ExportRule selectedRule = selectedItem.FromListViewItem();
                
                var existingRules = new List<ExportRule>(listViewAutoRules.FromListView().Rules);
                // The edited rule is left out of the comparison set, so saving it unchanged is not
                // reported as a duplicate of itself.
                existingRules.RemoveAll(rule => rule.IsTheSame(selectedRule));
                var changed = AddEditAutoRule(selectedRule, existingRules);
                if (changed != null)
                {
                    // Rewrites the existing row in place through the ref parameter rather than
                    // adding a new row.
                    changed.ToListViewItem(ref selectedItem);
                }
            }
        }

        /// <summary>
        /// Loops until the user cancels (returns null) or accepts a rule that matches none in other
        /// (returns it). After a duplicate warning the dialog reopens with the values just entered,
        /// because rule was replaced by form.ExportRule.
        /// </summary>
        private ExportRule AddEditAutoRule(ExportRule rule, List<ExportRule> other)
        {
            for (;;)
            {
                // A fresh form is created on every pass.
                var form = new AutoExportRuleForm();
                if (rule != null)
                {
                    form.ExportRule = rule;
                }
                if (DialogResult.OK != form.ShowDialog())
                {
                    break;
                }

                rule = form.ExportRule;

                if (other.Find(exportRule => exportRule.IsTheSame(rule)) == null)
                {
                    OnUserChange(this, null);
                    return rule;
                }

                MessageBox.Show(Resources.ExportsUserControl_AddEditAutoRule_RuleAlreadyExist, "", MessageBoxButtons.OK);
            }
            return null;
        }

        private void ButtonRemoveAutoRuleClick(object sender, EventArgs e)
        {
            // Only an explicit Yes removes anything.
            if (DialogResult.Yes == ConfirmDeletion(listViewAutoRules, listViewAutoRules.SelectedItems))
            {
                // The change notice is raised only if at least one row was selected.
                if (listViewAutoRules.SelectedItems.Count > 0)
                {
                    OnUserChange(sender, e);
                }
                foreach (ListViewItem lvi in listViewAutoRules.SelectedItems)
                {
                    listViewAutoRules.Items.Remove(lvi);
                }
            }
        }
        
        /// <summary>
        /// The message is a header line, then one line per selected row's text, or an "all exports"
        /// line when selectedItems is null, then a blank line and the question. Returns the Yes or
        /// No choice.
        /// </summary>
        private DialogResult ConfirmDeletion(ListView listView, System.Collections.IEnumerable selectedItems)
        {
            var message = new StringBuilder()
                .AppendLine(Resources.ExportsUserControl_DeleteItems_FollowingItemsWillBeDeleted);
            if (selectedItems != null)
            {
                foreach (ListViewItem item in selectedItems)
                {
                    message.Append(Environment.NewLine);
                    message.Append(item.Text);
                }
            }
            else
            {
                message.Append(Environment.NewLine);
                message.Append(Resources.ExportsUserControl_DeleteItems_AllExports);                
            }
            // AppendLine of NewLine emits two line breaks, leaving a blank line before the
            // confirmation question.
            message.AppendLine(Environment.NewLine);
            message.Append(Resources.ExportsUserControl_DeleteItems_ConfirmationMessage);
            return MessageBox.Show(message.ToString(), Resources.CommonString_DeletionConfirmation, MessageBoxButtons.YesNo);
        }

        private void ListViewAutoRulesSelectedIndexChanged(object sender, EventArgs e)
        {            
            // Example: with 2 rows selected, Change is disabled (it needs exactly 1) while Remove
            // stays enabled.
            var selectedIndexesCount = listViewAutoRules.SelectedIndices.Count;
            buttonEditAutoRule.Enabled = selectedIndexesCount == 1;
            buttonRemoveAutoRule.Enabled = selectedIndexesCount > 0;
        }

        internal void OnUserChange(object sender, EventArgs e)
        {
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, if one exists, before the base class disposes
            // itself.
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region private methods

        private void FillContentAutoExports(Item item)
        {
            // ExportRules reads the enabled flag and rules from the item, and ToListView fills the
            // rows.
            ExportRules rules = new ExportRules();
            rules.FillContent(item);

            // Setting Checked here may raise CheckedChanged, which refreshes control enablement.
            checkBoxAutoExportEnabled.Checked = rules.Enabled;
            rules.ToListView(listViewAutoRules);
        }

        private void UpdateItemAutoExports(Item item)
        {
            // Reverse of FillContentAutoExports: rules are rebuilt from the rows, and Enabled
            // comes from the checkbox before the item is updated.
            ExportRules rules = listViewAutoRules.FromListView();
            rules.Enabled = checkBoxAutoExportEnabled.Checked;
            rules.UpdateItem(item);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Stays null unless assigned, which is why Dispose checks for null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Designer layout: layout is suspended while controls are created, configured and
        /// parented, then resumed.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxAutoExports = new System.Windows.Forms.GroupBox();
            this.buttonEditAutoRule = new System.Windows.Forms.Button();
            this.listViewAutoRules = new System.Windows.Forms.ListView();
            this.columnHeaderRuleName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRuleItem = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRuleEvent = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRuleCamera = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRuleDuration = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExportType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMultipleEvents = new System.Windows.Forms.ColumnHeader();
            this.labelAutoRules = new System.Windows.Forms.Label();
            this.buttonRemoveAutoRule = new System.Windows.Forms.Button();
            this.buttonAddAutoRule = new System.Windows.Forms.Button();
            this.textBoxOnlyForAlign4 = new System.Windows.Forms.TextBox();
            this.checkBoxAutoExportEnabled = new System.Windows.Forms.CheckBox();
            this.groupBoxAutoExports.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAutoExports
            // 
            this.groupBoxAutoExports.Controls.Add(this.buttonEditAutoRule);
            this.groupBoxAutoExports.Controls.Add(this.listViewAutoRules);
            this.groupBoxAutoExports.Controls.Add(this.labelAutoRules);
            this.groupBoxAutoExports.Controls.Add(this.buttonRemoveAutoRule);
            this.groupBoxAutoExports.Controls.Add(this.buttonAddAutoRule);
            this.groupBoxAutoExports.Controls.Add(this.textBoxOnlyForAlign4);
            this.groupBoxAutoExports.Controls.Add(this.checkBoxAutoExportEnabled);
            this.groupBoxAutoExports.Location = new System.Drawing.Point(72, 82);
            this.groupBoxAutoExports.Name = "groupBoxAutoExports";
            this.groupBoxAutoExports.Size = new System.Drawing.Size(545, 185);
            this.groupBoxAutoExports.TabIndex = 11;
            this.groupBoxAutoExports.TabStop = false;
            this.groupBoxAutoExports.Text = "Automatic exports";
            this.groupBoxAutoExports.Visible = false;
            // 
            // buttonEditAutoRule
            // 
            this.buttonEditAutoRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditAutoRule.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonEditAutoRule.Location = new System.Drawing.Point(262, 45);
            this.buttonEditAutoRule.Name = "buttonEditAutoRule";
            this.buttonEditAutoRule.Click += new System.EventHandler(this.ButtonEditAutoRuleClick);
            this.buttonEditAutoRule.Size = new System.Drawing.Size(130, 23);
            this.buttonEditAutoRule.TabIndex = 24;
            this.buttonEditAutoRule.Text = "Change...";
            this.buttonEditAutoRule.UseVisualStyleBackColor = true;
            // 
            // listViewAutoRules
            // 
            this.listViewAutoRules.AllowColumnReorder = true;
            this.listViewAutoRules.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewAutoRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderRuleName,
            this.columnHeaderRuleItem,
            this.columnHeaderRuleEvent,
            this.columnHeaderRuleCamera,
            this.columnHeaderRuleDuration,
            this.columnHeaderExportType,
            this.columnHeaderMultipleEvents});
            this.listViewAutoRules.FullRowSelect = true;
            this.listViewAutoRules.GridLines = true;
            this.listViewAutoRules.Location = new System.Drawing.Point(20, 74);
            this.listViewAutoRules.Name = "listViewAutoRules";
            this.listViewAutoRules.SelectedIndexChanged += new System.EventHandler(this.ListViewAutoRulesSelectedIndexChanged);
            this.listViewAutoRules.Size = new System.Drawing.Size(513, 109);
            this.listViewAutoRules.TabIndex = 26;
            this.listViewAutoRules.UseCompatibleStateImageBehavior = false;
            this.listViewAutoRules.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderRuleName
            // 
            this.columnHeaderRuleName.Text = "Name";
            this.columnHeaderRuleName.Width = 100;
            // 
            // columnHeaderRuleItem
            // 
            this.columnHeaderRuleItem.Text = "Item";
            this.columnHeaderRuleItem.Width = 150;
            // 
            // columnHeaderRuleEvent
            // 
            this.columnHeaderRuleEvent.Text = "Event";
            this.columnHeaderRuleEvent.Width = 100;
            // 
            // columnHeaderRuleCamera
            // 
            this.columnHeaderRuleCamera.Text = "Camera";
            this.columnHeaderRuleCamera.Width = 145;
            // 
            // columnHeaderRuleDuration
            // 
            this.columnHeaderRuleDuration.Text = "Duration";
            // 
            // columnHeaderExportType
            // 
            this.columnHeaderExportType.Text = "Export Type";
            this.columnHeaderExportType.Width = 100;
            // 
            // columnHeaderMultipleEvents
            // 
            this.columnHeaderMultipleEvents.Text = "Multiple Events Handling";
            this.columnHeaderMultipleEvents.Width = 150;
            // 
            // labelAutoRules
            // 
            this.labelAutoRules.AutoSize = true;
            this.labelAutoRules.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelAutoRules.Location = new System.Drawing.Point(17, 50);
            this.labelAutoRules.Name = "labelAutoRules";
            this.labelAutoRules.Size = new System.Drawing.Size(37, 13);
            this.labelAutoRules.TabIndex = 4;
            this.labelAutoRules.Text = "Rules:";
            // 
            // buttonRemoveAutoRule
            // 
            this.buttonRemoveAutoRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveAutoRule.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRemoveAutoRule.Location = new System.Drawing.Point(398, 45);
            this.buttonRemoveAutoRule.Name = "buttonRemoveAutoRule";
            this.buttonRemoveAutoRule.Click += new System.EventHandler(this.ButtonRemoveAutoRuleClick);
            this.buttonRemoveAutoRule.Size = new System.Drawing.Size(130, 23);
            this.buttonRemoveAutoRule.TabIndex = 25;
            this.buttonRemoveAutoRule.Text = "Remove";
            this.buttonRemoveAutoRule.UseVisualStyleBackColor = true;
            // 
            // buttonAddAutoRule
            // 
            this.buttonAddAutoRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddAutoRule.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAddAutoRule.Location = new System.Drawing.Point(126, 45);
            this.buttonAddAutoRule.Name = "buttonAddAutoRule";
            this.buttonAddAutoRule.Click += new System.EventHandler(this.ButtonAddAutoRuleClick);
            this.buttonAddAutoRule.Size = new System.Drawing.Size(130, 23);
            this.buttonAddAutoRule.TabIndex = 23;
            this.buttonAddAutoRule.Text = "Add...";
            this.buttonAddAutoRule.UseVisualStyleBackColor = true;
            // 
            // textBoxOnlyForAlign4
            // 
            this.textBoxOnlyForAlign4.Location = new System.Drawing.Point(329, 19);
            this.textBoxOnlyForAlign4.Name = "textBoxOnlyForAlign4";
            this.textBoxOnlyForAlign4.Size = new System.Drawing.Size(56, 20);
            this.textBoxOnlyForAlign4.TabIndex = 22;
            this.textBoxOnlyForAlign4.Visible = false;
            // 
            // checkBoxAutoExportEnabled
            // 
            this.checkBoxAutoExportEnabled.AutoSize = true;
            this.checkBoxAutoExportEnabled.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxAutoExportEnabled.Location = new System.Drawing.Point(20, 21);
            this.checkBoxAutoExportEnabled.Name = "checkBoxAutoExportEnabled";
            this.checkBoxAutoExportEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxAutoExportEnabledCheckedChanged);
            this.checkBoxAutoExportEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxAutoExportEnabled.TabIndex = 21;
            this.checkBoxAutoExportEnabled.Text = "Enabled";
            this.checkBoxAutoExportEnabled.UseVisualStyleBackColor = true;
            // 
            // AutomaticExports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxAutoExports);
            this.Name = "AutomaticExports";
            this.Size = new System.Drawing.Size(688, 348);
            this.groupBoxAutoExports.ResumeLayout(false);
            this.groupBoxAutoExports.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBoxAutoExports;
        private System.Windows.Forms.Button buttonEditAutoRule;
        /// <summary>
        /// Rows are converted to and from ExportRule through FromListView, ToListView and
        /// FromListViewItem.
        /// </summary>
        private System.Windows.Forms.ListView listViewAutoRules;
        private System.Windows.Forms.ColumnHeader columnHeaderRuleName;
        private System.Windows.Forms.ColumnHeader columnHeaderRuleItem;
        private System.Windows.Forms.ColumnHeader columnHeaderRuleEvent;
        private System.Windows.Forms.ColumnHeader columnHeaderRuleCamera;
        private System.Windows.Forms.ColumnHeader columnHeaderRuleDuration;
        private System.Windows.Forms.ColumnHeader columnHeaderExportType;
        private System.Windows.Forms.ColumnHeader columnHeaderMultipleEvents;
        private System.Windows.Forms.Label labelAutoRules;
        private System.Windows.Forms.Button buttonRemoveAutoRule;
        private System.Windows.Forms.Button buttonAddAutoRule;
        /// <summary>
        /// Set invisible in InitializeComponent; no method here reads it.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxOnlyForAlign4;
        /// <summary>
        /// Its state drives the enablement of every rule control in the group.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxAutoExportEnabled;

        #endregion
    }
}
