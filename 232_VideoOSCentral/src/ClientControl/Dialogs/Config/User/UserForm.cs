/*
 * Lets the user build a set of Windows users and groups by picking them in the Windows object
 * picker. ActiveDirectoryItems, keyed by directory path, is the single store: cmdAdd_Click and
 * cmdRemove_Click change it, and RefreshGrid rebuilds the tree from it. RefreshGrid puts each
 * ActiveDirectoryItem in its node's Tag so that a removal can find the key again. Because Load
 * calls RefreshGrid, entries placed in the table before the form is shown appear at once. OK and
 * Cancel only close the form, and neither undoes changes to the table.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.ExceptionDialog;

namespace VideoOS.Central.ClientControl.Dialogs.Config.User
{
	public class UserForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Keyed by ADPath with ActiveDirectoryItem values; a path can appear only once, because
		/// Hashtable.Add throws on a duplicate key.
		/// </summary>
		public Hashtable ActiveDirectoryItems = new Hashtable();

		private System.Windows.Forms.Button cmdAdd;
		private System.Windows.Forms.Button cmdRemove;
		private GroupBox seperator;
		private ServerData serverData;
		private int userIx;
		private int groupIx;
		private TreeView treeView1;
		private Button buttonOK;
		private Button buttonCancel;
        private SharedGUIdata sharedGUIdata;

        public UserForm(SharedGUIdata sharedGUIdata, ServerData serverData)
		{
			InitializeComponent();
            this.sharedGUIdata = sharedGUIdata;
			Tag = new ControlTag( 3 );

            treeView1.ImageList = sharedGUIdata.allIcons;
			userIx = sharedGUIdata.userUsersIx;
			groupIx = sharedGUIdata.userGroupIx;
			this.serverData = serverData;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserForm));
            this.cmdAdd = new System.Windows.Forms.Button();
            this.cmdRemove = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.seperator = new System.Windows.Forms.GroupBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.seperator.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // seperator
            // 
            this.seperator.Controls.Add(this.treeView1);
            resources.ApplyResources(this.seperator, "seperator");
            this.seperator.Name = "seperator";
            this.seperator.TabStop = false;
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.ItemHeight = 16;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.GridADItems_AfterSelectChange);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridADItems_KeyUp);
            // 
            // UserForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.seperator);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.cmdAdd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserForm";
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpClick);
            this.Load += new System.EventHandler(this.DialogSelectActiveDirectoryItems_Load);
            this.seperator.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// OK
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Cancel
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// ActiveDirectoryItems keeps whatever was added or removed in this session.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#region Active Directory add item code
		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			// For example, pc1.corp.local splits into pc1, corp and local, and the second part,
			// corp, is compared with the server's domain.
			string hostName=System.Net.Dns.GetHostEntry("LocalHost").HostName;
			string hostDomainName = hostName.ToLower();
			string[] hostAndDomainName = hostDomainName.Split('.', '/');

            // The full name is compared case-sensitively but the second part in lower case; a
            // mismatch only warns, and the picker still opens.
            if (hostName != serverData.serverDomainName)
            {
                if (hostAndDomainName.Length < 2 || hostAndDomainName[1] != serverData.serverDomainName.ToLower())
                {
                    ExceptionDialog.Utils.ShowMessageAsWarning(Resources.Strings.INFORMATION, String.Format(Resources.Strings.UserFormDomainInfo, hostName, serverData.serverDomainName), this);
                }
            }

			Interop.ObjectPicker.CADObjectPickerClass op = null;
			// Any failure to create the picker object shows an error and adds nothing.
			try
			{
				op = new Interop.ObjectPicker.CADObjectPickerClass();
			}
			catch ( Exception )
			{
				ExceptionDialog.Utils.ShowMessageAsError( Resources.Strings.ERROR, Resources.Strings.ObjectPickerMissing, this );
				return;
			}

			// Values...
			op.ScopeFlags				= 194u;
			op.ScopeTypeFlags			= 894u;
			op.UplevelFilterFlags_Both	= 162u;
			op.UplevelFilterFlags_Mixed	= 0;
			op.UplevelFilterFlags_Native		= 0;
			op.DownLevelFilterFlags		= 2147483655u;
			op.InitInfo_OptionFlags		= 1u;

			// call dialog
			op.InvokeDialog( Handle.ToInt32() );
			Application.DoEvents();

			Interop.ObjectPicker.CADObjectColl objsColl = (Interop.ObjectPicker.CADObjectColl)op.ADObjectsColl;
			// An empty selection returns before the wait cursor is set.
			if (objsColl.Count == 0)
				return;
			Cursor = Cursors.WaitCursor;
			foreach (Interop.ObjectPicker.CADObjectInfo info in objsColl)
			{
				// Remove old, in case of replacing existing item with new properties
				if (ActiveDirectoryItems.ContainsKey(info.ADPath))
				{
					ActiveDirectoryItems.Remove(info.ADPath);
				}

				string displayName = "";
				string name = info.Name;
				displayName = info.ADPath.Replace("WinNT://","");

				// check for member on other domain (not supported by this product)
				int pathMachineDomain = 0;
				string[] objectParts = info.ADPath.ToLower().Split('/');
				if (objectParts.Length >= 4)
				{
					if (!objectParts[3].StartsWith(serverData.serverMachineName.ToLower()) && !objectParts[2].StartsWith(serverData.serverDomainName.ToLower()))
					{
						pathMachineDomain = 1;
					}
					else if (objectParts.Length >= 5)
					{
						if (objectParts[3] == serverData.serverMachineName.ToLower())
						{
							pathMachineDomain = 0;
						}
						else // This is a membership in a domain group (not supported by this product)
						{
							pathMachineDomain = 3;
						}
					}
					else
					{
						pathMachineDomain = 0;
					}
				}
				// A non-zero result only informs the user; the item is still added below.
				if (pathMachineDomain != 0)
				{
					VideoOS.Central.ClientControl.ExceptionDialog.Utils.ShowMessageAsInformation(Resources.Strings.INFORMATION, String.Format(Resources.Strings.OnlyUsersOnDomainCanBeAdded, serverData.serverMachineName, serverData.serverDomainName, info.ADPath), this);
				}

				if (displayName != "")
				{
					name = name + " (" + displayName +")";
				}
				
				string infoClass = info.Class;
				string SID = "";
				try 
				{
					// Any failure while reading or converting objectSID is swallowed, and the item
					// is added without a SID.
					System.DirectoryServices.DirectoryEntry directoryEntry = new System.DirectoryServices.DirectoryEntry(info.ADPath);
					byte[] data = (byte[])directoryEntry.Properties["objectSID"].Value;
					SID = VideoOS.Shared.ActiveDirectory.ActiveDirectory.GetSID(data); 
				} 
				catch (Exception) 
				{
				}

				// Every class other than user, compared case-insensitively, is stored as a group.
				bool isGroup = infoClass.ToLower()=="user"?false:true;
				// Add cannot meet a duplicate key here, because any older entry with this path was
				// removed above.
				ActiveDirectoryItems.Add(info.ADPath, new ActiveDirectoryItem(name, info.ADPath, isGroup, SID));
			}
			RefreshGrid();
			Cursor = Cursors.Default;
		}

		private void RefreshGrid()
		{
			// Every node is rebuilt from the table, and because Hashtable order is not defined,
			// node order can change between refreshes.
			treeView1.Nodes.Clear();
            foreach (ActiveDirectoryItem ai in ActiveDirectoryItems.Values)
            {
                TreeNode node = treeView1.Nodes.Add(ai.DisplayName);
                if (ai.IsGroup)
                {
                    node.ImageIndex = groupIx;
                }
                else
                {
                    node.ImageIndex = userIx;
                }
                node.SelectedImageIndex = node.ImageIndex;
                node.Tag = ai;
            }
            cmdRemove.Enabled = treeView1.SelectedNode != null;
        }

		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				ActiveDirectoryItem adi = (ActiveDirectoryItem)treeView1.SelectedNode.Tag;
				// The entry whose SID equals serverData.SID is refused with a warning and stays in
				// the table.
				if (adi.SID != serverData.SID)
				{
					ActiveDirectoryItems.Remove(adi.ActiveDirectoryPath);
				}
				else
				{
                    ExceptionDialog.Utils.ShowMessageAsWarning(Resources.Strings.INFORMATION, Resources.Strings.DontRemoveYourSelf, this);
				}
			}
			// Runs even with no selection, so pressing Delete with nothing selected only redraws
			// the tree.
			RefreshGrid();
		}
		#endregion

		private void helpClick(object sender, HelpEventArgs hlpevent)
		{
            sharedGUIdata.HelpRequested(this);
			hlpevent.Handled = true;
		}

		private void GridADItems_AfterSelectChange(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			cmdRemove.Enabled = treeView1.SelectedNode != null;
		}

		private void DialogSelectActiveDirectoryItems_Load(object sender, System.EventArgs e)
		{
			RefreshGrid();
		}

		private void GridADItems_KeyUp(object sender, KeyEventArgs e)
		{
			// Both handlers ignore their arguments, so null is passed; Keys.Add is the numeric
			// keypad plus key.
			if( e.KeyCode == Keys.Delete )
				cmdRemove_Click(null, null);
			if( e.KeyCode == Keys.Add )
				cmdAdd_Click(null, null);
		}

		#region ActiveDirectoryItem class
		/// <summary>
		/// Held both in ActiveDirectoryItems and in a tree node's Tag; ActiveDirectoryPath must
		/// match the table key for cmdRemove_Click to remove the entry.
		/// </summary>
		public class ActiveDirectoryItem
		{
			string _DisplayName;
			string _ActiveDirectoryPath;
			bool _isGroup;
			string _SID;

			public ActiveDirectoryItem(string displayName, string activeDirectoryPath, bool isGroup, string SID)
			{
				_DisplayName = displayName;
				_ActiveDirectoryPath = activeDirectoryPath;
				_isGroup = isGroup;
				_SID = SID;
			}

			public string DisplayName
			{
				get { return _DisplayName; }
				set { _DisplayName = value; }
			}
			public string ActiveDirectoryPath
			{
				get { return _ActiveDirectoryPath; }
				set { _ActiveDirectoryPath = value; }
			}
			public bool IsGroup
			{
				get { return _isGroup; }
				set { _isGroup = value; }
			}
			public string SID
			{
				get { return _SID; }
				set { _SID = value; }
			}
		}
		#endregion
	}
}
