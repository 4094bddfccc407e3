/*
 * Small image button drawn on a child picture box that fills the control, using four state images
 * loaded from embedded GIF resources. Mouse enter and leave and focus enter and leave set the
 * hover flag, and mouse down and up set the pressed flag. Enabled overrides both flags. Every
 * change goes through setBackgroundImage, which paints the matching state image and the optional
 * caller icon onto a new bitmap. Clicks on the picture box are raised as this control's Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.ClientControl.Controls.General
{
	public class XPButton : UserControl
	{
		private Image  _staticImage_Normal;
		private Image _staticImage_Disabled;
		private Image  _staticImage_MouseOver;
		private Image  _staticImage_MouseDown;
		private Image _userImage;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Pressed takes precedence over hover when both flags are set.
		/// </summary>
		private bool mouseOver, mouseDown;
		private bool enabled = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public XPButton()
		{
			InitializeComponent();

			Assembly assembly = Assembly.GetExecutingAssembly();
			string ns = "VideoOS.Central.ClientControl";
			_staticImage_Normal = Image.FromStream(assembly.GetManifestResourceStream(ns + ".Resources.XPbutton_normal.gif"));
			_staticImage_Disabled = Image.FromStream(assembly.GetManifestResourceStream(ns + ".Resources.XPbutton_disabled.gif"));
			_staticImage_MouseOver = Image.FromStream(assembly.GetManifestResourceStream(ns + ".Resources.XPbutton_mouseOver.gif"));
			_staticImage_MouseDown = Image.FromStream(assembly.GetManifestResourceStream(ns + ".Resources.XPbutton_mouseDown.gif"));

			// The picture box covers the control, so what shows is pictureBox1.Image, which is
			// first drawn when Enabled, Image or a mouse or focus event calls setBackgroundImage.
			this.BackgroundImage = _staticImage_Normal;
		}

		/// <summary>
		/// Hides the base property so the state image is redrawn before the underlying control is
		/// enabled or disabled; code that holds the button as a plain Control reaches the base
		/// property and skips the redraw.
		/// </summary>
		public new bool Enabled 
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
				setBackgroundImage();

				base.Enabled = value;
			}
		}
		public Image Image      
		{
			get
			{
				return _userImage;
			}
			set
			{
				_userImage = value;
				setBackgroundImage();
			}
		}

		private void drawImage(Image back)
		{
			Bitmap image = new Bitmap(pictureBox1.Width, pictureBox1.Height);

			Graphics graph = Graphics.FromImage(image);
			graph.InterpolationMode = InterpolationMode.HighQualityBicubic;

			// The state image is stretched to the picture box size with bicubic interpolation.
			graph.DrawImage(back, new Rectangle(0, 0, pictureBox1.Width, pictureBox1.Height), 0, 0, back.Width, back.Height, GraphicsUnit.Pixel);

			if (_userImage != null)
			{
				// Centring uses the state image's own size, not the picture box's; for example, a
				// 28x22 image and a 16x16 icon give x = 6, y = 3.
				int x = (back.Width - _userImage.Width) / 2;
				int y = (back.Height - _userImage.Height) / 2;

				graph.DrawImage(_userImage, new Rectangle(x, y, _userImage.Width, _userImage.Height), 0, 0, _userImage.Width, _userImage.Height, GraphicsUnit.Pixel);
			}

			pictureBox1.Image = image;

			graph.Dispose();
		}

		private void setBackgroundImage()
		{
			if (enabled)
			{
				if (mouseDown)
					drawImage(_staticImage_MouseDown);
				else if (mouseOver)
					drawImage(_staticImage_MouseOver);
				else
					drawImage(_staticImage_Normal);
			}
			else
				drawImage(_staticImage_Disabled);
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(28, 22);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.event_MouseLeave);
            this.pictureBox1.Click += new System.EventHandler(this.event_Click);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.event_MouseDown);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.event_MouseUp);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.event_MouseEnter);
            // 
            // XPButton
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.Name = "XPButton";
            this.Size = new System.Drawing.Size(28, 22);
            this.Enter += new System.EventHandler(this.OnEnter);
            this.Leave += new System.EventHandler(this.OnLeave);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		private void event_Click(object sender, EventArgs e)
		{
			// Re-raises the click as this control's Click so subscribers to XPButton see clicks
			// that land on the child picture box.
			base.OnClick(e);
		}
		private void event_MouseEnter(object sender, EventArgs e)
		{
			mouseOver = true;
			setBackgroundImage();
		}
		private void event_MouseLeave(object sender, EventArgs e)
		{
			mouseOver = false;
			setBackgroundImage();
		}
		private void event_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseDown = false;
			setBackgroundImage();
		}
		private void event_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseDown = true;
			setBackgroundImage();
		}

		/// <summary>
		/// Keyboard focus shows the hover image, so tabbing onto the button highlights it the same
		/// way the mouse does.
		/// </summary>
		private void OnEnter(object sender, EventArgs e)
		{
			mouseOver = true;
			setBackgroundImage();
		}

		private void OnLeave(object sender, EventArgs e)
		{
			mouseOver = false;
			setBackgroundImage();
		}
	}
}
