using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Properties;
using VideoOS.Platform;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    /// <summary>
    /// View picker form: shows the client's view groups as a tree and returns the view that the
    /// user picks (OK is enabled only on a view, not on a group).
    /// </summary>
    public class ViewPickerForm : Form
    {
        private TreeView treeViewViews = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private Button buttonOk = new Button { Text = Resources.ButtonOk, Enabled = false };
        private Button buttonCancel = new Button { Text = Resources.ButtonCancel, DialogResult = DialogResult.Cancel };

        /// <summary>
        /// ViewPickerForm constructor
        /// </summary>
        public ViewPickerForm()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            Controls.Add(treeViewViews);
            Controls.Add(buttons);
            ClientSize = new System.Drawing.Size(350, 400);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            AddNodes(treeViewViews.Nodes, ClientControl.Instance.GetViewGroupItems());
            treeViewViews.AfterSelect += (s, e) => buttonOk.Enabled = SelectedItem != null;
            buttonOk.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
        }

        private static void AddNodes(TreeNodeCollection nodes, List<Item> items)
        {
            if (items == null)
                return;
            foreach (Item item in items)
            {
                TreeNode node = nodes.Add(item.Name);
                node.Tag = item;
                if (item.FQID.Kind != Kind.View)
                {
                    AddNodes(node.Nodes, item.GetChildren());
                }
            }
        }

        /// <summary>
        /// Gets the picked view; null while no view is selected.
        /// </summary>
        public Item SelectedItem
        {
            get
            {
                Item item = treeViewViews.SelectedNode == null ? null : treeViewViews.SelectedNode.Tag as Item;
                return item != null && item.FQID.Kind == Kind.View ? item : null;
            }
        }
    }
}
