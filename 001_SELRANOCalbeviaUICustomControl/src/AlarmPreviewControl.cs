/*
 * Shows alarm previews as a horizontal row of tile panels, each holding an image and Close and
 * Keep open buttons, with the alarm object stored in the tile's Tag. Add, RemoveAlarm, RemoveAt
 * and UpdateAlarm re-issue themselves on the UI thread through Invoke, change panelList and,
 * except RemoveAt, call reorderItems, which rebuilds the child controls from panelList in list
 * order. Clicks and hovers on a tile are raised as events whose sender is the alarm object, not
 * the control. One highlighted tile, tracked in currentlySelectedPanel, is moved by
 * setSelectedAlarm, SelectNextAlarm and SelectPreviousAlarm, and every removal path clears it when
 * its panel goes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    public class AlarmPreviewControl : UserControl
    {
        /// <summary>
        /// Tile size in pixels; the 90 by 120 default keeps the 3:4 height to width ratio that
        /// setPreviewHeight also uses.
        /// </summary>
        private int pictureHeight = 90;
        private int pictureWidth = 120;
        /// <summary>
        /// Horizontal gap between tiles, added to pictureWidth for each step in reorderItems.
        /// </summary>
        private int margin = 5;
        /// <summary>
        /// Tiles in display order, left to right; the control's Controls collection is rebuilt from
        /// this list, so it decides both order and count.
        /// </summary>
        private List<Panel> panelList = new List<Panel>();
        /// <summary>
        /// Upper bound on tiles, checked in Add; only one tile is dropped per Add, so lowering it
        /// below the current count shrinks the row one Add at a time.
        /// </summary>
        private int maxItems = 50;  // default
        /// <summary>
        /// Alarm objects picked by left clicks, filled by previewImage_MouseClick.
        /// </summary>
        private List<object> selectedAlarmLines = new List<object>();


        public int MaxItems
        {
            get
            {
                return maxItems;
            }
            set
            {
                maxItems = value;
            }
        }

        public AlarmPreviewControl()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Derives the width from the height at a 3:4 ratio, e.g. 90 gives 120 and 100 gives
        /// 133.33, truncated to 133, then resizes all tiles through PictureSize.
        /// </summary>
        public void setPreviewHeight(int value)
        {
            pictureHeight = value;
            float width = ((float)pictureHeight / 3) * 4;
            PictureSize = new Size((int) width, pictureHeight);

        }

        public Size PictureSize
        {
        
            get { return new Size(pictureWidth, pictureHeight);  }
            set 
            {
                // Tile i moves right by i times the width change so the slots keep their spacing;
                // width 120 to 160 gives widthDiff 40, so the tile at index 2 moves 80 pixels. The
                // y position is left as it is.
                int widthDiff = value.Width - pictureWidth;

                pictureWidth = value.Width;
                pictureHeight = value.Height;

                for (int i = 0; i < panelList.Count; i++)
                {
                    Panel p = panelList[i];
                    p.Size = new Size(pictureWidth, pictureHeight);
                    p.Location = new Point(p.Location.X+i*widthDiff , p.Location.Y);

                    // The bottom 20 pixels of each tile hold the buttons, the rest is the image.
                    Size calculatedSize = new Size(p.Width, p.Height - 20);

                    // Children are told apart by the string Tags set in Add, so those tags and the
                    // ones checked here must stay the same.
                    foreach (Control c in p.Controls)
                    {
                        if (c.Tag.Equals("PREVPICT"))
                        {
                            c.Size = new Size(p.Width, p.Height - 20);
                        }
                        else if (c.Tag.Equals("BTNCLOSE"))
                        {
                            c.Location = new Point(0, p.Size.Height - 20);
                            // Each button gets just under half the width: for width 120 Close
                            // covers x 0 to 58 and Keep open starts at x 61, both 59 wide.
                            c.Size = new Size(calculatedSize.Width / 2 - 1, 21);
                        }
                        else if (c.Tag.Equals("BTNOPEN"))
                        {
                            c.Location = new Point(calculatedSize.Width / 2 - 1 + 2, p.Size.Height - 20);
                            c.Size = new Size(calculatedSize.Width / 2 - 1, 21);
                        }

                    }

                }
            }
        }
        public void Add(Image img, string text, object alarm, bool newestOnTop)
        {
            // Called from another thread, the call is re-issued on the UI thread through Invoke,
            // which waits until it has run.
            if (this.InvokeRequired)
            {
                addDelegate2 dd = new addDelegate2(this.Add);
                this.Invoke(dd, new object[] { img, text, alarm, newestOnTop });
            }
            else
            {

                Panel panel = new Panel();
                // The alarm stored on the tile lets the event handlers, RemoveAlarm and
                // UpdateAlarm map a tile back to its alarm through Parent.Tag.
                panel.Tag = alarm;
                panel.Size = new Size(pictureWidth, pictureHeight);
                panel.BorderStyle = BorderStyle.None;

                

                Panel previewImage = new Panel();                
                previewImage.Size = new Size(panel.Width, panel.Height - 20);
                previewImage.Location = new Point(0, 0);
                // These Tag strings are what the PictureSize setter looks for when it resizes the
                // children.
                previewImage.Tag = "PREVPICT";
                previewImage.BackgroundImageLayout = ImageLayout.Zoom;
                previewImage.BackgroundImage = img; 
                previewImage.BorderStyle = BorderStyle.FixedSingle;
                previewImage.MouseClick += new MouseEventHandler(previewImage_MouseClick);
 
                // Hover and click handlers are wired to the image only, so the button strip does
                // not raise them.
                previewImage.MouseEnter += new EventHandler(panel_MouseEnter);
                previewImage.MouseLeave += new EventHandler(previewImage_MouseLeave);


                Button btnClose = new Button();
                btnClose.Location = new Point(0, panel.Size.Height - 20);
                btnClose.Size = new Size(previewImage.Width / 2 - 1, 21);
                btnClose.Text = "Close";
                btnClose.Tag = "BTNCLOSE";
                btnClose.BackColor = System.Drawing.Color.Transparent;

                Button btnOpen = new Button();
                btnOpen.Location = new Point(previewImage.Width / 2 - 1 + 2, panel.Size.Height - 20);
                btnOpen.Size = new Size(previewImage.Width / 2 - 1, 21);
                btnOpen.Text = "Keep open";
                btnOpen.Tag = "BTNOPEN";
                btnOpen.BackColor = System.Drawing.Color.Transparent;
                
                
                panel.Controls.Add(previewImage);
                panel.Controls.Add(btnClose);
                panel.Controls.Add(btnOpen);

                // Puts the buttons above the image in z-order so they stay visible and clickable.
                btnClose.BringToFront();
                btnOpen.BringToFront();

                btnClose.Click += new EventHandler(BtnClose_Click);
                btnOpen.Click += new EventHandler(BtnKeepOpen_Click);

                if (newestOnTop) // insert new image at first position in list
                {
                    panelList.Insert(0, panel);
                }
                else
                {
                    panelList.Add(panel);
                }

                // Removes the oldest panel: the last one in list order with newestOnTop, the first
                // one when appending.
                if (panelList.Count > maxItems)
                {
                    int removeIndex = newestOnTop ? panelList.Count - 1 : 0;
                    // A dropped tile that was highlighted clears the selection, so SelectNextAlarm
                    // and SelectPreviousAlarm do not search for a disposed panel.
                    if (panelList[removeIndex] == currentlySelectedPanel) currentlySelectedPanel = null;
                    panelList[removeIndex].Dispose();
                    panelList.RemoveAt(removeIndex);                    
                }

                // Lays out every tile again, since inserting at the front shifts every index.
                reorderItems();
            }
        }

         /// <summary>
         /// Raised when the pointer leaves a tile image, with the tile's alarm as sender.
         /// </summary>
         public event EventHandler onMouseLeavePreviewPanel;
        private void previewImage_MouseLeave(object sender, EventArgs e)
        {
            
            if (onMouseLeavePreviewPanel != null)
            {
                 onMouseLeavePreviewPanel((sender as Control).Parent.Tag, new EventArgs());
            }

        }

        public event EventHandler onMouseEnterPreviewPanel;
        private void panel_MouseEnter(object sender, EventArgs e)
        {
            if (onMouseEnterPreviewPanel != null)
            {                
                // The sender here is an array of the hosting form and the alarm, unlike the other
                // events, which pass the alarm alone.
                onMouseEnterPreviewPanel(new object[]{ParentForm, (sender as Control).Parent.Tag}, new EventArgs());
            }


        }

        /// <summary>
        /// BtnClose_Click only raises this event with the alarm as sender and removes nothing;
        /// taking the tile away is left to the subscriber, e.g. through RemoveAlarm.
        /// </summary>
        public event EventHandler onCloseAlarmItemClicked;
        private void BtnClose_Click(object sender, EventArgs e)
        {
            if (onCloseAlarmItemClicked != null)
            {
                onCloseAlarmItemClicked((sender as Control).Parent.Tag, new EventArgs());
            }


        }

        /// <summary>
        /// Raised by Keep open with the alarm as sender; like Close, it changes no state in this
        /// control.
        /// </summary>
        public event EventHandler onKeepAlarmOpenItemClicked;
        private void BtnKeepOpen_Click(object sender, EventArgs e)
        {
            if (onKeepAlarmOpenItemClicked != null)
            {
                onKeepAlarmOpenItemClicked((sender as Control).Parent.Tag, new EventArgs());
            }
        }


        public event EventHandler onItemClicked;
        public event EventHandler onRightClicked;
        
         private void previewImage_MouseClick(object sender, MouseEventArgs e)
        {               
           
            if (e.Button == MouseButtons.Left)
            {
               
                // Shift state comes from the KeyDown and KeyUp handlers, so it is only known while
                // this control receives key events; Shift-click extends the selection, a plain
                // click replaces it with this one alarm.
                if (isShiftKeyPressed)
                {
                    
                    selectedAlarmLines.Add((sender as Control).Parent.Tag);
                }
                else
                {
                 
                    selectedAlarmLines.Clear();
                    selectedAlarmLines.Add((sender as Control).Parent.Tag);
                }
                
                if (onItemClicked != null)
                {
                    onItemClicked((sender as Control).Parent.Tag, new EventArgs());
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
               
                if (onRightClicked != null)
                {
                    
                    // The first array element is always false here; subscribers find the alarm as
                    // the second element.
                    onRightClicked(new object[] { false, (sender as Control).Parent.Tag }, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Removes by list position, so an index outside panelList throws; the remaining tiles keep
        /// their current bounds until reorderItems runs again.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (this.InvokeRequired)
            {
                removeAtDelegate dd = new removeAtDelegate(this.RemoveAt);
                this.Invoke(dd, new object[] { index });
            }
            else
            {
                Panel p = panelList[index];
                if (p == currentlySelectedPanel) currentlySelectedPanel = null;
                this.Controls.Remove(p);
                panelList.Remove(p);
                p.Dispose();                
            }

        }

        /// <summary>
        /// Matches by reference with object ==, so only the same alarm instance passed to Add is
        /// found; only the first matching tile is removed, and nothing happens when none matches.
        /// </summary>
        public void RemoveAlarm(object alarm)
        {
            if (this.InvokeRequired)
            {
                RemoveAlarmDelegate dd = new RemoveAlarmDelegate(this.RemoveAlarm);
                this.Invoke(dd, new object[] { alarm });
            }
            else
            {
                Panel toBeRemoved = null;
                foreach (Panel p in panelList)
                {
                    if (p.Tag == alarm)
                    {
                        toBeRemoved = p;
                        break;
                    }
                }

                if (toBeRemoved != null)
                {
                    this.Controls.Remove(toBeRemoved);
                    panelList.Remove(toBeRemoved);
                    if (toBeRemoved == currentlySelectedPanel) currentlySelectedPanel = null;
                    toBeRemoved.Dispose();
                    reorderItems();
                }
            }
        }

        public List<Panel> PanelList
        {
            get
            {
                return panelList;
            }
        }

        /// <summary>
        /// For the first tile whose Tag is this same alarm instance, replaces the image on children
        /// whose exact type is Panel and the text on children whose exact type is Label; Button
        /// children are left alone and an unknown alarm is ignored.
        /// </summary>
        public void UpdateAlarm(Image img, string text, object alarm)
        {
            if (this.InvokeRequired)
            {
                UpdateAlarmDelegate dd = new UpdateAlarmDelegate(this.UpdateAlarm);
                this.Invoke(dd, new object[] { img, text, alarm });
            }
            else
            {
                Panel found = null;
                foreach (Panel p in panelList)
                {
                    if (p.Tag == alarm)
                    {
                        found = p;
                        break;
                    }
                }

                if (found != null)
                {
                    foreach (Control c in found.Controls)
                    {
                        if (c.GetType() == typeof(Panel))
                        {
                            c.BackgroundImage = img;
                        }
                        else if (c.GetType() == typeof(Label))
                        {
                            c.Text = text;
                        }
                    }

                    reorderItems();
                }
            }
            
        }

        /// <summary>
        /// Highlighted tile, or null; cleared by each removal path and by Clear.
        /// </summary>
        Panel currentlySelectedPanel;
        /// <summary>
        /// Highlights each tile whose Tag is this alarm instance and clears all others; it does not
        /// go through Invoke, so callers must already be on the UI thread. If nothing matches, all
        /// highlights go but currentlySelectedPanel keeps its old value.
        /// </summary>
        public void setSelectedAlarm(object alarm)
        {
            foreach (Panel p in panelList)
            {
                if (p.Tag == alarm)
                {
                    currentlySelectedPanel = p;
                    p.BackColor = Color.LightSalmon;
                }
                else
                {
                    p.BackColor = Color.Transparent;
                }
            }
        }

        /// <summary>
        /// Moves the highlight one tile right after clearing all highlights: with tiles A, B, C and
        /// B selected, C is highlighted and its alarm returned. At C there is no next tile, so
        /// nothing stays highlighted, null is returned and currentlySelectedPanel still points at
        /// C. With no selection the first tile is chosen; an empty list returns null.
        /// </summary>
        public object SelectNextAlarm()
        {
            object ret = null;
            if (panelList.Count > 0)
            {
                Panel nextSelected = null;
                if (currentlySelectedPanel != null)
                {

                    for (int i = 0; i < panelList.Count; i++)
                    {
                        if (panelList[i] == currentlySelectedPanel)
                        {
                            if (i < panelList.Count - 1)
                                nextSelected = panelList[i + 1];
                        }

                        panelList[i].BackColor = Color.Transparent;

                    }

                    if (nextSelected != null)
                    {
                        nextSelected.BackColor = Color.LightSalmon;
                        currentlySelectedPanel = nextSelected;
                        ret = nextSelected.Tag;
                    }
                }
                else
                {
                    currentlySelectedPanel = panelList[0];
                    currentlySelectedPanel.BackColor = Color.LightSalmon;
                    ret = currentlySelectedPanel.Tag;
                }
            }
            return ret;

        }

        /// <summary>
        /// Same steps as SelectNextAlarm moving left: at the first tile it returns null with all
        /// highlights cleared, and with no selection it also starts at the first tile.
        /// </summary>
        public object SelectPreviousAlarm()
        {
            object ret = null;
            if (panelList.Count > 0)
            {
                Panel previous = null;
                if (currentlySelectedPanel != null)
                {

                    for (int i = 0; i < panelList.Count; i++)
                    {
                        if (panelList[i] == currentlySelectedPanel)
                        {
                            if (i > 0)
                                previous = panelList[i - 1];
                        }

                        panelList[i].BackColor = Color.Transparent;

                    }

                    if (previous != null)
                    {
                        previous.BackColor = Color.LightSalmon;
                        currentlySelectedPanel = previous;
                        ret = previous.Tag;
                    }
                }
                else
                {
                    currentlySelectedPanel = panelList[0];
                    currentlySelectedPanel.BackColor = Color.LightSalmon;
                    ret = currentlySelectedPanel.Tag;
                }
            }
            return ret;
        }

        /// <summary>
        /// Disposes every tile and empties the list; unlike Add and the removal methods it does not
        /// go through Invoke.
        /// </summary>
        public void Clear()
        {
            foreach (Panel p in panelList)
            {
                this.Controls.Remove(p);
                p.Dispose();
            }
            panelList.Clear();
            currentlySelectedPanel = null;

        }

        /// <summary>
        /// Counts child controls rather than panelList entries; the two agree after reorderItems,
        /// which adds exactly the listed tiles.
        /// </summary>
        public int Count()
        {
            return this.Controls.Count;
        }

        delegate void ReorderItemsDelegate();
        /// <summary>
        /// Removes all children and re-adds each tile at x = i * (pictureWidth + margin), so with
        /// 120 and 5 the tiles sit at 0, 125 and 250. SuspendLayout and ResumeLayout batch the
        /// changes into one layout pass.
        /// </summary>
        public void reorderItems()
        {
            if (InvokeRequired)
            {
                ReorderItemsDelegate dd = new ReorderItemsDelegate(this.reorderItems);
                this.Invoke(dd, new object[] { });
            
            }
            else
            {
                this.SuspendLayout();
                this.Controls.Clear();

                for (int i = 0; i < panelList.Count; i++)
                {
                    Panel p = panelList[i];

                    int x = i * (pictureWidth + margin);


                    p.SetBounds(x, topMargin, pictureWidth, pictureHeight);

                    this.Controls.Add(p);
                }
                this.ResumeLayout();
            }
        }


        /// <summary>
        /// Vertical offset for tiles; no assignment appears in this class, so it stays 0.
        /// </summary>
        private int topMargin;


        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AlarmPreviewControl
            // 
            this.AutoScroll = true;
            this.DoubleBuffered = true;
            this.Name = "AlarmPreviewControl";
            this.Size = new System.Drawing.Size(337, 136);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AlarmPreviewControl_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AlarmPreviewControl_KeyUp);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Set by KeyDown while Shift is held and reset by KeyUp once a key is released with Shift
        /// no longer down.
        /// </summary>
        bool isShiftKeyPressed = false;
        private void AlarmPreviewControl_KeyDown(object sender, KeyEventArgs e)
        {
           
            if (e.Shift)
            {
                isShiftKeyPressed = true;
            }            
        }

        private void AlarmPreviewControl_KeyUp(object sender, KeyEventArgs e)
        {
            
            if (!e.Shift)
            {
                isShiftKeyPressed = false;
            }
        }

        private delegate void addDelegate2(Image img, string text, object alarm, bool newestOnTop);

        private delegate void removeAtDelegate(int index);
        private delegate void RemoveAlarmDelegate(object alarm);
        private delegate void UpdateAlarmDelegate(Image img, string text, object alarm);
    }


}
