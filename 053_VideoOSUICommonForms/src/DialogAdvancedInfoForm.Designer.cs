namespace VideoOS.UI.Common.Forms
{
    using System.Windows.Forms;
    using System.ComponentModel;
    using VideoOS.Common.UIThemes;
    using System;

    internal class DialogAdvancedInfoForm : Form
    {
        private Button btnClose;

        private Label lblMessageComponents;
        private Label lblDetails;
        private ToolStripButton btnCopy;
        private ToolStrip toolStrip1;
        private TreeView treeMessages;
        private TextBox txtDetails;
        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAdvancedInfoForm));
            this.lblMessageComponents = new System.Windows.Forms.Label();
            this.treeMessages = new System.Windows.Forms.TreeView();
            this.lblDetails = new System.Windows.Forms.Label();
            this.txtDetails = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMessageComponents
            // 
            resources.ApplyResources(this.lblMessageComponents, "lblMessageComponents");
            this.lblMessageComponents.Name = "lblMessageComponents";
            // 
            // treeMessages
            // 
            resources.ApplyResources(this.treeMessages, "treeMessages");
            this.treeMessages.Name = "treeMessages";
            this.treeMessages.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeMessages_AfterSelect);
            // 
            // lblDetails
            // 
            resources.ApplyResources(this.lblDetails, "lblDetails");
            this.lblDetails.Name = "lblDetails";
            // 
            // txtDetails
            // 
            resources.ApplyResources(this.txtDetails, "txtDetails");
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // toolStrip1
            // 
            this.toolStrip1.AllowMerge = false;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.TabStop = true;
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // DialogAdvancedInfoForm
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtDetails);
            this.Controls.Add(this.lblDetails);
            this.Controls.Add(this.treeMessages);
            this.Controls.Add(this.lblMessageComponents);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAdvancedInfoForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAdvancedInfoForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DialogAdvancedInfoForm_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;

        #endregion

        private DialogExceptionForm _exceptionForm;
        internal DialogExceptionForm ExceptionForm
        {
            get { return _exceptionForm; }
            set { _exceptionForm = value; }
        }

        private IPreConfigureDialogHandler PreconfigureHandler
        {
            get;
            set;
        }
        public DialogAdvancedInfoForm(IPreConfigureDialogHandler preconfigureHandler)
        {
            PreconfigureHandler = preconfigureHandler;
            InitializeComponent();
            toolStrip1.Renderer = new ToolStripRenderer();
        }

        private void DialogAdvancedInfoForm_Load(object sender, EventArgs e)
        {
            TreeNode rootNode = new TreeNode(VideoOS.UI.Common.Forms.Properties.Resources.ExBoxAdvancedAllMessages);

            Exception ex = _exceptionForm.Message;
            while (ex != null)
            {
                try
                {
                    TreeNode messageNode = new TreeNode(ex.Message);
                    messageNode.Tag = _exceptionForm.BuildAdvancedInfo(ex, AdvancedInfoType.All);
                    TreeNode exceptionMessage = new TreeNode(VideoOS.UI.Common.Forms.Properties.Resources.ExBoxAdvancedMessage);
                    exceptionMessage.Tag = _exceptionForm.BuildAdvancedInfo(ex, AdvancedInfoType.Message);
                    messageNode.Nodes.Add(exceptionMessage);
                    rootNode.Nodes.Add(messageNode);

                    try
                    {
                        string data = _exceptionForm.BuildAdvancedInfo(ex, AdvancedInfoType.Data);
                        if (!string.IsNullOrEmpty(data))
                        {
                            TreeNode exceptionData = new TreeNode(VideoOS.UI.Common.Forms.Properties.Resources.ExBoxAdvancedData);
                            exceptionData.Tag = data;
                            messageNode.Nodes.Add(exceptionData);
                        }
                    }
                    catch
                    {
                    }

                    if (ex.StackTrace != null)
                    {
                        try
                        {
                            string stackTrace = _exceptionForm.BuildAdvancedInfo(ex, AdvancedInfoType.StackTrace);
                            if (!string.IsNullOrEmpty(stackTrace))
                            {
                                TreeNode exceptionCode = new TreeNode(VideoOS.UI.Common.Forms.Properties.Resources.ExBoxCodeLocation);
                                exceptionCode.Tag = stackTrace;
                                messageNode.Nodes.Add(exceptionCode);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {

                }

                ex = ex.InnerException;
            }

            if (rootNode.Nodes.Count == 0)
            {
                Close();
                return;
            }

            System.Text.StringBuilder completeMessageBuilder = new System.Text.StringBuilder();
            foreach (TreeNode node in rootNode.Nodes)
            {
                completeMessageBuilder.Append(node.Tag.ToString());
            }
            rootNode.Tag = completeMessageBuilder.ToString();

            treeMessages.Nodes.Add(rootNode);
            treeMessages.ExpandAll();
            treeMessages.SelectedNode = rootNode;
        }

        private void DialogAdvancedInfoForm_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.C))
            {
                CopyToClipboard();
                e.Handled = true;
            }
        }

        private void treeMessages_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.txtDetails.Text = (string) e.Node.Tag;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            CopyToClipboard();
        }

        private void CopyToClipboard()
        {
            try
            {
                string strToBeCopied = txtDetails.SelectionLength == 0 ? txtDetails.Text : txtDetails.SelectedText;
                Clipboard.SetDataObject(strToBeCopied, true);
            }
            catch (Exception clipboardException)
            {
                _exceptionForm.ShowError(VideoOS.UI.Common.Forms.Properties.Resources.ExBoxCopyToClipboardError, clipboardException, PreconfigureHandler);
            }
        }
    }
}
