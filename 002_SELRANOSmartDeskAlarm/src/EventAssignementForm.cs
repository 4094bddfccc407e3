/*
 * Shows a small dialog in which the user picks one trigger event or output from a drop-down tree,
 * and then reads back the chosen item. The constructor stores the preselected item, builds the
 * controls, and fills the tree with two name-sorted groups, checking any node whose object id
 * matches the preselection. The tree control holds the chosen guid. TriggerItem resolves that guid
 * first as a trigger event and then as an output. The Apply and Cancel buttons set the dialog
 * result to OK or Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform;
using SELRANO.Calbevia.UI.CustomControl;

namespace SELRANO.SmartDesk.Alarm
{
    public class EventAssignementForm : SELRANO.Calbevia.UI.CustomControl.CustomForm
    {
        
        /// <summary>
        /// Holds the preselected item until TriggerItem is read. After that it holds the result of
        /// the latest lookup.
        /// </summary>
        private global::VideoOS.Platform.Item toTrigger;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private SELRANO.Calbevia.UI.CustomControl.DropDownTreeView dropDownTreeView1;
        private System.Windows.Forms.Button _BtnOK;
        private System.Windows.Forms.Button _BtnCancel;

        /// <summary>
        /// This is used for showing
        /// Trigger selection with
        /// or without a pre selected trigger
        /// </summary>
        /// <param name="alarmDesc">
        /// Alarm description 
        /// If Null together with triggerItem then
        /// the title reads "Select Trigger"
        /// </param>
        /// <param name="triggerItem">
        /// Trigger Item preselect it in GUI
        /// </param>
        public EventAssignementForm(string alarmDesc, Item triggerItem)
        {
            toTrigger = triggerItem;
            // This must run before createTreeView, because it creates dropDownTreeView1. It must
            // also run before the title change below, because it sets the default title.
            InitializeComponent();
            if (alarmDesc == null && triggerItem == null)
            {
                // if no alarm is provided then
                // it is not assigning a new Alarm
                SetTitleText = "Select Trigger";
            }
            createTreeView();
        }

        public Item TriggerItem
        {
            get
            {
                try
                {
                    // Any exception from the lookup is swallowed, so toTrigger keeps whatever
                    // value it held before.
                    toTrigger = Configuration.Instance.GetItem(dropDownTreeView1.TriggerItemGuid, Kind.TriggerEvent);
                }
                catch (Exception)
                {
                }
                // The Output lookup runs only when toTrigger is still null here.
                if (toTrigger == null)
                {
                    try
                    {
                        toTrigger = Configuration.Instance.GetItem(dropDownTreeView1.TriggerItemGuid, Kind.Output);
                    }
                    catch (Exception)
                    {
                    }
                }
                return toTrigger;
            }
        }

        private void createTreeView()
        {
            TreeView treeView = dropDownTreeView1.TriggerItemTreeView;
            // BeginUpdate and EndUpdate suppress redrawing while both groups of nodes are added.
            treeView.BeginUpdate();
            List<Item> items = SmartDeskForm.FindAllItemsOfKind(Kind.TriggerEvent);
            List<Item> items1 = SmartDeskForm.FindAllItemsOfKind(Kind.Output);

            // Each list is sorted by name using String.CompareTo, which is culture-sensitive. A
            // null Name on the left-hand item would throw.
            items.Sort(delegate(Item x, Item y)
            {
                return x.Name.CompareTo(y.Name);
            });
            items1.Sort(delegate(Item x, Item y)
            {
                return x.Name.CompareTo(y.Name);
            });

            TreeNode teNode = new TreeNode("TriggerEvents");
            foreach (Item item in items)
            {
                TreeNode subItem = new TreeNode(item.Name);
                // The node's Tag carries the item's ObjectId guid.
                subItem.Tag = item.FQID.ObjectId;
                if (toTrigger != null)
                {
                    // Ids are matched by their string form. If a trigger event and an output share
                    // an id, both nodes get checked.
                    if (toTrigger.FQID.ObjectId.ToString().Equals(item.FQID.ObjectId.ToString()))
                    {
                        subItem.Checked = true;
                        dropDownTreeView1.SelectionText = toTrigger.Name;
                    }
                }
                teNode.Nodes.Add(subItem);
            }
            treeView.Nodes.Add(teNode);

            // Outputs are built the same way as trigger events, under a second root node.
            TreeNode outputNode = new TreeNode("Outputs");
            foreach (Item item in items1)
            {
                TreeNode subItem = new TreeNode(item.Name);
                subItem.Tag = item.FQID.ObjectId;
                if (toTrigger != null)
                {
                    if (toTrigger.FQID.ObjectId.ToString().Equals(item.FQID.ObjectId.ToString()))
                    {
                        subItem.Checked = true;
                        dropDownTreeView1.SelectionText = toTrigger.Name;
                    }
                }
                outputNode.Nodes.Add(subItem);
            }
            treeView.Nodes.Add(outputNode);
            treeView.EndUpdate();
            // The guid is pushed after the tree is built. Guid.Empty stands for no selection, and
            // it matches the value set in InitializeComponent.
            if (toTrigger != null)
            {
                dropDownTreeView1.TriggerItemGuid = toTrigger.FQID.ObjectId;
            }
            else
            {
                dropDownTreeView1.TriggerItemGuid = Guid.Empty;
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose call, and only when
            // it was created.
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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventAssignementForm));
            this._BtnOK = new System.Windows.Forms.Button();
            this._BtnCancel = new System.Windows.Forms.Button();
            this.dropDownTreeView1 = new global::SELRANO.Calbevia.UI.CustomControl.DropDownTreeView();
            this.SuspendLayout();
            // 
            // _BtnOK
            // 
            this._BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._BtnOK.Location = new System.Drawing.Point(142, 193);
            this._BtnOK.Name = "_BtnOK";
            this._BtnOK.Size = new System.Drawing.Size(75, 23);
            this._BtnOK.TabIndex = 3;
            this._BtnOK.Text = "Apply";
            this._BtnOK.UseVisualStyleBackColor = true;
            // 
            // _BtnCancel
            // 
            this._BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._BtnCancel.Location = new System.Drawing.Point(7, 193);
            this._BtnCancel.Name = "_BtnCancel";
            this._BtnCancel.Size = new System.Drawing.Size(75, 23);
            this._BtnCancel.TabIndex = 4;
            this._BtnCancel.Text = "Cancel";
            this._BtnCancel.UseVisualStyleBackColor = true;
            // 
            // dropDownTreeView1
            // 
            this.dropDownTreeView1.BackColor = System.Drawing.SystemColors.Control;
            this.dropDownTreeView1.isTreeViewAutoHiding = false;
            this.dropDownTreeView1.Location = new System.Drawing.Point(7, 37);
            this.dropDownTreeView1.Name = "dropDownTreeView1";
            this.dropDownTreeView1.Size = new System.Drawing.Size(210, 148);
            this.dropDownTreeView1.TabIndex = 2;
            this.dropDownTreeView1.TriggerItemGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            // 
            // EventAssignementForm
            // 
            this.AcceptButton = this._BtnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BlendTime = 300;
            this.CancelButton = this._BtnCancel;
            this.ClientSize = new System.Drawing.Size(223, 228);
            this.CloseBox = false;
            this.Controls.Add(this._BtnCancel);
            this.Controls.Add(this._BtnOK);
            this.Controls.Add(this.dropDownTreeView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IconImage = ((System.Drawing.Icon)(resources.GetObject("$this.IconImage")));
            this.Name = "EventAssignementForm";
            this.SetTitleText = "Alarm to Event assignement";
            this.ShowControlBoxes = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StandardControlBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TitleHeight = 18;
            this.TopMost = true;
            this.Controls.SetChildIndex(this.dropDownTreeView1, 0);
            this.Controls.SetChildIndex(this._BtnOK, 0);
            this.Controls.SetChildIndex(this._BtnCancel, 0);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
