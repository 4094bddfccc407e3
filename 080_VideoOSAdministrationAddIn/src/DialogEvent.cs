/*
 * Hosts an event tree in a fixed OK/Cancel dialog and exposes the tree itself, so callers fill it
 * before showing the dialog and read its state afterwards. The buttons close the dialog through
 * their DialogResult values, and Enter and Escape trigger them as the accept and cancel buttons.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win;
    using Infragistics.Win.UltraWinTree;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using VideoOS.Administration.Controls;
    using VideoOS.Common.Controls;

    public class DialogEvent : HelpForm
    {
        private IContainer components;
        private VideoOS.Administration.Controls.EventTree eventTree;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private Infragistics.Win.Misc.UltraButton btnCancel;

        public DialogEvent()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(DialogEvent));
            this.eventTree = new VideoOS.Administration.Controls.EventTree();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            ((ISupportInitialize) this.eventTree).BeginInit();
            base.SuspendLayout();
            manager.ApplyResources(this.eventTree, "eventTree");
            this.eventTree.HideSelection = false;
            this.eventTree.Name = "eventTree";
            this.eventTree.ScrollBounds = ScrollBounds.ScrollToFill;
            manager.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            base.AcceptButton = this.btnOk;
            manager.ApplyResources(this, "$this");
            base.CancelButton = this.btnCancel;
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.eventTree);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DialogEvent";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            ((ISupportInitialize) this.eventTree).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the live control held by the form, so changes made through it appear in the
        /// dialog.
        /// </summary>
        public VideoOS.Administration.Controls.EventTree EventTree
        {
            get
            {
                return this.eventTree;
            }
        }
    }
}
