/*
 * Shows a background image stretched over the client area, with an optional watermark drawn
 * centered at half opacity on top. Painting goes through an offscreen bitmap that OnPaint creates
 * lazily at the current client size and OnSizeChanged discards, so each resize rebuilds it once.
 * With no background image set, only the normal background fill is drawn. Form clicks and
 * double-clicks are re-raised as ClickEvent and DoubleClickEvent with the form as sender.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.EmptyContentType
{
    // <summary>
    // Invisible window used for background color and empty ftm
    // </summary>

    internal class EmptyContentHolderForm : ContentHolderFormBase //System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Offscreen bitmap sized to the client area when created; null until the first paint with
        /// a background image and again after every resize.
        /// </summary>
        private System.Drawing.Bitmap _doubleBuffer;
        private System.Drawing.Image _waterMarkImage = null;
        private System.Drawing.Image _backgroundImage = null;
        /// <summary>
        /// Half-opacity attributes built once in the constructor and used only when drawing the
        /// watermark.
        /// </summary>
        private System.Drawing.Imaging.ImageAttributes _imageAttributes;

        public EmptyContentHolderForm() : base(null)
        {
            InitializeImageAttributes();
            InitializeComponent();
        }

        /// <summary>
        /// The buffer and image attributes are released whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (null != _doubleBuffer)
                _doubleBuffer.Dispose();
            if (null != _imageAttributes)
                _imageAttributes.Dispose();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        private void InitializeImageAttributes()
        {
            // Identity matrix except for an alpha scale of 0.5, so a pixel with alpha 255 is drawn
            // with alpha about 128 and its colour unchanged.
            float[][] colorMatrixElements = {
                                                new float[] {1.0f,  0.0f,  0.0f,  0.0f, 0.0f}, //red
                                                new float[] {0.0f,  1.0f,  0.0f,  0.0f, 0.0f}, //green
                                                new float[] {0.0f,  0.0f,  1.0f,  0.0f, 0.0f}, //blue
                                                new float[] {0.0f,  0.0f,  0.0f,  0.5f, 0.0f}, //alphaappend
                                                new float[] {0.0f,  0.0f,  0.0f,  0.0f, 1.0f}  //alpho adjust                                    
                                            };


            ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);
            _imageAttributes = new ImageAttributes();
            
            // The Bitmap adjust type applies this matrix only to bitmap drawing done with these
            // attributes.
            _imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            if (null != _backgroundImage)
            {
                Graphics bufferCanvas;
                int width = this.ClientSize.Width;
                int height = this.ClientSize.Height;

                // A minimized or zero-sized window would make the Bitmap constructor throw, so
                // painting stops here.
                if (width == 0 || height == 0) return;
                if (null == _doubleBuffer)
                    _doubleBuffer = new Bitmap(width, height);

                bufferCanvas = Graphics.FromImage(_doubleBuffer);
                bufferCanvas.Clear(this.BackColor);

                // The background is stretched to the full client size without keeping its aspect
                // ratio.
                bufferCanvas.DrawImage(_backgroundImage, 0, 0, width, height);

                if (null != _waterMarkImage)
                {
                    //x,y upper left corner of image
                    int width_, height_, size, x, y;
                    width_ = width < _waterMarkImage.Width ? width : _waterMarkImage.Width;
                    height_ = height < _waterMarkImage.Height ? height : _waterMarkImage.Height;
                    // The watermark is fitted into a square whose side is the smaller of its
                    // clipped width and height; for example, client 800x600 and watermark 256x512
                    // give size 256 and corner (272, 172).
                    size = width_ < height_ ? width_ : height_;

                    x = width / 2 - size / 2;
                    y = height / 2 - size / 2;

                    x = x < 0 ? 0 : x;
                    y = y < 0 ? 0 : y;

                    bufferCanvas.DrawImage(_waterMarkImage, new Rectangle(x, y, size, size), 0, 0, _waterMarkImage.Width, _waterMarkImage.Height, GraphicsUnit.Pixel, _imageAttributes);
                }

                bufferCanvas.Dispose();

                // The finished frame is copied in one call, so the window is updated with the
                // complete image at once.
                e.Graphics.DrawImageUnscaled(_doubleBuffer, 0, 0);
            }
        }

        /// <summary>
        /// The default background erase is skipped while a background image is set, because OnPaint
        /// then fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            if (null == _backgroundImage)
                base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// Dropping the buffer makes the next OnPaint allocate one at the new client size.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (null != _doubleBuffer)
                _doubleBuffer.Dispose();
            _doubleBuffer = null;
            base.OnSizeChanged(e);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // EmptyContentHolderForm
            // 
            this.Name = "EmptyContentHolderForm";

            this.Click += new System.EventHandler(this.EmptyContentHolderForm_Click);
            this.DoubleClick += new System.EventHandler(this.EmptyContentHolderForm_DoubleClick);

            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region embedded event support
        public event System.EventHandler ClickEvent;

        protected virtual void FireClickEvent(System.EventArgs e)
        {
            if (ClickEvent != null)
            {
                ClickEvent(this, e);
            }
        }

        public event System.EventHandler DoubleClickEvent;

        protected virtual void FireDoubleClickEvent(System.EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Write-only. It repaints only when a different image reference is assigned, and null
        /// removes the watermark.
        /// </summary>
        public Image WatermarkImage
        {
            set
            {
                if (_waterMarkImage != value)
                {
                    _waterMarkImage = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Write-only. Null turns off custom painting, so the form shows its plain background
        /// colour.
        /// </summary>
        public Image BackgroundImage
        {
            set
            {
                if (_backgroundImage != value)
                {
                    _backgroundImage = value;
                    Invalidate();
                }
            }
        }

        public override bool ToolBarEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Clicks are forwarded to ClickEvent subscribers with the form, not the original sender,
        /// as source.
        /// </summary>
        private void EmptyContentHolderForm_Click(object sender, System.EventArgs e)
        {
            FireClickEvent(e);
        }

        private void EmptyContentHolderForm_DoubleClick(object sender, System.EventArgs e)
        {
            FireDoubleClickEvent(e);
        }
    }
}
