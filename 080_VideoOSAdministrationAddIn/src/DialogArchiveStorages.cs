/*
 * A modal dialog for ticking any number of archive storages in a tree. The caller fills
 * SelectedArchiveStorages before showing the dialog. The Load handler then fills the tree and
 * checks each of those storages. Clicking OK replaces the collection with the storages that are
 * checked at that moment. Cancel leaves the collection exactly as the caller filled it, so that
 * collection serves as both the input and the result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Management.VmoClient;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Subclass Form
    /// </summary>
    public class DialogArchiveStorages : VideoOS.Common.Controls.HelpForm
    {
        public DialogArchiveStorages()
        {
            InitializeComponent();
            // Created here so that a caller can AddRange the current choice before ShowDialog. It
            // is only assigned here, so it is never null afterwards.
            SelectedArchiveStorages = new Collection<ArchiveStorage>();
        }

        private void DialogArchiveStorages_Load(object sender, EventArgs e)
        {
            // The tree is filled first, and the preselected storages are checked only afterwards,
            // so the checks apply to the loaded nodes. Storages added to the collection after Load
            // has run are not shown as checked.
            archiveStorageTree.Load();
            foreach (ArchiveStorage archiveStorage in SelectedArchiveStorages)
            {
                archiveStorageTree.SetArchiveStorageChecked(archiveStorage);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The clear comes first so the result is exactly the checked set, not a union with the
            // preselection. For example, if A and B are preselected and the user unchecks B and
            // checks C, the result is {A, C}.
            SelectedArchiveStorages.Clear();
            SelectedArchiveStorages.AddRange(archiveStorageTree.GetCheckedArchiveStorages());
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DialogArchiveStorages));
            Infragistics.Win.UltraWinTree.Override ovr = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer =
                new VideoOS.Administration.Controls.TreeSortComparer();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.archiveStorageTree = new VideoOS.Administration.Controls.ArchiveStorageTree();
            ((System.ComponentModel.ISupportInitialize)(this.archiveStorageTree)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // archiveStorageTree
            // 
            resources.ApplyResources(this.archiveStorageTree, "archiveStorageTree");
            this.archiveStorageTree.Name = "archiveStorageTree";
            ovr.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            ovr.SortComparer = treeSortComparer;
            this.archiveStorageTree.Override = ovr;
            this.archiveStorageTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            // 
            // DialogArchiveStorages
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.archiveStorageTree);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogArchiveStorages";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogArchiveStorages_Load);
            ((System.ComponentModel.ISupportInitialize)(this.archiveStorageTree)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private VideoOS.Administration.Controls.ArchiveStorageTree archiveStorageTree;

        /// <summary>
        /// Gets the selected archive storages.
        /// </summary>
        /// <value>
        /// The selected archive storages.
        /// </value>
        public Collection<ArchiveStorage> SelectedArchiveStorages { get; private set; }
    }
}
