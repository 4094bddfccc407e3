/*
 * Combines a read-only text box, a small drop button and a CheckedListBox into a drop-down whose
 * list is not a child of this control while it is open. Clicking the text or the button moves the
 * list into the parent (or, with GrandParent set, into the top-level control), places it below the
 * text box and shows it, so it can reach past this control's own small bounds. While the list is
 * open, mouse moves over that host drive a resize grip at the list's lower right corner. Resize
 * and LocationChanged re-run the layout, and the list's SelectedValueChanged is passed on through
 * SelectedValueChangedEvent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
 



namespace VideoOS.Central.ClientControl.Controls.General
{
    internal class DropDownCheckedListBox : UserControl
    {
        protected DropButton btnSelect;
        protected TextBox txtValue;
        protected CheckedListBox listBox;

        protected bool TextValueSet;

        /// <summary>
        /// Small grip inside the list box; SetHotSpot keeps it in the list's lower right corner.
        /// </summary>
        DropLabel	label;
        /// <summary>
        /// Pixels around the list's lower right corner that count as the resize grip;
        /// ParentMouseMoveHandler sets it to 50 while the left button is held and to 4 otherwise.
        /// </summary>
        int Margin = 10;
        int tvMinHeight = 150;
        /// <summary>
        /// Width the list is reset to when it opens smaller than the control; SetSizeAndLocation
        /// copies the control's width into it. It is still 0 when InitControls runs, so the list
        /// starts 0 by 150 and is resized on its first opening.
        /// </summary>
        int tvMinWidth;

        private bool grandParent;

        private System.ComponentModel.Container components;

        /// <summary>
        /// When this class is used with more than one parent container then one level, set this property to true.
        /// The control will filter chages according to this property.
        /// </summary>
        public bool GrandParent
        {
            get { return grandParent; }
            set 
            { 
                grandParent = value;
                // Parent must be non-null when this is set to true, and each true assignment adds
                // another LocationChanged subscription on the current parent.
                if (grandParent)
                {
                    this.Parent.LocationChanged += new System.EventHandler(ControlResize);
                }
            }
        }

        

        MouseEventArgs parentMouse;

        /// <summary>
        /// Control Constructor
        /// </summary>
        public DropDownCheckedListBox()
        {
            TextValueSet = false;
            // InitControls must run first, because SetSizeAndLocation lays out nothing until the
            // text box and button exist.
            InitControls();
            SetSizeAndLocation();

            // The list is added here hidden; ToggleTreeView moves it into the parent or top-level
            // control while it is open.
            this.Controls.AddRange(new Control[]{btnSelect,txtValue,listBox});

           
            Resize += new EventHandler(ControlResize);
            this.LocationChanged += new EventHandler(ControlResize);
            listBox.SelectedValueChanged += new EventHandler(SelectedValueChangedHandler);
        }

        /// <summary>
        /// Clean Up any resources being used.
        /// </summary> 
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Add item to CheckedListbox in DropDownCheckedListBox control
        /// </summary>
        /// <param name="name">Name of item to add</param>
        /// <returns>Index of added item</returns>
        public int Add(string name)
        {
            return listBox.Items.Add(name);
        }
        /// <summary>
        /// Gets a list containing selected items
        /// </summary>
        /// <returns></returns>
        public ArrayList getSelectedList()
        {
            // Copies the checked items into a new ArrayList, so callers can change the result
            // without touching the list box.
            return new ArrayList(listBox.CheckedItems);
        }

        /// <summary>
        /// Sets checkvalues of items in list box.
        /// </summary>
        /// <param name="items">arraylist containg list item names</param>
        public void  SetChecked(ArrayList items)
        {
            for (int i = 0; i < listBox.Items.Count; ++i)
            {
                // Contains compares with Equals, so strings match by value; every item not in
                // items is unchecked, and an empty list unchecks all.
                if( items.Contains(this.listBox.Items[i]))
                    listBox.SetItemChecked(i, true);           
                else
                    listBox.SetItemChecked(i, false);           
            }
        }


        public void      SetItemChecked(int ix, bool isTicked)
        {
            listBox.SetItemChecked(ix, isTicked);
        }

        public ICollection CheckedIndices()
        {
            // Returns the list box's own collection, not a copy.
            return this.listBox.CheckedIndices;
        }
       

        public ArrayList getCheckedItems()
        {
            return new ArrayList(listBox.CheckedItems);
        }

        internal bool DroppedDown
        {
            get { return listBox.Visible; }
            set
            {
                // Any assigned value, true or false, only closes an open list; it never opens it.
                if( listBox.Visible )
                    this.ToggleTreeView(null,null);
            }

        }

        /// <summary>
        /// Gets or sets a value indicating whether the dropdown list can be editable in the text area.
        /// Read and Unread the text in the text area.
        /// </summary>
        public  bool TextReadOnly 
        {
            get{return txtValue.ReadOnly;}
            set{txtValue.ReadOnly=value;}
        }

		/// <summary>
		/// Hides the inherited Text and only writes to the text box.
		/// </summary>
		internal string Text 
        {
            set{txtValue.Text = value;} 
        }
		
		internal bool Sorted 
        {
            get{return listBox.Sorted;}
            set{listBox.Sorted = value;}
        }
		
		private void ControlResize(object sender, System.EventArgs e)
		{
			SetSizeAndLocation();
		}
		
		private void InitControls()
		{
			txtValue			= new TextBox();
			// Goes through TextReadOnly, so txtValue has to exist before this line.
			TextReadOnly		= true;
			this.BackColor		= Color.Snow;
			txtValue.Click		+= new System.EventHandler(ToggleTreeView);
			
			btnSelect			= new DropButton();
			btnSelect.Click		+= new System.EventHandler(ToggleTreeView);
			btnSelect.TabStop	= false;
			
			listBox				= new CheckedListBox();
			listBox.Visible		= false;
			listBox.TabStop		= false;
			listBox.MouseMove	+= new System.Windows.Forms.MouseEventHandler(TreeViewMouseMoveEventHandler);
			listBox.Size		= new Size(tvMinWidth,tvMinHeight);

            listBox.CheckOnClick = true;

			label				= new DropLabel();
			label.Size			= new Size(16,16);
			label.BackColor		= Color.Transparent;
			// As a child of the list box, the grip moves and hides with it.
			listBox.Controls.Add(label);

			SetHotSpot();
            
			this.Enter			+= new System.EventHandler(EnterControl);
            // Leaving the list closes it unless focus went to the drop button, whose own click
            // then toggles it closed instead of closing and reopening it.
            listBox.Leave			+= new System.EventHandler(LeaveControl);

			this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw,true);
		}
		
		private void EnterControl(object sender, System.EventArgs e)
		{
			txtValue.Focus();
		}
		
		private void LeaveControl(object sender, System.EventArgs e)
		{
			if( !btnSelect.Focused )
				DroppedDown		= false;
		}
		private void SetHotSpot()
		{
			// Example: a 200 by 150 list and the 16 by 16 label give left 184, top 134.
			label.Top			= listBox.Height - label.Height;
			label.Left			= listBox.Width  - label.Width;
			
		}
		
		private void ToggleTreeView(object sender, System.EventArgs e)
		{
			if (!listBox.Visible) 
			{
				SetTreeViewSizeAndLocation();
				try 
				{
					btnSelect.Text			= "-";
                    // GrandParent picks the host here, and the same choice decides where the mouse
                    // handler is attached, where SetCursor works and where the closing branch
                    // removes the list.
                    if( !grandParent )
                        this.Parent.Controls.Add(listBox);
                    else
                        this.TopLevelControl.Controls.Add(listBox);
                    listBox.BringToFront();
				    listBox.Visible			= true;
					// Giving the list focus is what later lets its Leave event close it.
					listBox.Select();

                    if (!grandParent)
                        this.Parent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ParentMouseMoveHandler);
                    else
                        this.TopLevelControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ParentMouseMoveHandler);
					
					// A list still at its initial width of 0, or shrunk below the control, is
					// reset to tvMinWidth by 150 on opening.
					if( listBox.Width < Width || listBox.Height <  Height)
					{
						listBox.Width  = tvMinWidth;
						listBox.Height = 150;
						SetHotSpot();
					}
				}
				catch{}
			}
			else
			{
				try
				{
					btnSelect.Text			= "+";
					listBox.Visible			= false;
					if (!grandParent)
					{
						this.Parent.Controls.Remove(listBox);
                        // Removing a new delegate works because delegates compare equal by target
                        // and method, so this detaches the handler added on opening.
                        this.Parent.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.ParentMouseMoveHandler);
					}
					else
					{
						this.TopLevelControl.Controls.Remove(listBox);
						this.TopLevelControl.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.ParentMouseMoveHandler);
					}
				}
				catch{}
			}
		}

        private void TreeViewMouseMoveEventHandler(object sender, MouseEventArgs e)
        {
            this.parentMouse = e;
            SetCursor(Cursors.Default);
        }

        private void ParentMouseMoveHandler(object sender, MouseEventArgs e)
        {
			parentMouse 		= e;
			// Lower right corner of the list in the host's coordinates. Example: a list at (10,
			// 30), 200 by 150, gives (210, 180); with Margin 4 the grip covers x 206 to 214 and y
			// 176 to 184.
			int lbLeft			= listBox.Left + listBox.Width;
			int lbTop			= listBox.Top + listBox.Height;

			SetHotSpot();
			if (e.Button == MouseButtons.Left)
			{
				Margin 			= 50;
				label.BringToFront();
			}
			else
				Margin 			= 4;
 
			if (	is_in_range(e.Y, lbTop - Margin, lbTop + Margin) && 
					is_in_range(e.X, lbLeft - Margin, lbLeft + Margin)
				)
			{
				SetCursor(Cursors.SizeNWSE);
				if (e.Button == MouseButtons.Left)
				{
					// Dragging makes the corner follow the mouse: with the list at (10, 30) and
					// the mouse at (250, 200), the list becomes 240 wide and 170 high. The 50
					// pixel Margin while the button is down lets a drag that gets more than 4
					// pixels ahead of the corner keep resizing.
					listBox.Height	= e.Y - listBox.Top;
					listBox.Width	= e.X - listBox.Left;
				}
			}
			else
				SetCursor(Cursors.Default);
		}

		private void SetCursor(Cursor crs)
		{
			listBox.Cursor = crs;
			if (!grandParent)
				this.Parent.Cursor = crs;
			else
				this.TopLevelControl.Cursor = crs;
		}
		
		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		private bool is_in_range(int rvalue, int start, int end)
		{
			if ( rvalue >= start && rvalue <= end)
				return true;
			return false;
		}

        /// <summary>
        /// Resize treeView to at least minimum size.
        /// </summary>
        public void SetTreeViewMinimumSize()
        {
            // Unlike opening, this uses the control's current width and sets both sizes whenever
            // either is too small.
            if (listBox.Width < Width || listBox.Height < 150)
            {
                listBox.Width = Width;
                listBox.Height = 150;
            }
        }


        private void SetTreeViewSizeAndLocation()
		{
			if (listBox != null)
			{
				try
				{
					if (grandParent)
					{
						Point location = this.Location;
						Control parent = this.Parent;
						// Adds up the locations of each ancestor below the top-level control,
						// turning this control's position into one relative to the top-level
						// control that hosts the list.
						while (parent != null && parent.Parent != null)
						{
							Point parentloc = parent.Location;
							location = new Point(parentloc.X + location.X,parent.Location.Y + location.Y);
							parent = parent.Parent;
							if (parent == this.TopLevelControl)
								parent = null;
						}
						Point newlocation = location;
						listBox.Location		= new Point(
							newlocation.X,
							newlocation.Y + this.Height);
					}
					else
					{
					// Without GrandParent the list shares this control's parent, so it sits one
					// pixel below the control.
					listBox.Location		= new Point(Left, Top + Height + 1);
					}

				}
				catch (Exception e )
				{
				}
			}
		}
		// the heigth of the control only depends upon the font, not on the setting of ItemHeight!!
		private void SetSizeAndLocation()
		{
			tvMinWidth = Width;
			if (txtValue != null && btnSelect != null)
			{
				// The button is a square 3 pixels smaller than the text box height, placed at the
				// right end over the text box.
				btnSelect.Size		= new Size(txtValue.Height - 3, txtValue.Height - 3);
				txtValue.Width		= Width;
				txtValue.Location	= new Point(0,0);
				btnSelect.Left		= txtValue.Width - txtValue.Height + 1;
				btnSelect.Top		= 2;
				SetTreeViewSizeAndLocation();
				// Setting Height raises Resize, which calls this method again; the second pass
				// computes the same values.
				this.Height			= txtValue.Height + 1;
			}
		}

        /// <summary>
        /// Backing delegate for SelectedValueChangedEvent; the handler below forwards the list box
        /// as sender.
        /// </summary>
        event EventHandler bc;

        public event EventHandler SelectedValueChangedEvent
        {
            add
            {
                bc += value;
            }
            remove
            {
                bc -= value;
            }
        }

        private void SelectedValueChangedHandler(object sender, EventArgs e)
        {
            if (bc != null)
                bc(sender, e);
        }
    }
}
