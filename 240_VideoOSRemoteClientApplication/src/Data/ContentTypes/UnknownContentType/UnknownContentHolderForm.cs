/*
 * Shows a logo picture with a text label beneath it, centered in a panel, and relays clicks and
 * double-clicks on the form or logo through ClickEvent and DoubleClickEvent. The constructor lays
 * out once and registers the form with the theme controller. Each resize reruns the layout: first
 * the logo is sized to at most 150 pixels and centered, then the label is placed and measured.
 * WatermarkImage can only be set, and it replaces the logo picture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.OnScreenDisplay;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.UnknownContentType
{
	internal class UnknownContentHolderForm : ContentHolderFormBase
	{
		private System.Windows.Forms.PictureBox _logoPictureBox;
		private System.ComponentModel.IContainer components;
		private Panel _layoutPanel;
		private ToolTip toolTip1;
		private Label label1;

        public UnknownContentHolderForm() : base(null)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            UpdateLayout();

            Application.ControllerManager.ThemeController.AddWinFormControl(this);
        }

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnknownContentHolderForm));
            this._logoPictureBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this._layoutPanel = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._logoPictureBox)).BeginInit();
            this._layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _logoPictureBox
            // 
            resources.ApplyResources(this._logoPictureBox, "_logoPictureBox");
            this._logoPictureBox.Name = "_logoPictureBox";
            this._logoPictureBox.TabStop = false;
            this._logoPictureBox.Click += new System.EventHandler(this.UnknownContentHolderForm_Click);
            this._logoPictureBox.DoubleClick += new System.EventHandler(this.UnknownContentHolderForm_DoubleClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // _layoutPanel
            // 
            resources.ApplyResources(this._layoutPanel, "_layoutPanel");
            this._layoutPanel.Controls.Add(this.label1);
            this._layoutPanel.Controls.Add(this._logoPictureBox);
            this._layoutPanel.Name = "_layoutPanel";
            // 
            // UnknownContentHolderForm
            // 
            this.Controls.Add(this._layoutPanel);
            this.Name = "UnknownContentHolderForm";
            resources.ApplyResources(this, "$this");
            this.Click += new System.EventHandler(this.UnknownContentHolderForm_Click);
            this.DoubleClick += new System.EventHandler(this.UnknownContentHolderForm_DoubleClick);
            this.Resize += new System.EventHandler(this.UnknownContentHolderForm_Resize);
            this.Controls.SetChildIndex(this._layoutPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this._logoPictureBox)).EndInit();
            this._layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public event EventHandler ClickEvent;
		protected virtual void FireClickEvent(System.EventArgs e) 
		{
			if(ClickEvent != null)
			{
                ClickEvent(this, e);
            }
		}

		public event EventHandler DoubleClickEvent;
		protected virtual void FireDoubleClickEvent(System.EventArgs e) 
		{
			if(DoubleClickEvent != null)
			{
                DoubleClickEvent(this, e);
            }
		}

		public Image WatermarkImage
		{
			set { _logoPictureBox.Image = value; }
		}

		public override bool ToolBarEnabled
		{
			get {return false;}
		}

		private void UnknownContentHolderForm_Click(object sender, EventArgs e)
		{
			FireClickEvent(e);
		}

		private void UnknownContentHolderForm_DoubleClick(object sender, EventArgs e)
		{
			FireDoubleClickEvent(e);
		}

		private void UnknownContentHolderForm_Resize(object sender, EventArgs e)
		{
            UpdateLayout();
        }

        private void UpdateLayout()
        {
            UpdateImageLayout();
            UpdateTextLayout();
        }

        private void UpdateTextLayout()
        {
            _layoutPanel.SuspendLayout();

            label1.SuspendLayout();
            // The label starts at three quarters of the panel height and spans its width, so a
            // 200-pixel panel puts the label at 150.
            label1.Location = new Point(0, (int)((float)_layoutPanel.Height * .75));
            label1.Width = this._layoutPanel.Width;

            Graphics gfx = this.CreateGraphics();
            // The text is measured with wrapping at the panel width, so the label grows taller as
            // the text wraps onto more lines.
            var size = gfx.MeasureString(this.label1.Text, this.label1.Font, this._layoutPanel.Width);
            this.label1.Height = (int)size.Height;
            // When the text is taller than the form height less 32, the offset is negative and
            // rounded to an even number, so -13 becomes -14. With a 100-pixel form and 80-pixel
            // text, the offset is -12, the panel top is 4 and the height is min(100, 92) = 92.
            if ((int)size.Height > this.Height - 32)
            {
                int heightOffset = (this.Height - 32 - (int)size.Height);
                heightOffset += (heightOffset % 2);
                _layoutPanel.Top = Math.Max(0, 16 + heightOffset);
                _layoutPanel.Height = Math.Min(this.Height, this.Height - 32 - heightOffset * 2); ;
            }

            // If the label would run past the panel bottom, it moves up to end at the bottom, but
            // never above 0. For example, a 92-pixel panel with 80-pixel text puts the top at 12.
            if (size.Height + label1.Top > this._layoutPanel.Height)
            {
                label1.Top = Math.Max(0, this._layoutPanel.Height - (int)size.Height);
            }

            this._layoutPanel.ResumeLayout(true);

        }

        private void UpdateImageLayout()
        {
            if (this._logoPictureBox != null)
            {
                Rectangle layout = this.ComputeImageLayout();
                this._logoPictureBox.Location = new System.Drawing.Point(layout.Left, layout.Top);
                this._logoPictureBox.Size = new System.Drawing.Size(layout.Width, layout.Height);
            }
        }

        /// <summary>
        /// The logo is at most 150 by 150 and shrinks to the panel if the panel is smaller. A
        /// 400x120 panel gives a 150x120 box at (125, 0).
        /// </summary>
        private Rectangle ComputeImageLayout()
        {
            int availableWidth = this._layoutPanel.Width;
            int imageSideLength = Math.Min(150, availableWidth);
            int imageXOffset = ComputeStartOfCenteredChild(availableWidth, imageSideLength);

            int availableHeight = this._layoutPanel.Height;
            int imageHeight = Math.Min(150, availableHeight);
            int imageYOffset = ComputeStartOfCenteredChild(availableHeight, imageHeight);

            return new Rectangle(imageXOffset, imageYOffset, imageSideLength, imageHeight);
        }

        /// <summary>
        /// Returns 0 when the child is as large as the parent or larger, so the offset is never
        /// negative. Integer division rounds down, so (101 - 50) / 2 gives 25.
        /// </summary>
        private static int ComputeStartOfCenteredChild(int parentSize, int childSize)
        {
            int childOffset = 0;
            if (parentSize > childSize)
            {
                childOffset = (parentSize - childSize) / 2;
            }

            return childOffset;
        }
	}
}
