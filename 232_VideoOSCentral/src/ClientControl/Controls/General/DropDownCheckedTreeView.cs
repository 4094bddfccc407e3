/*
 * A drop-down picker made of a read-only text box and a toggle button. Clicking either one shows a
 * checked tree just below the control. The tree is added to the parent's or the top-level
 * control's collection so it can overlap neighbouring controls. Checking, selection and tick
 * options are passed on to the tree, and on closing the text box shows a summary of the selection.
 * While the tree is open, mouse moves over the parent let the user drag its bottom-right corner to
 * resize it. Tree check events are raised again to subscribers with this control as sender.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.Central.ClientControl.Controls.General
{
	internal class DropDownCheckedTreeView : UserControl
	{
		protected DropButton btnSelect;
        protected System.Windows.Forms.TextBox txtValue;
		protected CheckedTree treeView;
		protected bool TextValueSet;
		private DropLabel treeLabel;
		private int tvMinWidth;
		/// <summary>
		/// Half-width in pixels of the zone around the tree's bottom-right corner that counts as
		/// the resize handle; set to 50 while the left button is held and 4 otherwise.
		/// </summary>
		private int Margin = 10;
		private int tvMinHeight = 150;
		private int dropDownHeight = 200;
		private bool grandParent;
		private MouseEventArgs parentMouse;
		private ArrayList itemList;
		private System.EventHandler af;

		/// <summary>
		/// When true, the tree is hosted in the top-level control and placed by adding up ancestor
		/// offsets; setting true needs Parent to be non-null and hooks the parent's LocationChanged
		/// so the layout is recomputed when the parent moves.
		/// </summary>
		internal bool GrandParent
		{
			get 
			{ 
				return grandParent;
			} 
			set
			{
				grandParent = value;
				if (grandParent)
                {
					this.Parent.LocationChanged += new System.EventHandler(ControlResize);
				}
			} 
		}

		internal bool AutoDeviceCheck
		{
			get 
			{ 
				return treeView.AutoDeviceCheck;
			} 
			set
			{
				treeView.AutoDeviceCheck = value;
			} 
		}

		internal bool ServerTick
		{
			get 
			{ 
				return treeView.ServerTick;
			} 
			set
			{
				treeView.ServerTick = value;
			} 
		}

		internal bool GroupTick
		{
			get 
			{ 
				return treeView.GroupTick;
			} 
			set
			{
				treeView.GroupTick = value;
			} 
		}
		internal int DropDownHeight { 
			get { return dropDownHeight; } set { dropDownHeight = value; } }


		internal ArrayList getSelectedList()
		{
			return treeView.getSelectedList(); 
		}

		/// <summary>
		/// Builds a table keyed by each selected item's ID with empty-string values; Hashtable.Add
		/// throws if two selected items share an ID.
		/// </summary>
		internal Hashtable getSelectedListHashId()
		{
			ArrayList l = treeView.getSelectedList(); 
			Hashtable selection = new Hashtable();
			foreach (BaseInfoTree bi in l)
			{
				selection.Add(bi.itemID.ID, "");
			}
			return selection;
		}

		internal Hashtable getSelectedHashtable()
		{
			return treeView.getSelectedHashtable();
		}

		/// <summary>
		/// A null list is ignored; otherwise the list is kept so SetValidSelections can rebuild the
		/// tree from it later.
		/// </summary>
		internal void add(ArrayList itemList)
		{
			if (itemList != null)
			{
				treeView.add(itemList);
				fillTxtValue();
				this.itemList = itemList;
			}
		}

		/// <summary>
		/// If anything is selected, items whose type is a key in validTypes get their check mark
		/// from whether their ID is in the current selection; items of other types keep their flag.
		/// The tree is then rebuilt from the list last given to add.
		/// </summary>
		internal void SetValidSelections(Hashtable validTypes)
		{
			Hashtable selectedHT = treeView.getSelectedHashtable();
			if (selectedHT != null && selectedHT.Count > 0)
			{
				foreach (BaseInfoTree bit in itemList)
				{
					if (validTypes[bit.itemID.TypeOfID] != null)
					{
						bit.checkMark = (selectedHT[bit.itemID.ID] != null);
					}
				}
			}
			treeView.ResetTree(itemList, validTypes);
			fillTxtValue();
		}

		internal bool TextReadOnly 
		{
			get{ return txtValue.ReadOnly;}
			set{ txtValue.ReadOnly = value;}
		}

		internal void setIcons(ImageList icons)
		{
			treeView.setIcons(icons);
		}

		/// <summary>
		/// The setter only ever closes: assigning any value, true included, toggles the tree shut
		/// if it is visible and does nothing otherwise.
		/// </summary>
		internal bool DroppedDown 
		{
			get{ return treeView.Visible;}
			set
			{
				if (treeView.Visible)
				{
					ToggleTreeView(null, null);
				}
			}
		}


		internal DropDownCheckedTreeView()
		{
			TextValueSet = false;
            // Children must exist before SetSizeAndLocation lays them out.
            InitControls();
			SetSizeAndLocation();
            Controls.AddRange(new Control[] { btnSelect, txtValue, treeView });
            Resize += new System.EventHandler(ControlResize);
			this.LocationChanged += new System.EventHandler(ControlResize);
		}

		private void ControlResize(object sender, System.EventArgs e)
		{
			SetSizeAndLocation();
		}

		private void InitControls()
		{
			//txtValue			
			txtValue = new System.Windows.Forms.TextBox();
			TextReadOnly = true;
			txtValue.Click += new EventHandler(ToggleTreeView);
			txtValue.BackColor = SystemColors.Window;

			//btnSelect			
			btnSelect = new DropButton();
			btnSelect.Click += new EventHandler(ToggleTreeView);
            btnSelect.TabStop = false;

			//treeView			
			treeView  = new CheckedTree();
			treeView.Visible = false;
			treeView.AutoServerCheck = false;
            treeView.TabStop = false;
 
			treeView.MouseMove += new MouseEventHandler(TreeViewMouseMoveEventHandler); 
			treeView.AfterCheck += new System.EventHandler(afterCheck);
			treeView.Size = new Size(tvMinWidth, tvMinHeight);

			//treeLabel			
			treeLabel = new DropLabel();
			treeLabel.Size = new System.Drawing.Size(16, 16);
			treeLabel.BackColor = Color.Transparent;
			// The small label sits in the tree's bottom-right corner as the visible resize handle.
			treeView.Controls.Add(treeLabel);
			SetHotSpot();

			this.Enter += new System.EventHandler(EnterControl);
			treeView.Leave += new System.EventHandler(LeaveControl);
			this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
		}
		private void EnterControl(object sender, System.EventArgs e)
		{
			txtValue.Focus();
		}
		/// <summary>
		/// Focus moving to the button is exempt because the button's own click toggles the tree;
		/// closing here as well would reopen it.
		/// </summary>
		private void LeaveControl(object sender, System.EventArgs e)
		{
			if (!btnSelect.Focused)
			{
				this.DroppedDown = false;
			}
		}

		private void SetHotSpot()
		{
			treeLabel.Top = treeView.Height - treeLabel.Height;
			treeLabel.Left = treeView.Width - treeLabel.Width;
		}

		/// <summary>
		/// Custom accessors lock on this instance while combining or removing handlers from the
		/// private delegate.
		/// </summary>
		internal event System.EventHandler AfterCheck
		{
			add
			{
				lock (this)
				{
					af += value;
				}
			}
			remove
			{
				lock (this)
				{
					af -= value;
				}
			}
		}

		private void afterCheck(object sender, System.EventArgs e)
		{
			if (af != null)
			{
				af(this, e);
			}
		}

		/// <summary>
		/// Opening positions the tree, adds it to the host's controls, brings it to the front and
		/// hooks mouse moves for resizing. If the tree is narrower or shorter than this control, it
		/// is reset to tvMinWidth by dropDownHeight. Closing hides it, removes it from the
		/// top-level host only in the GrandParent case, unhooks the handlers and refreshes the
		/// summary text.
		/// </summary>
		private void ToggleTreeView(object sender, EventArgs e)
		{
			if (!treeView.Visible)
			{
				SetTreeViewSizeAndLocation();
				try
				{
					btnSelect.Text = "-";
					if (grandParent)
					{
						this.TopLevelControl.Controls.Add(treeView);
					}
					else
					{
						this.Parent.Controls.Add(treeView);
					}
					treeView.BringToFront();
					treeView.Visible = true;
					treeView.Select();
					this.Parent.MouseMove += new MouseEventHandler(ParentMouseMoveHandler);
					this.MouseMove += new MouseEventHandler(ParentMouseMoveHandler);
					if (treeView.Width < this.Width || treeView.Height < this.Height)
					{
						treeView.Width = tvMinWidth;
						treeView.Height = dropDownHeight;
						SetHotSpot();
					}
				}
				catch
				{}
			}
			else
			{
				try
				{
					btnSelect.Text = "+";
					treeView.Visible = false;
					if (grandParent)
					{
						this.TopLevelControl.Controls.Remove(treeView);
					}
					// Removing a new delegate instance works because delegates compare equal by
					// target and method.
					this.Parent.MouseMove -= new MouseEventHandler(ParentMouseMoveHandler);
					this.MouseMove -= new MouseEventHandler(ParentMouseMoveHandler);
					fillTxtValue();
				}
				catch
				{}
			}
		}
		/// <summary>
		/// No selection gives empty text and one item gives its name. For several, the text is the
		/// name of the only item starting with "All", if there is exactly one. Otherwise it is the
		/// count. Example: three selected with one "All..." item shows that name; with two such
		/// items it shows "3 items selected".
		/// </summary>
		private void fillTxtValue()
		{
			ArrayList l = treeView.getSelectedList(); 
			txtValue.Text = "";
			int allCount = 0;
			if (l.Count > 0)
			{
				if (l.Count == 1)
				{
					txtValue.Text = ((BaseInfoTree)l[0]).name;
				}
				else
				{
					foreach (BaseInfoTree bi in l)
					{
						if (bi.name.StartsWith("All"))
						{
							txtValue.Text = bi.name;
							allCount++;
						}
					}
					if (txtValue.Text == "" || allCount > 1)
					{
						txtValue.Text = l.Count + " items selected";
					}
				}
			}
		}


		private void TreeViewMouseMoveEventHandler(object sender, MouseEventArgs e)
		{
			parentMouse = e;
			SetCursor(Cursors.Default);
		}

		private void ParentMouseMoveHandler(object sender, MouseEventArgs e)
		{
			parentMouse = e;
			// Maps the pointer from the sender's coordinates into the tree's parent's coordinates.
			// bottomPosition holds the tree's right edge X and rightPosition its bottom edge Y.
			Point pt = treeView.Parent.PointToClient(((Control)sender).PointToScreen(new Point(e.X, e.Y)));
			int bottomPosition = treeView.Left + treeView.Width;
			int rightPosition = treeView.Top + treeView.Height;
			SetHotSpot();
			if (e.Button == MouseButtons.Left)
			{
				Margin = 50;
				treeLabel.BringToFront();
			}
			else
			{
				Margin = 4;
			}
			// Example: right edge at 300 and Margin 4 accepts X from 296 to 304; with the button
			// held the range widens to 250..350, so a fast drag keeps the corner.
			if (is_in_range(pt.Y, rightPosition - Margin, rightPosition + Margin) && 
				is_in_range(pt.X, bottomPosition - Margin, bottomPosition + Margin))
			{
				SetCursor(Cursors.SizeNWSE);

				if (e.Button == MouseButtons.Left)
				{
					// While dragging, the tree's bottom-right corner follows the pointer.
					treeView.Height = pt.Y - treeView.Top;
					treeView.Width = pt.X - treeView.Left;
				}
			}
			else
			{
				SetCursor(Cursors.Default);
			}
		}

		private void SetCursor(System.Windows.Forms.Cursor crs)
		{
			treeView.Cursor = crs;
			this.Parent.Cursor = crs;
		}

		private bool is_in_range(int rvalue, int start, int end)
		{
			if (rvalue >= start && rvalue <= end)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Example: this control 200 wide, tree 150 by 300 with dropDownHeight 200 becomes 200 by
		/// 200, because either dimension being short resets both.
		/// </summary>
		internal void SetTreeViewMinimumSize()
		{
			if (treeView.Width < this.Width || treeView.Height < dropDownHeight)
			{
				treeView.Width = this.Width;
				treeView.Height = dropDownHeight;
			}

		}

		private void SetTreeViewSizeAndLocation()
		{
			if (treeView != null)
			{
				try
				{
					if (grandParent)
					{
						// Adds the location of each ancestor below the top-level control. Example:
						// this at (10,20) in a panel at (100,50) on a form gives (110,70), and the
						// tree goes at Y 70 + Height + 1.
						Point p1 = this.Location;
						Control c1 = this.Parent;
						while (c1 != null && c1.Parent != null)
						{
							Point p2 = c1.Location;
							p1 = new Point(p2.X + p1.X, c1.Location.Y + p1.Y);
							c1 = c1.Parent;
							// Stops on reaching the top-level control, whose own location is not
							// part of the offset.
							if (c1 == this.TopLevelControl)
							{
								c1 = null;
							}
						}
						Point p = p1;
						treeView.Location = new Point(p.X, p.Y + this.Height + 1);
					}
					else
					{
						treeView.Location = new Point(this.Left, this.Top + this.Height + 1);
					}
				}
				catch(Exception)
				{}
			}
		}

        private void SetSizeAndLocation()
        {
            // The tree's minimum width follows the control's width. The button is a square 3
            // pixels smaller than the text box height, placed at its right end, and the control's
            // height shrinks to the text box height.
            tvMinWidth = Width;
            if (txtValue != null && btnSelect != null)
            {
                btnSelect.Size = new Size((txtValue.Height - 3), (txtValue.Height - 3));
                txtValue.Width = Width;
                txtValue.Location = new Point(0, 0);
                btnSelect.Left = txtValue.Width - txtValue.Height + 1;
                btnSelect.Top = 2;
                SetTreeViewSizeAndLocation();
                Height = txtValue.Height;
            }
        }

	}
}
