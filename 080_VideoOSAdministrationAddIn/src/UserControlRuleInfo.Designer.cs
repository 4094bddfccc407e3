using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using VideoOS.Common.Integration;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Controls;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn
{
    public class UserControlRuleInfo : UserControl
    {
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_imageList")]
        private ImageList _imageList = null;

        private Rule _saveRule = null;

        /// <summary>
        /// Occurs when [data changed event].
        /// </summary>
        public event EventHandler DataChangedEvent;
        private System.ComponentModel.IContainer components = null;
        private UltraLabel lblName;
        private UltraTextEditor txtName;
        private UltraLabel lblDescription;
        private UltraTextEditor txtDescription;
        private UltraCheckEditor cbEnabled;
        private RichTextBoxEx linkTexts;
        private UltraLabel lblDefinition;
        private UltraButton _btnShowRuleXml;

        public UserControlRuleInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Inits the specified image list.
        /// </summary>
        /// <param name="imageList">The image list.</param>
        public void Init(ImageList imageList)
        {
            _imageList = imageList;
        }

        private bool _surpressUpdateEvent = false;
        /// <summary>
        /// Sets the rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="doUpdateDefinitionScrollBars">if set to <c>true</c> [do update definition scroll bars].</param>
        public void SetRule(Rule rule, bool doUpdateDefinitionScrollBars = true)
        {
            _surpressUpdateEvent = true;
            _saveRule = rule;
            if (rule == null)
            {
                txtName.Enabled = false;
                txtDescription.Enabled = false;
                cbEnabled.Enabled = false;
                linkTexts.Enabled = false;

                txtName.Clear();
                txtDescription.Clear();
                cbEnabled.Checked = false;
                linkTexts.Clear();
            }
            else
            {
                txtName.Enabled = true;
                txtDescription.Enabled = true;
                cbEnabled.Enabled = true;
                linkTexts.Enabled = true;

                txtName.Text = rule.Name;
                txtDescription.Text = rule.Description;
                cbEnabled.Checked = rule.Enabled;

                RuleController cc = new RuleController(this, _imageList);
                try
                {
                    cc.ShowRuleInControl(rule.DefinitionAsXml, linkTexts);
                }
                catch (VideoOS.Administration.Client.GetServerConfigurationException)
                {  
                    Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                        RuleResources.GetConfigurationError, this);
                }
            }

            _surpressUpdateEvent = false;
            _btnShowRuleXml.Visible = false;
            if (ModifierKeys == Keys.Control)
            {
                _btnShowRuleXml.Visible = true;
            }
            if (doUpdateDefinitionScrollBars)
            {
                linkTexts.FixScrollBars();
            }
        }

        /// <summary>
        /// Save data changes to the Rule object.
        /// </summary>
        private void updateRule()
        {
            if ((_saveRule != null) && !_surpressUpdateEvent)
            {
                if (((_saveRule.Name != txtName.Text.Trim()) && (txtName.Text.Trim().Length > 0)) ||
                    (_saveRule.Description != txtDescription.Text.Trim()) ||
                    (_saveRule.Enabled != cbEnabled.Checked))
                {
                    if (txtName.Text.Trim().Length > 0)
                    {
                        _saveRule.Name = txtName.Text.Trim();
                    }
                    _saveRule.Description = txtDescription.Text.Trim();
                    _saveRule.Enabled = cbEnabled.Checked;

                    OnDataChangedEvent();
                }
            }
        }

        /// <summary>
        /// Calls the <see cref="E:DataChangedEvent"/> delegate.
        /// </summary>
        protected virtual void OnDataChangedEvent()
        {
            if (DataChangedEvent != null)
            {
                DataChangedEvent(this, new EventArgs());
            }
        }

        private void txtDescription_ValueChanged(object sender, EventArgs e)
        {
            updateRule();
        }

        private void btnShowRuleXml_Click(object sender, EventArgs e)
        {
            if (_saveRule != null)
            {
                String file = System.IO.Path.GetTempFileName()+".xml";
                using (System.IO.StreamWriter sw =
                       System.IO.File.CreateText(file))
                {
                    sw.Write(_saveRule.DefinitionAsXml);
                    sw.Close();
                }
                System.Diagnostics.Process.Start(file);
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ComponentDesigner generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRuleInfo));
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cbEnabled = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.linkTexts = new RichTextBoxEx();
            this.lblDefinition = new Infragistics.Win.Misc.UltraLabel();
            this._btnShowRuleXml = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnabled)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.txtDescription_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = ScrollBars.Vertical;
            this.txtDescription.ValueChanged += new System.EventHandler(this.txtDescription_ValueChanged);
            // 
            // cbEnabled
            // 
            resources.ApplyResources(this.cbEnabled, "cbEnabled");
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.CheckedChanged += new System.EventHandler(this.txtDescription_ValueChanged);
            // 
            // linkTexts
            // 
            resources.ApplyResources(this.linkTexts, "linkTexts");
            this.linkTexts.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.linkTexts.Name = "linkTexts";
            this.linkTexts.ReadOnly = true;
            this.linkTexts.Text = AddInResources.StorageOverview;
            // 
            // lblDefinition
            // 
            resources.ApplyResources(this.lblDefinition, "lblDefinition");
            this.lblDefinition.Name = "lblDefinition";
            //
            // _btnShowRuleXml
            //
            resources.ApplyResources(this._btnShowRuleXml, "btnShowRuleXml");
            this._btnShowRuleXml.Name = "btnShowRuleXml";
            this._btnShowRuleXml.Click += new System.EventHandler(this.btnShowRuleXml_Click);

            // 
            // UserControlRuleInfo
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._btnShowRuleXml);
            this.Controls.Add(this.lblDefinition);
            this.Controls.Add(this.linkTexts);
            this.Controls.Add(this.cbEnabled);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "UserControlRuleInfo";
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnabled)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
