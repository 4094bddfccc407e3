/*
 * Draws an image button that cross-fades from a default image to a hover image while the pointer
 * is over it, and shows separate images when pressed or disabled. Mouse handlers set _Hovering and
 * _Down and start timFade; each tick moves _Opacity one step toward 10 while hovering or toward 0
 * otherwise, repaints, and stops the timer at the end. OnPaint picks the image from Enabled, _Down
 * and _Hovering, and blends the two fade images with a color matrix for opacities between the
 * ends. Setting any image grows the control to the largest width and height seen so far.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace SELRANO.Calbevia.UI.CustomControl
{
    public class FadeButton : UserControl
    {
        private Image _DefaultImage;
        private Image _HoverImage;
        private Image _DownImage;
        private Image _DisabledImage;
        /// <summary>
        /// Fade step from 0, plain default image, to 10, plain hover image; each step is a tenth of
        /// alpha.
        /// </summary>
        private int _Opacity = 0;
        private bool _Hovering = false;
        private bool _Down = false;
        /// <summary>
        /// Largest image width and height set so far; the control only grows to them and never
        /// shrinks.
        /// </summary>
        private int _MaxWidth = 0;
        private int _MaxHeight = 0;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timFade;

        [Category("Appearance"), Description("The default image for the button")]
        public Image DefaultImage
        {
            get
            {
                return _DefaultImage;
            }
            set
            {
                // A null image throws on value.Height and the empty catch swallows it, so the
                // field is cleared without resizing; the three setters below follow the same
                // pattern.
                _DefaultImage = value;
                try
                {
                    if (value.Height > _MaxHeight)
                    {
                        _MaxHeight = value.Height;
                        this.Height = _MaxHeight;
                    }
                    if (value.Width > _MaxWidth)
                    {
                        _MaxWidth = value.Width;
                        this.Width = _MaxWidth;
                    }
                }
                catch
                {
                }
            }
        }

        [Category("Appearance"), Description("The image displayed when the mouse is hovering over the button")]
        public Image HoverImage
        {
            get
            {
                return _HoverImage;
            }
            set
            {
                _HoverImage = value;
                try
                {
                    if (value.Height > _MaxHeight)
                    {
                        _MaxHeight = value.Height;
                        this.Height = _MaxHeight;
                    }
                    if (value.Width > _MaxWidth)
                    {
                        _MaxWidth = value.Width;
                        this.Width = _MaxWidth;
                    }
                }
                catch
                {
                }
            }
        }

        [Category("Appearance"), Description("The image displayed when the button is being clicked")]
        public Image DownImage
        {
            get
            {
                return _DownImage;
            }
            set
            {
                _DownImage = value;
                try
                {
                    if (value.Height > _MaxHeight)
                    {
                        _MaxHeight = value.Height;
                        this.Height = _MaxHeight;
                    }
                    if (value.Width > _MaxWidth)
                    {
                        _MaxWidth = value.Width;
                        this.Width = _MaxWidth;
                    }
                }
                catch
                {
                }
            }
        }

        [Category("Appearance"), Description("The image for the button when it is disabled")]
        public Image DisabledImage
        {
            get
            {
                return _DisabledImage;
            }
            set
            {
                _DisabledImage = value;
                try
                {
                    if (value.Height > _MaxHeight)
                    {
                        _MaxHeight = value.Height;
                        this.Height = _MaxHeight;
                    }
                    if (value.Width > _MaxWidth)
                    {
                        _MaxWidth = value.Width;
                        this.Width = _MaxWidth;
                    }
                }
                catch
                {
                }
            }
        }

        public FadeButton()
            : base()
        {
            // Transparent back color support and user painting with double buffering let OnPaint
            // draw the images over the parent without flicker; ResizeRedraw repaints on resize,
            // and not being Selectable keeps the control from taking focus.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, false);

            this.InitializeComponent();
        }

        /// <summary>
        /// At the 15 ms interval a full fade of 10 steps takes about 150 ms; a change of direction
        /// mid-fade continues from the current _Opacity, so the image does not jump.
        /// </summary>
        private void timFade_Tick(object sender, EventArgs e)
        {
            if (_Hovering)
            {
                _Opacity++;

                if (_Opacity >= 10)
                {
                    _Opacity = 10;
                    timFade.Enabled = false;
                }

                this.Refresh();
            }
            else
            {
                _Opacity--;

                if (_Opacity <= 0)
                {
                    _Opacity = 0;
                    timFade.Enabled = false;
                }

                this.Refresh();
            }
        }

        private void FadeButton_MouseEnter(object sender, EventArgs e)
        {
            if (!_Hovering)
            {
                _Hovering = true;
                timFade.Enabled = true;
            }
        }

        private void FadeButton_MouseLeave(object sender, EventArgs e)
        {
            if (_Hovering)
            {
                _Hovering = false;
                // Leaving also drops the pressed state, so coming back with the mouse button still
                // held shows the hover fade, not the down image.
                _Down = false;
                timFade.Enabled = true;
            }
        }

        private void FadeButton_MouseDown(object sender, MouseEventArgs e)
        {
            _Down = true;
            this.Refresh();
        }

        private void FadeButton_MouseUp(object sender, MouseEventArgs e)
        {
            _Down = false;
            this.Refresh();
        }

        /// <summary>
        /// While a mouse button is held the control keeps getting moves after the pointer leaves
        /// it, so this bounds check ends the hover, and with it the down image, and starts the fade
        /// back.
        /// </summary>
        private void FadeButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.X > this.Width || e.X < 0 || e.Y > this.Height || e.Y < 0)
            {
                _Hovering = false;
                timFade.Enabled = true;
            }
            else
            {
                if (!_Hovering)
                {
                    _Hovering = true;
                    timFade.Enabled = true;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Order of precedence: disabled image, then pressed image only while also hovering,
            // then the fade state.
            if (this.Enabled == false)
            {
                try
                {
                    e.Graphics.DrawImage(_DisabledImage, 0, 0);
                }
                catch
                {
                }
            }
            else if (_Down && _Hovering)
            {
                try
                {
                    e.Graphics.DrawImage(_DownImage, 0, 0);
                }
                catch
                {
                }
            }
            else
            {
                if (_Opacity == 0)
                {
                    try
                    {
                        e.Graphics.DrawImage(_DefaultImage, 0, 0);
                    }
                    catch
                    {
                    }
                }
                else if (_Opacity == 10)
                {
                    try
                    {
                        e.Graphics.DrawImage(_HoverImage, 0, 0);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Identity color matrix with the alpha entry scaled to _Opacity / 10; at
                    // _Opacity 3 the hover image is drawn at alpha 0.3.
                    float[][] nArray = new float[][]{new float[] {1, 0, 0, 0, 0},
                                                    new float[] {0, 1, 0, 0, 0},
                                                    new float[] {0, 0, 1, 0, 0},
                                                    new float[] {0, 0, 0, _Opacity * 0.1f, 0},
                                                    new float[] {0, 0, 0, 0, 1}};
                    ImageAttributes DefaultAttr = new ImageAttributes();
                    DefaultAttr.SetColorMatrix(new ColorMatrix(nArray), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    // The same array with alpha set to 1 minus that value, so at _Opacity 3 the
                    // default image gets 0.7 and the two draws blend in proportion to the fade
                    // step.
                    nArray[3][3] = 1f - nArray[3][3];
                    ImageAttributes HoverAttr = new ImageAttributes();
                    HoverAttr.SetColorMatrix(new ColorMatrix(nArray), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    try
                    {
                        // Both images are drawn at their own pixel size from the top-left corner,
                        // hover first and default over it.
                        e.Graphics.DrawImage(_HoverImage, new Rectangle(0, 0, _HoverImage.Width, _HoverImage.Height), 0, 0, _HoverImage.Width, _HoverImage.Height, GraphicsUnit.Pixel, DefaultAttr);
                    }
                    catch
                    {
                    }

                    try
                    {
                        e.Graphics.DrawImage(_DefaultImage, new Rectangle(0, 0, _DefaultImage.Width, _DefaultImage.Height), 0, 0, _DefaultImage.Width, _DefaultImage.Height, GraphicsUnit.Pixel, HoverAttr);
                    }
                    catch
                    {
                    }
                }
            }
        }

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
            this.components = new System.ComponentModel.Container();
            this.timFade = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timFade
            // 
            this.timFade.Interval = 15;
            this.timFade.Tick += new System.EventHandler(this.timFade_Tick);
            // 
            // FadeButton
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.DoubleBuffered = true;
            this.Name = "FadeButton";
            this.Size = new System.Drawing.Size(16, 16);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FadeButton_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FadeButton_MouseMove);
            this.MouseEnter += new System.EventHandler(this.FadeButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.FadeButton_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FadeButton_MouseUp);
            this.ResumeLayout(false);

        }
    }
}
