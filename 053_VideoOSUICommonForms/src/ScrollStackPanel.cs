/*
 * Shows child controls stacked top to bottom and scrolls them by sliding an inner auto-sizing flow
 * panel up inside this fixed-size panel; it has no scroll bars of its own. Callers add children
 * through AddChild and scroll by setting VerticalOffset or calling BringIntoView. The flow panel's
 * height is the extent, and ExtentHeightChanged is raised when it changes. A zero-height pivot
 * panel is kept first in the flow and sized to this panel's width. In a top-down flow, Fill-docked
 * children stretch to the widest control, so the pivot sets their width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    public class ScrollStackPanel : Panel
    {
        private FlowLayoutPanel _flowLayoutPanel;
        private Panel _pivotPanel;
        /// <summary>
        /// Extent last announced; because it starts at zero, the first nonzero extent is reported.
        /// </summary>
        private int _lastReportedViewportHeight;

        public event EventHandler ExtentHeightChanged;

        public ScrollStackPanel()
        {
            InitializeComponent();
        }

        public int ExtentHeight { get { return _flowLayoutPanel.Height; } }

        public int ViewportHeight { get { return Height; } set { Height = value; } }

        protected virtual void OnExtentHeightChanged()
        {
            var eh = ExtentHeightChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        public int VerticalOffset
        {
            get
            {
                // Scrolling moves the flow up, so a Top of -150 reads as an offset of 150; the
                // setter does not clamp.
                return -_flowLayoutPanel.Top;
            }
            set
            {
                _flowLayoutPanel.Top = -value;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._pivotPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();

            // 
            // _pivotPanel
            // 
            this._pivotPanel.Location = new System.Drawing.Point(0, 0);
            this._pivotPanel.Name = "_pivotPanel";
            this._pivotPanel.Margin = new System.Windows.Forms.Padding(0);
            this._pivotPanel.Size = new System.Drawing.Size(400, 0);
            this._pivotPanel.BackColor = SystemColors.ControlDarkDark;

            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.AutoSize = true;
            this._flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(400, 400);
            this._flowLayoutPanel.TabIndex = 0;
            this._flowLayoutPanel.WrapContents = false;
            this._flowLayoutPanel.Controls.Add(this._pivotPanel);
            this._flowLayoutPanel.SizeChanged += new EventHandler(_flowLayoutPanel_SizeChanged);
            // 
            // ScrollStackPanel
            // 
            this.Controls.Add(this._flowLayoutPanel);
            this.Name = "ScrollStackPanel";
            this.Size = new System.Drawing.Size(400, 400);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            _flowLayoutPanel.Width = Width;
        }

        public Control GetChildAtScreenPoint(Point screenPoint)
        {
            // The flow's client space moves with scrolling, so hit tests match where children are
            // drawn; null means no visible child is there.
            Point clientPoint = _flowLayoutPanel.PointToClient(screenPoint);
            return _flowLayoutPanel.GetChildAtPoint(clientPoint, GetChildAtPointSkip.Invisible);
        }

        public void SetChildIndex(Control child, int newIndex)
        {
            // Indexes include the pivot panel, which ClearChildren puts at index 0.
            _flowLayoutPanel.Controls.SetChildIndex(child, newIndex);
        }

        public void BringIntoView(Control child)
        {
            // Example: viewport 200, offset 100, child Top 350, Height 80. The child is neither
            // above the viewport nor too tall, but its Bottom of 430 is past 300, so the offset
            // becomes 230.
            if (child.Top < VerticalOffset || child.Height >= ViewportHeight)
            { // top of child is above viewport, or child is bigger than the viewport
                VerticalOffset = child.Top;
                return;
            }

            if (child.Bottom > VerticalOffset + ViewportHeight)
            { // bottom of child is below viewport
                VerticalOffset = child.Bottom - ViewportHeight;
                return;
            }
        }

        public void AddChild(Control child)
        {
            child.Dock = DockStyle.Fill;
            _flowLayoutPanel.Controls.Add(child);
        }

        public void RemoveChild(Control child)
        {
            _flowLayoutPanel.Controls.Remove(child);
        }

        public void ClearChildren()
        {
            _flowLayoutPanel.Controls.Clear();
            // The pivot goes back first so that later children still take its width.
            _flowLayoutPanel.Controls.Add(_pivotPanel);
        }

        /// <summary>
        /// These hide the base methods so both panels suspend and resume together, with the inner
        /// panel resumed first; calls through a Control reference reach only the base methods.
        /// </summary>
        public new void SuspendLayout()
        {
            base.SuspendLayout();
            _flowLayoutPanel.SuspendLayout();
        }

        public new void ResumeLayout()
        {
            _flowLayoutPanel.ResumeLayout();
            base.ResumeLayout();
        }

        public new void ResumeLayout(bool performLayout)
        {
            _flowLayoutPanel.ResumeLayout(performLayout);
            base.ResumeLayout(performLayout);
        }

        void _flowLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            // SizeChanged also fires for width changes, so only a new height raises the event.
            if (ExtentHeight != _lastReportedViewportHeight)
            {
                _lastReportedViewportHeight = ExtentHeight;
                OnExtentHeightChanged();
            }
            _pivotPanel.Width = Width - Padding.Left - Padding.Right;
        }
    }
}
