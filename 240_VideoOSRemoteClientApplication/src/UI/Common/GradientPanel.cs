using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Specialized Panel with support for Gradient Background;
    /// </summary>
    public class GradientPanel : System.Windows.Forms.Panel
    {

        /// <summary>
        /// When false, the base Panel paints the background and no borders are drawn.
        /// </summary>
        private bool _enableGradientBackground = true;
        /// <summary>
        /// Show the gradient background, or use the default.
        /// </summary>
        public bool EnableGradientBackground
        {
            get { return _enableGradientBackground; }
            set { 
                _enableGradientBackground = value;
                // Each appearance setter rebuilds the cached brush and pen, then invalidates so
                // the next paint uses them.
                RecalculateMembers();
                this.Invalidate();
            }
        }

        //internal members that are recalculated when properties have chganged
        private System.Drawing.Rectangle rBackground; // we can only draw inside this rectangle
        /// <summary>
        /// Null while the background rectangle has no area; painting then skips the fill.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientBrush bBackground;

        private Color _color1 = Color.Gainsboro;
        /// <summary>
        /// The first color in the gradient.
        /// </summary>
        [Category("Appearance"), Description("The first color in the gradient")]
        public Color Color1
        {
            get { return _color1; }
            set
            {
                _color1 = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        private Color _color2 = Color.White;
        /// <summary>
        /// The second color in the gradient.
        /// </summary>
        [Category("Appearance"), Description("The second color in the gradient")]
        public Color Color2
        {
            get { return _color2; }
            set
            {
                _color2 = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Passed unchanged as the LinearGradientBrush angle, in degrees.
        /// </summary>
        private float _colorAngle = 30f;
        /// <summary>
        /// The angle to use in the gradient. "0" is due east, "90" is due south, etc.
        ///  -- must be a multiple of 45 degrees
        /// </summary>
        [Category("Appearance"), Description("The angle to use in the gradient."+
            " \"0\" is due east, \"90\" is due south, etc. -- must be a multiple of 45 degrees")]
        public float ColorAngle
        {
            get { return _colorAngle; }
            set
            {
                _colorAngle = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        private bool _borderLeft = false;
        /// <summary>
        /// Should the left border be drawn?
        /// </summary>
        [Category("Appearance"), Description("Should the left border be drawn?")]
        public bool BorderLeft
        {
            get { return _borderLeft; }
            set
            {
                _borderLeft = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        private bool _borderRight = false;
        /// <summary>
        /// Should the right border be drawn?
        /// </summary>
        [Category("Appearance"), Description("Should the right border be drawn?")]
        public bool BorderRight
        {
            get { return _borderRight; }
            set
            {
                _borderRight = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        private bool _borderTop = false;
        /// <summary>
        /// Should the top border be drawn?
        /// </summary>
        [Category("Appearance"), Description("Should the top border be drawn?")]
        public bool BorderTop
        {
            get { return _borderTop; }
            set
            {
                _borderTop = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        private bool _borderBottom = false;
        /// <summary>
        /// Should the bottom border be drawn?
        /// </summary>
        [Category("Appearance"), Description("Should the bottom border be drawn?")]
        public bool BorderBottom
        {
            get { return _borderBottom; }
            set
            {
                _borderBottom = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        private Color _borderColor = Color.Black;
        /// <summary>
        /// The color of the border
        /// </summary>
        [Category("Appearance"), Description("The color of the border")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Used both as the pen width and as the inset of the gradient area from the top edge when
        /// BorderTop is set.
        /// </summary>
        private int _borderWidth = 1;
        /// <summary>
        /// The width of the border
        /// </summary>
        [Category("Appearance"), Description("The width of the border")]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                _borderWidth = value;
                RecalculateMembers();
                this.Invalidate();
            }
        }

        //internal members that are recalculated when properties have chganged
        private Pen borderPen;

        /// <summary>
        /// Constructor
        /// </summary>
        public GradientPanel()
        {
            InitializeComponent();
            // The brush is built for the current size, so it must be rebuilt whenever the size
            // changes.
            this.SizeChanged += new EventHandler(GradientPanel_SizeChanged);
            // UserPaint and AllPaintingInWmPaint send all background painting through
            // OnPaintBackground during WM_PAINT. OptimizedDoubleBuffer paints off-screen to avoid
            // flicker. ResizeRedraw repaints the whole panel on every resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
           
            // Builds the initial pen and brush from the defaults. At zero size, no brush is
            // created yet.
            RecalculateMembers();
        }

        void GradientPanel_SizeChanged(object sender, EventArgs e)
        {
            RecalculateMembers();
        }

        /// <summary>
        /// Recalculate properties when a property has changed.
        /// </summary>
        private void RecalculateMembers()
        {
            // Pen and brush hold GDI+ handles, so the old ones are disposed before they are
            // replaced.
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }

            if (bBackground != null)
            {
                bBackground.Dispose();
                bBackground = null;
            }

            // The top border shifts the fill down by the border width, and the bottom border
            // shortens it by the same amount. For example, with Height 100, BorderWidth 2 and both
            // borders set, the fill starts at y 2 and is 98 pixels high.
            rBackground = new System.Drawing.Rectangle(0, (_borderTop) ? _borderWidth : 0, this.Width,
                (_borderBottom) ? this.Height - _borderWidth : this.Height);
            // LinearGradientBrush throws for a rectangle with zero width or height. A border wider
            // than the panel is tall can also make the height negative.
            if(rBackground.Width > 0 && rBackground.Height > 0)
            bBackground = new System.Drawing.Drawing2D.LinearGradientBrush(rBackground,
                _color1, _color2, _colorAngle);

            // The pen is always recreated, even when no border is enabled, so the paint code can
            // use it without a null check.
            borderPen = new Pen(_borderColor, _borderWidth);
        }

        /// <summary>
        /// Overridden OnPaintBackground () to support Gradient.
        /// 
        /// If gradient is turned off go to base class. Otherwise... do our thing.
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (_enableGradientBackground)
            {
                Graphics g = pevent.Graphics;

                //background
                if (bBackground != null)
                {
                    g.FillRectangle(bBackground, rBackground);
                }

                //left border
                if (_borderLeft)
                {
                    // Lines sit on column and row 0 or Width-1 and Height-1, the outermost visible
                    // pixels. A pen wider than 1 is centred on the line, so part of it falls
                    // outside the panel.
                    g.DrawLine(borderPen, 0, 0, 0, this.Height - 1);
                }

                //bottom border
                if (_borderBottom)
                {
                    g.DrawLine(borderPen, 0, this.Height - 1, this.Width - 1, this.Height - 1);
                }

                //right border
                if (_borderRight)
                {
                    g.DrawLine(borderPen, this.Width - 1, this.Height - 1, this.Width - 1, 0);
                }

                //top border
                if (_borderTop)
                {
                    g.DrawLine(borderPen, 0, 0, this.Width - 1, 0);
                }
            }
            else
            {
                base.OnPaintBackground(pevent);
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
