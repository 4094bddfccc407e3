/*
 * Lets the user tick days of the week in a checkbox tree whose seven nodes are keyed by English
 * day names. It passes the ticked days in and out as one comma-separated string of those keys.
 * Callers set SelectedDays before showing the dialog and read it back afterwards. OK and Cancel
 * close the dialog only through their DialogResult values, since both click handlers are empty.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinTree;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Forms;
    using VideoOS.Common.Controls;

    public class DialogDaysOfWeek : HelpForm
    {
        private IContainer components;
        private UltraButton bntCancel;
        private UltraButton btnOk;
        private UltraTree dayTree;

        public DialogDaysOfWeek()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Maps a key such as "Monday" to that node's display text, which the resource file
        /// supplies; the key must be one of the seven set in InitializeComponent.
        /// </summary>
        public string GetDayTranslated(string day)
        {
            return this.dayTree.GetNodeByKey(day).Text;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
        }

        private void bntCancel_Click(object sender, EventArgs e)
        {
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
            ComponentResourceManager manager = new ComponentResourceManager(typeof(DialogDaysOfWeek));
            UltraTreeNode node = new UltraTreeNode();
            UltraTreeNode node2 = new UltraTreeNode();
            UltraTreeNode node3 = new UltraTreeNode();
            UltraTreeNode node4 = new UltraTreeNode();
            UltraTreeNode node5 = new UltraTreeNode();
            UltraTreeNode node6 = new UltraTreeNode();
            UltraTreeNode node7 = new UltraTreeNode();
            Override override2 = new Override();
            this.bntCancel = new UltraButton();
            this.btnOk = new UltraButton();
            this.dayTree = new UltraTree();
            ((ISupportInitialize) this.dayTree).BeginInit();
            base.SuspendLayout();
            this.bntCancel.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.Click += new EventHandler(this.bntCancel_Click);
            this.btnOk.DialogResult = DialogResult.OK;
            manager.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.dayTree.HideSelection = false;
            manager.ApplyResources(this.dayTree, "dayTree");
            this.dayTree.Name = "dayTree";
            node.Key = "Monday";
            manager.ApplyResources(node, "ultraTreeNode1");
            node2.Key = "Tuesday";
            manager.ApplyResources(node2, "ultraTreeNode2");
            node3.Key = "Wednesday";
            manager.ApplyResources(node3, "ultraTreeNode3");
            node4.Key = "Thursday";
            manager.ApplyResources(node4, "ultraTreeNode4");
            node5.Key = "Friday";
            manager.ApplyResources(node5, "ultraTreeNode5");
            node6.Key = "Saturday";
            manager.ApplyResources(node6, "ultraTreeNode6");
            node7.Key = "Sunday";
            manager.ApplyResources(node7, "ultraTreeNode7");
            this.dayTree.Nodes.AddRange(new UltraTreeNode[] { node, node2, node3, node4, node5, node6, node7 });
            override2.NodeStyle = NodeStyle.CheckBox;
            override2.SelectionType = SelectType.None;
            this.dayTree.Override = override2;
            this.dayTree.ShowLines = false;
            this.dayTree.ShowRootLines = false;
            base.AcceptButton = this.btnOk;
            manager.ApplyResources(this, "$this");
            base.CancelButton = this.bntCancel;
            base.Controls.Add(this.dayTree);
            base.Controls.Add(this.bntCancel);
            base.Controls.Add(this.btnOk);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DialogDaysOfWeek";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            ((ISupportInitialize) this.dayTree).EndInit();
            base.ResumeLayout(false);
        }

        public string SelectedDays
        {
            get
            {
                // Nodes are visited in the order they were added, Monday to Sunday, so ticking
                // Sunday and Monday yields "Monday,Sunday". With nothing ticked, the result is an
                // empty string.
                IEnumerable<string> values = from n in this.dayTree.Nodes.Cast<UltraTreeNode>()
                    where n.CheckedState == CheckState.Checked
                    select n.Key;
                return string.Join(",", values);
            }
            set
            {
                // The setter only checks nodes and never unchecks one, so it adds to the current
                // ticks. Each part is used as a key exactly as written, so "Monday, Tuesday" looks
                // up " Tuesday" with its leading space.
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (string str in value.Split(new char[] { ',' }))
                    {
                        this.dayTree.GetNodeByKey(str).CheckedState = CheckState.Checked;
                    }
                }
            }
        }
    }
}
