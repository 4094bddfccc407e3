/*
 * Runs a five-step modal wizard for an event rule, while the IDocCallback given to the constructor
 * holds the rule data, validation and tree contents. The tabs run keyRuleType, keyConditions,
 * keyActions, keyStopEvent, keyStopActions, and Back/Next move one position along that order.
 * Moving forward asks the callback to validate the tab being left. Selecting a tab stores its key
 * in currentTab and asks the callback to initialize it. Tree checks and link clicks are passed to
 * the callback together with currentTab. Finish closes with OK only after full validation, and any
 * other close asks the user to confirm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Administration.Controls;
using VideoOS.Administration.AddIn.Properties;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.Misc;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Rule wizard.
    /// </summary>
    public class EventWizard : VideoOS.Common.Controls.HelpForm
    {
        /// <summary>
        /// When false, tab-change validation is skipped. The constructor keeps it false while it
        /// jumps straight to the Actions tab, so that jump is never blocked.
        /// </summary>
        private bool okToValidate;
        /// <summary>
        /// Receives every validation, tab initialization, selection change and link click. The form
        /// itself holds no rule data.
        /// </summary>
        private IDocCallback iDocument;
        private UltraButton cmdHelp;
        /// <summary>
        /// Key of the selected tab, set in SelectedTabChanged. It stays null until a tab selection
        /// is handled, and no switch case matches null.
        /// </summary>
        private string currentTab;
        private System.ComponentModel.IContainer components;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraLabel ultraLabel1;
        private RichTextBoxEx linkTexts;
        private UltraButton btnCancel;
        private UltraButton btnBack;
        private UltraButton btnNext;
        private UltraButton btnFinish;
        private UltraLabel lblStep1;
        private UltraLabel lblStep2;
        private UltraTabStripControl tabStripControl;
        private UltraTree topTree;
        private UltraTextEditor txtName;
        private UltraLabel lblStepXofY;
        private UltraLabel ultraLabel2;
        private UltraTextEditor txtDescription;
        private UltraCheckEditor checkBoxActive;
        private SplitContainer splitContainer1;

        /// <summary>
        /// Initialize ruleWizard.
        /// </summary>
        /// <param name="startOnActionTab">Determines whether to start on Action tab.</param>
        public EventWizard(IDocCallback document, bool startOnActionTab)
        {
            iDocument = document;

            // Must run before the tab selection below, because it creates tabStripControl and adds
            // the tabs in wizard order.
            InitializeComponent();

            if (startOnActionTab)
            {
                okToValidate = false;
                // Tabs[2] is keyActions, the third tab added in InitializeComponent.
                this.tabStripControl.SelectedTab = this.tabStripControl.Tabs[2];
            }

            okToValidate = true;
        }

        /// <summary>
        /// Focus on name textbox.
        /// </summary>
        public void FocusNameControl()
        {
            this.txtName.Focus();
        }

        /// <summary>
        /// Gets and sets rule name.
        /// </summary>
        public string ElementName
        {
            get { return this.txtName.Text; }
            set { this.txtName.Text = value; }
        }

        /// <summary>
        /// Gets and sets rule description.
        /// </summary>
        public string ElementDescription
        {
            get { return this.txtDescription.Text; }
            set { this.txtDescription.Text = value; }
        }
        
        /// <summary>
        /// Gets or sets state of the rule's active check box.
        /// </summary>
        public bool CheckBoxActive
        {
            get { return this.checkBoxActive.Checked; }
            set { this.checkBoxActive.Checked = value; }
        }

        /// <summary>
        /// Get the top tree control.
        /// </summary>
        public UltraTree TopTreeControl
        {
            get { return topTree; }
        }

        /// <summary>
        /// Get the link texts control.
        /// </summary>
        public RichTextBoxEx LinkTextsControl
        {
            get { return linkTexts; }
        }

        /// <summary>
        /// Simulate a clicked validation link.
        /// </summary>
        /// <param name="linkId">
        /// Identify the validation link. This is the last token in the text of the validation link, and it is normally
        /// not visible to the user. The token must start with a '#'.
        /// </param>
        public void ClickLink(string linkId)
        {
            iDocument.LinkClicked(linkId);
        }

        void tabStripControl_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {
        }

        /// <summary>
        /// Validates only when leaving keyRuleType (in any direction) or when stepping to the
        /// immediately following tab. For example, on keyActions, moving to keyStopEvent validates
        /// but moving back to keyConditions does not. keyStopActions never validates. A failed
        /// ValidateTab cancels the change and keeps the user on the current tab.
        /// </summary>
        void tabStripControl_ActiveTabChanging(object sender, ActiveTabChangingEventArgs e)
        {
            bool validate = false;

            switch (currentTab)
            {
                case "keyRuleType":
                    validate = true;
                    break;
                case "keyConditions":
                    validate = (e.Tab.Key == "keyActions");
                    break;
                case "keyActions":
                    validate = (e.Tab.Key == "keyStopEvent");
                    break;
                case "keyStopEvent":
                    validate = (e.Tab.Key == "keyStopActions");
                    break;
                case "keyStopActions":
                    validate = false;
                    break;
            }

            if (validate && okToValidate)
            {
                // The tab being left is passed, not e.Tab, which is the destination.
                e.Cancel = !iDocument.ValidateTab(currentTab);         
            }
        }

        void tabStripControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // Updated before the callbacks below, so later tree events report the new tab.
            currentTab = e.Tab.Key;

            switch (e.Tab.Key)
            {
                case "keyRuleType":
                    this.btnBack.Enabled = false;
                    this.btnNext.Enabled = true;
                    this.lblStepXofY.Text = RuleResources.HeadingTypeOfRule;
                    this.lblStep1.Text = RuleResources.UpperGuidance1;
                    this.lblStep2.Text = RuleResources.LowerGuidance;
                    break;
                case "keyConditions":
                    this.btnBack.Enabled = true;
                    this.btnNext.Enabled = true;
                    this.lblStepXofY.Text = RuleResources.HeadingConditions;
                    this.lblStep1.Text = RuleResources.UpperGuidance2;
                    this.lblStep2.Text = RuleResources.LowerGuidance;
                    break;
                case "keyActions":
                    this.btnBack.Enabled = true;
                    // Next on the Actions tab is enabled only when the callback reports that stop
                    // actions are supported.
                    this.btnNext.Enabled = iDocument.StopActionsSupported;
                    this.lblStepXofY.Text = RuleResources.HeadingActions;
                    this.lblStep1.Text = RuleResources.UpperGuidance3;
                    this.lblStep2.Text = RuleResources.LowerGuidance;
                    break;
                case "keyStopEvent":
                    this.btnBack.Enabled = true;
                    this.btnNext.Enabled = true;
                    this.lblStepXofY.Text = RuleResources.HeadingStopEvent;
                    this.lblStep1.Text = RuleResources.UpperGuidance4;
                    this.lblStep2.Text = RuleResources.LowerGuidance;
                    break;
                case "keyStopActions":
                    this.btnBack.Enabled = true;
                    this.btnNext.Enabled = false;
                    this.lblStepXofY.Text = RuleResources.HeadingStopAction;
                    this.lblStep1.Text = RuleResources.UpperGuidance5;
                    this.lblStep2.Text = RuleResources.LowerGuidance;
                    break;
            }

            bool changed;
            // Runs after the buttons and labels are set, so the callback sees the new tab. The
            // changed flag is used only for keyStopEvent.
            iDocument.InitializeTab(e.Tab.Key, out changed);

            if (e.Tab.Key == "keyStopEvent")
            {
                // Overrides the Enabled = true set in the keyStopEvent case: Next stays enabled
                // only when InitializeTab reports changed == false.
                this.btnNext.Enabled = !changed;
            }
        }

        /// <summary>
        /// Finds the selected tab's position by a linear scan. The scan assumes the selected tab is
        /// in Tabs. Stepping to index - 1 relies on Back being disabled on the first tab.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            int index = 0;
            for (; tabStripControl.Tabs[index] != tabStripControl.SelectedTab; ++index) ;
            tabStripControl.SelectedTab = tabStripControl.Tabs[index - 1];
        }

        /// <summary>
        /// Mirrors btnBack_Click. Stepping to index + 1 relies on Next being disabled on
        /// keyStopActions and whenever the handlers above turn it off.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            int index = 0;
            for (; tabStripControl.Tabs[index] != tabStripControl.SelectedTab; ++index) ;
            tabStripControl.SelectedTab = tabStripControl.Tabs[index + 1];
        }

        /// <summary>
        /// Setting DialogResult to OK closes the modal form, and FormClosing then skips the
        /// confirmation. If validation fails, nothing changes and the wizard stays open.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            if (iDocument.ValidateAll())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void linkTexts_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Keeps only the text after the last '#'. For example, "Select camera#cam1" gives
            // "cam1". Text with no '#' makes LastIndexOf return -1, so the whole text is passed.
            // ClickLink, by contrast, forwards its argument unchanged.
            string linkName = e.LinkText.Substring(e.LinkText.LastIndexOf("#", StringComparison.Ordinal) + 1);
            iDocument.LinkClicked(linkName);
        }

        protected override string GetHelpTopic()
        {
            // For example, "RuleWizard_Page_keyActions" while the Actions tab is selected.
            return ("RuleWizard_Page_" + this.tabStripControl.SelectedTab.Key);
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            this.ShowHelp();
        }

        private void topTree_AfterCheck(object sender, NodeEventArgs e)
        {
            // See SPS Tools #16379. On Macs with UltraWinTree (which is an emulated version of the MS
            // TreeView), if you don't select the node first then click on a check box, the AfterCheck
            // will not fire. Therefore, simulate the selecting because, indeed, if the user has just
            // checked or unchecked the node, he has selected it, too. If we don't do this, a whole lot
            // of highly technical stuff won't get done properly.
            if (e.TreeNode.Selected == false)
            {
                e.TreeNode.Selected = true;
                this.topTree.ActiveNode = e.TreeNode;
            }

            bool stopActionsSupported;
            // The callback reports through the out flag. Only the keyStopEvent tab uses that flag,
            // to decide the Next button.
            iDocument.SelectionChanged(this.currentTab, e.TreeNode, out stopActionsSupported);

            if (currentTab == "keyStopEvent")
                this.btnNext.Enabled = !stopActionsSupported;
        }

        /// <summary>
        /// On keyRuleType and keyStopEvent, clicking any enabled node checks it. On other tabs the
        /// click toggles the node only when X lies over the text. For example, with Bounds.X = 20,
        /// Width = 200 and TextWidth = 120, the threshold is 100: a click at X = 150 toggles, and
        /// one at X = 50 does not. Clicks on empty space give a null node and are ignored.
        /// </summary>
        private void topTree_MouseUp(object sender, MouseEventArgs e)
        {
            UltraTreeNode node = this.topTree.GetNodeFromPoint(new Point(e.X, e.Y));

            if (node != null && node.Enabled)
            {
                if ((currentTab == "keyRuleType") || (currentTab == "keyStopEvent"))
                {
                    node.CheckedState = CheckState.Checked;
                }
                else
                {
                    if (e.X > node.Bounds.X + node.Bounds.Width - node.TextWidth)
                    {
                        node.CheckedState = (node.CheckedState == CheckState.Checked) ? CheckState.Unchecked : CheckState.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation when the wizard is closed without finishing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Active click on OK to exit the rule wizard
            if (DialogResult != DialogResult.OK)
            {
                // See SPS Tools 15590 (next user msg)
                if (Utils.ShowMessageOKCancelButton(OemResources.Instance.Manager.ApplicationName, RuleResources.ExitRuleWizard, this) == DialogResult.OK)
                {
                    // The user confirmed, so the close goes ahead as Cancel. This path also runs
                    // for btnCancel, whose DialogResult is Cancel rather than OK.
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    // Resetting to None as well as cancelling the close keeps the form open and
                    // makes the next close attempt ask again.
                    DialogResult = DialogResult.None;
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Disposes resources used by form.
        /// </summary>
        /// <param name="disposing">defines if dispose was called by garbage collection.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The base class disposes the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Initializes the UI components.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventWizard));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab(true);
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override treeOverride = new Infragistics.Win.UltraWinTree.Override();
            this.tabStripControl = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblStepXofY = new Infragistics.Win.Misc.UltraLabel();
            this.topTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblStep1 = new Infragistics.Win.Misc.UltraLabel();
            this.lblStep2 = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnBack = new Infragistics.Win.Misc.UltraButton();
            this.btnNext = new Infragistics.Win.Misc.UltraButton();
            this.btnFinish = new Infragistics.Win.Misc.UltraButton();
            this.cmdHelp = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.checkBoxActive = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.linkTexts = new VideoOS.Administration.Controls.RichTextBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.tabStripControl)).BeginInit();
            this.tabStripControl.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxActive)).BeginInit();
            this.SuspendLayout();
            // 
            // tabStripControl
            // 
            resources.ApplyResources(this.tabStripControl, "tabStripControl");
            this.tabStripControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabStripControl.Name = "tabStripControl";
            this.tabStripControl.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.splitContainer1});
            this.tabStripControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabStripControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            ultraTab1.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
            ultraTab1.Key = "keyRuleType";
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.Key = "keyConditions";
            ultraTab2.ForceApplyResources = "";
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.Key = "keyActions";
            ultraTab3.ForceApplyResources = "";
            resources.ApplyResources(ultraTab4, "ultraTab4");
            ultraTab4.Key = "keyStopEvent";
            ultraTab4.ForceApplyResources = "";
            resources.ApplyResources(ultraTab5, "ultraTab5");
            ultraTab5.Key = "keyStopActions";
            ultraTab5.ForceApplyResources = "";
            this.tabStripControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
            this.tabStripControl.ActiveTabChanging += new Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventHandler(this.tabStripControl_ActiveTabChanging);
            this.tabStripControl.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.tabStripControl_SelectedTabChanging);
            this.tabStripControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabStripControl_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblStepXofY);
            this.splitContainer1.Panel1.Controls.Add(this.topTree);
            this.splitContainer1.Panel1.Controls.Add(this.lblStep1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblStep2);
            this.splitContainer1.Panel2.Controls.Add(this.linkTexts);
            this.splitContainer1.TabStop = false;
            // 
            // lblStepXofY
            // 
            resources.ApplyResources(this.lblStepXofY, "lblStepXofY");
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.lblStepXofY.Appearance = appearance1;
            this.lblStepXofY.Name = "lblStepXofY";
            // 
            // topTree
            // 
            resources.ApplyResources(this.topTree, "topTree");
            this.topTree.HideSelection = false;
            this.topTree.Name = "topTree";
            treeOverride.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            treeOverride.ReserveCheckBoxSpace = Infragistics.Win.DefaultableBoolean.True;
            treeOverride.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
            this.topTree.Override = treeOverride;
            this.topTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.topTree.ShowLines = false;
            this.topTree.ShowRootLines = false;
            this.topTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.topTree_AfterCheck);
            this.topTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.topTree_MouseUp);
            // 
            // lblStep1
            // 
            resources.ApplyResources(this.lblStep1, "lblStep1");
            this.lblStep1.Name = "lblStep1";
            // 
            // lblStep2
            // 
            resources.ApplyResources(this.lblStep2, "lblStep2");
            this.lblStep2.Name = "lblStep2";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Click += new System.EventHandler(cmdHelp_Click);
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            // 
            // checkBoxActive
            // 
            this.checkBoxActive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            resources.ApplyResources(this.checkBoxActive, "checkBoxActive");
            this.checkBoxActive.Name = "checkBoxActive";
            // 
            // linkTexts
            // 
            resources.ApplyResources(this.linkTexts, "linkTexts");
            this.linkTexts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.linkTexts.Cursor = Cursors.Arrow;
            this.linkTexts.Name = "linkTexts";
            this.linkTexts.ReadOnly = true;
            this.linkTexts.Text = AddInResources.StorageOverview;
            this.linkTexts.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.linkTexts_LinkClicked);
            // 
            // EventWizard
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.checkBoxActive);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.tabStripControl);
            this.Name = "EventWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EventWizard_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tabStripControl)).EndInit();
            this.tabStripControl.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.topTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxActive)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
