using System;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
	/// <summary>
	/// Specialized Control to overlay arrows.
	/// </summary>
	class CameraLinkOverlayControl : UserControl, IOverlayedControl
	{
        private ToolTip _toolTip = new ToolTip();

		double _relativeX;
		double _relativeY;
        double _angle;
        double _distance;
        bool _highlight;

        public CameraLinkOverlayControl(double relativeX, double relativeY, double angle, double distanceFromCenter)
		{
			_relativeX = relativeX;
			_relativeY = relativeY;
            _angle = angle;
            _distance = distanceFromCenter;

			// Fixed 21x21 size matches the one-pixel inset of the icon drawn at (1,1) plus the
			// border rectangles in OnPaint.
			Width = 21;
			Height = 21;

			SetStyle(ControlStyles.UserPaint |
					 ControlStyles.ResizeRedraw |
					 ControlStyles.UserMouse |
					 ControlStyles.AllPaintingInWmPaint |
					 ControlStyles.DoubleBuffer, true);

			Load += new EventHandler(CameraLinkOverlayControl_Load);
		}

        internal double Distance { get { return _distance; } }

        public bool CenterCamera { get; set; }

        public Shared.ServerAPI.Camera Camera { get; set; }

        public string ToolTip { set { _toolTip.SetToolTip(this, value); } }

        public bool Highlight
        {
            get { return _highlight; }
            set { _highlight = value; Invalidate(); }
        }

		public void Close()
		{
			Load -= new EventHandler(CameraLinkOverlayControl_Load);
			// Assumes Load has run and Parent is still set; calling Close on a control that was
			// never parented throws.
			Parent.SizeChanged -= new EventHandler(Parent_SizeChanged);
            _toolTip.RemoveAll();
            _toolTip.Dispose();
		}

        private static Image _staticCameraNormalImage;
        private static Image _staticCameraCenterImage;

        /// <summary>
        /// Icons are loaded once for all instances; the resource names depend on the assembly name,
        /// so renaming the assembly breaks both lookups.
        /// </summary>
        static CameraLinkOverlayControl()
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string name = asm.GetName().Name;

            _staticCameraNormalImage = Image.FromStream(asm.GetManifestResourceStream(name + ".Resources.Icons.camerapointing.png"));
            _staticCameraCenterImage = Image.FromStream(asm.GetManifestResourceStream(name + ".Resources.Icons.camerapointingcenter.png"));
        }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

            e.Graphics.FillRectangle(new SolidBrush(Color.Black), 0, 0, Width, Height);

            if (CenterCamera)
            {
                // The angle is truncated to whole degrees, and a new rotated bitmap is built on
                // every paint.
                using (Bitmap rotated = RotateImageByAngle(_staticCameraCenterImage, (int)_angle)) e.Graphics.DrawImage(rotated, 1, 1);
            }
            else
            {
                using (Bitmap rotated = RotateImageByAngle(_staticCameraNormalImage, (int)_angle)) e.Graphics.DrawImage(rotated, 1, 1);
            }

            if (Highlight)
            {
                e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Red)), 0, 0, Width - 1, Height - 1);
                // A second inset rectangle makes the highlight border two pixels thick, against
                // one pixel for the white border.
                e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Red)), 1, 1, Width - 3, Height - 3);
            }
            else
            {
                e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.White)), 0, 0, Width - 1, Height - 1);
            }
 		}

		void CameraLinkOverlayControl_Load(object sender, EventArgs e)
		{
			// Subscribing here rather than in the constructor is needed because Parent is only
			// known once the control is loaded.
			Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
			// Make sure we have the correct position
			UpdateLocation();
		}

		void Parent_SizeChanged(object sender, EventArgs e)
		{
			UpdateLocation();
		}

		/// <summary>
		/// Update to the correct absolute location in the main video view.
		/// </summary>
		private void UpdateLocation()
		{
            if (Parent == null)
                return;

            // Positions are mapped into a square of the parent's smaller side less 100 pixels,
            // keeping icons off the edges and preserving aspect.
            int smallestSide = Math.Min(Parent.Width, Parent.Height);

            smallestSide -= 100;

            // Example: parent 600x400 gives side 300; relativeX 0.25 gives 75 + 150 = 225 before
            // centring the icon.
            double x = smallestSide * _relativeX + (Parent.Width - smallestSide) / 2d;
            double y = smallestSide * _relativeY + (Parent.Height - smallestSide) / 2d;

            // Make sure it is positioned towards the center
            // That is, rounding evens out
            if (_relativeX > 0.5 && x < Parent.Width / 2)
            {
                x = Parent.Width / 2;
            }
            else if (_relativeX < 0.5 && x > Parent.Width / 2)
            {
                x = Parent.Width / 2;
            }
            if (_relativeY > 0.5 && y < Parent.Height / 2)
            {
                y = Parent.Height / 2;
            }
            else if (_relativeY < 0.5 && y > Parent.Height / 2)
            {
                y = Parent.Height / 2;
            }

            // Shifts from the icon centre to its top-left corner so the icon is centred on the
            // computed point.
            x -= Width / 2d;
            y -= Height / 2d;

            Location = new Point((int)x, (int)y);
		}

		#region IOverlayedControl Members

		/// <summary>
		/// Specifies the ZIndex (depth) of the overlayed control. The highest value overlayed control will always be on top.
		/// </summary>
		public int ZIndex { get { return 10; } }

		/// <summary>
		/// This overlay is a Windows Forms control.
		/// </summary>
		public UserControl WindowsFormsControl { get { return this; } }

		/// <summary>
		/// This overlay has no WPF control.
		/// </summary>
		public System.Windows.Controls.UserControl WpfControl { get { return null; } }

		/// <summary>
		/// When in live mode, specify the way the control is to be shown. For the meaning of the different enum values, see the ShowMode 
		/// enum. It is advised to use Never for ShowMode.Browse and ShowMode.Setup if it only makes sense to 
		/// show the overlayed control when in live mode.
		/// </summary>
		public ShowMode LiveShowMode
		{
            // Hidden in live and playback modes; only Setup mode shows the icons.
            get { return ShowMode.NeverVisible; }
		}

		/// <summary>
		/// When in synchronised playback mode, specify the way the control is to be shown. For the meaning of the different enum values, see the ShowMode 
		/// enum. 
		/// </summary>
		public ShowMode SyncBrowseShowMode
		{
            get { return ShowMode.NeverVisible; }
		}

		/// <summary>
		/// When in asynchronised playback mode, specify the way the control is to be shown. For the meaning of the different enum values, see the ShowMode 
		/// enum. 
		/// </summary>
		public ShowMode AsyncBrowseShowMode
		{
            get { return ShowMode.NeverVisible; }
		}

		/// <summary>
		/// When in Setup mode, specify the way the control is to be shown. For the meaning of the different enum values, see the ShowMode 
		/// enum. It is advised to use Never for ShowMode.Browse and ShowMode.Live if it only makes sense to 
		/// show the overlayed control when in Setup mode.
		/// </summary>
		public ShowMode SetupShowMode
		{
			get { return ShowMode.AlwaysVisible; }
		}

		/// <summary>
		/// The overlayed control is to be shown in the main - or floating - view part of the RemoteClient application.
		/// Must return the UserControl that represent the outlay control to be shown.
		/// </summary>
		public UserControl FormControl
		{
			get { return this; }
		}

		#endregion

        private static Bitmap RotateImageByAngle(Image oldBitmap, float angle)
        {
            // Output keeps the source size, so rotated corners outside that square are clipped.
            Bitmap newBitmap = new Bitmap(oldBitmap.Width, oldBitmap.Height);
            Graphics graphics = Graphics.FromImage(newBitmap);
            //three steps to rotate an image
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            graphics.TranslateTransform((float)oldBitmap.Width / 2, (float)oldBitmap.Height / 2); //move rotation point to center of image
            graphics.RotateTransform(angle); //rotate
            graphics.TranslateTransform(-(float)oldBitmap.Width / 2, -(float)oldBitmap.Height / 2); //move image back
            graphics.DrawImage(oldBitmap, new Point(0, 0)); //draw passed in image onto graphics object
            return newBitmap; //return rotated bitmap
        }
    }
}
