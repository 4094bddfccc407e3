using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;


namespace VideoOS.Administration.AddIn.PlatformAddIn.UI
{
    /// <summary>
    /// Pause Video control
    /// </summary>
    public class PauseVideoControl : UserControl
    {
        private readonly object _thisLock = new object();

        /// <summary>
        /// Scales the circle's diameter relative to the smaller side of the owner's client area, or
        /// of this control's when there is no owner.
        /// </summary>
        private float _factor = 1.0f;

        private int _tickNumber;
        private TimerCallback _timerDelegate;
        private System.Threading.Timer _timer;

        private Image _image;
        private int _radius;
        private bool _showTick;

        private int _diameter;

        private int _xPos;
        private int _yPos;

        /// <summary>
        /// The container for the contained components.
        /// </summary>
        private IContainer components = null;
        

        /// <summary>
        /// Gets or sets the factor.
        /// </summary>
        public float Factor
        {
            get { return _factor; }
            set
            {
                // If the Factor changes, recompute the image
                bool changed = (value != _factor);
                _factor = value;
                // The image is rebuilt only on a real change. The constructor's assignment of 1.0
                // equals the default, so it builds nothing; CreateImage below does that.
                if (changed)
                {
                    CreateImage();
                }
            }
        }


        /// <summary>
        /// Gets or sets the color key.
        /// </summary>
        public Color ColorKey { get; set; }


        /// <summary>
        /// Gets or sets the ticks.
        /// </summary>
        public int Ticks { get; set; }


        /// <summary>
        /// Gets or sets the tick speed.
        /// </summary>
        public int TickSpeed { get; set; }

        /// <summary>
        /// Specify ArcWidth used for the Timer Hand.
        /// Larger Arc with gives a hand with a wider diameter.
        /// </summary>
        public int ArcWidth { get; set; }

        /// <summary>
        /// The delegate used to update the image in the control.
        /// Used to update the displayed image if the driver is off-line.
        /// The recorded image is shown with the timer handle.  Then this function is invoked to set the market no-video image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="image"></param>
        public delegate void PauseVideoDelegate(PauseVideoControl sender, Image image);

        /// <summary>
        /// Occurs when [on pause video].
        /// </summary>
        public event PauseVideoDelegate onPauseVideo;

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>The owner.</value>
        public Control Owner { get; set; }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PauseVideoControl"/> class.
        /// </summary>
        public PauseVideoControl()
        {
            InitializeComponent();

            Ticks = 18;
            ColorKey = Color.Green;
            Factor = 1.0f;
            ArcWidth = 30;
            TickSpeed = 50;
            Owner = null;

            _timerDelegate = OnTick;

            CreateImage();
            if(DesignMode)
            {
                _tickNumber = Ticks - 1;
                _showTick = true;
            }
        }
        #endregion

        #region Image Creation, Clearing, and Tick Counting

        /// <summary>
        /// Delegate for invoking OnTick
        /// </summary>
        private delegate void TickSetDelegate();

        /// <summary>
        /// Draws the next tracer of the Timer Hande
        /// </summary>
        private void DrawTick()
        {
            // See if we haven't been disposed of yet
            lock (_thisLock)
            {
                // Lock so no one can dispose of the image between our check and setting the image
                if (_image == null || _timer == null)
                {
                    return;
                }

                // Toggles once per full revolution. One loop draws grey segments and the next
                // overwrites them with ColorKey, which DoPaint renders transparent.
                if (_tickNumber == 0)
                {
                    _showTick = !_showTick;
                }

                // Start out with the background color being light, and recalculate as the tick progresses
                int backgroundColor = 255 - (_tickNumber * 200 / Ticks);

                Color color;
                if(_showTick)   // only tick every OTHER loop, else draw the background color for this segment
                {
                    color = Color.FromArgb(backgroundColor, backgroundColor, backgroundColor);
                }
                else
                {
                    color = ColorKey;
                }

                int halfDiameter = _radius;
                // The pen is centred on the arc path, so a radius of _radius minus ArcWidth keeps
                // the stroke inside the bitmap. With radius 92 and ArcWidth 30 the rectangle is
                // (30, 30, 124, 124). A positive size needs _radius greater than ArcWidth.
                int innerDiameter = halfDiameter - ArcWidth;

                // Make our drawing area circular
                Rectangle rect = new Rectangle(halfDiameter - innerDiameter, halfDiameter - innerDiameter, innerDiameter * 2, innerDiameter * 2);

                using (Pen pen = new Pen(color, ArcWidth))
                {
                    // GDI+ angles run clockwise from 3 o'clock, so subtracting 90 starts the first
                    // segment at the top. With Ticks 18, each step is 20 degrees and the sweep is
                    // 12, leaving 8-degree gaps.
                    int startAngle = (360 * _tickNumber) / Ticks;

                    // Just extra safety that _image is still valid, because the pen pointer took time to create,
                    // so the control could have been reset in between.
                    if(_image == null)
                    {
                        return;
                    }
                    using (Graphics graphics = Graphics.FromImage(_image))
                    {
                        // Correct for a rotation of the bar chart needed to start at top.
                        graphics.DrawArc(pen, rect, startAngle - 94, (360 / Ticks) - 8);
                    }
                }

                // Set up for the next tick number
                if (_tickNumber < Ticks - 1)
                {
                    _tickNumber++;
                }
                else
                {
                    _tickNumber = 0;
                }

                // If nobody has called pause video, due to driver turning off, fire it now.
                if (onPauseVideo != null)
                {
                    Image image = null;
                    image = new Bitmap(_image);

                    try
                    {
                        onPauseVideo(this, image);
                    }
                    finally
                    {
                        // This will dispose of bitmap
                        image.Dispose();
                    }
                }
                else
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Starts the timer handle stepping.
        /// </summary>
        /// <param name="dueTime"></param>
        public void Start(int dueTime)
        {
            _showTick = false;
            _tickNumber = 0;
            Clear();
            // With an Owner, the owner paints through DoPaint, so only an unowned control
            // invalidates itself.
            if(DesignMode || Owner == null)
            {
                Invalidate();
            }
            lock(_thisLock)
            {
                // Only one timer may run. The first tick comes after dueTime ms, then every
                // TickSpeed ms; 50 ms with 18 ticks gives 0.9 s per revolution.
                _timer?.Dispose();
                // Set up the timer
                _timer = new System.Threading.Timer(_timerDelegate, this, dueTime, TickSpeed);
            }
        }

        /// <summary>
        /// Stops if for later restart.
        /// </summary>
        public void Stop()
        {
            // Frees both timer and image under the lock, so a tick already in DrawTick finds them
            // null and returns. The next Start rebuilds the image through Clear.
            lock(_thisLock)
            {
                if(_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }

                if(_image != null)
                {
                    _image.Dispose();
                    _image = null;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        public bool IsRunning
        {
            get { return (_timer != null); }
        }

        /// <summary>
        /// Gets or sets an image to display under the pause button.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set
            {
                // Null is ignored. A non-null image stops the animation and is owned from then on:
                // the previous one is disposed here, and this one by Stop or CreateImage.
                if (value != null)
                {
                    Stop();

                    lock (_thisLock)
                    {
                        if (_image != null) _image.Dispose();
                        _image = value;
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Draws the pause control.  Note, the edges aren't transparent yet.
        /// </summary>
        /// <param name="graphics">The nwewgraphics.</param>
        public void DoPaint(Graphics graphics)
        {
            lock (_thisLock)
            {
                if (_image == null) return;

                // Checked after the image test, so a null graphics passes silently while there is
                // no image.
                if (graphics == null)
                {
                    throw new ArgumentNullException("graphics");
                }


                // turn background color transparent
                ImageAttributes image_attributes = new ImageAttributes();
                // Pixels exactly equal to ColorKey are skipped, which leaves only the drawn
                // segments visible. The image is drawn at the offsets computed in CreateImage,
                // centring it.
                image_attributes.SetColorKey(ColorKey, ColorKey);

                var destRect = new Rectangle(_xPos, _yPos, _image.Width, _image.Height);

                // Draw to graphic
                graphics.DrawImage(_image, destRect, 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, image_attributes);
            }
        }

        /// <summary>Clears this instance.</summary>
        public virtual void Clear()
        {
            lock (_thisLock)
            {
                // If CreateImage leaves _image null because the size is zero, FromImage throws
                // ArgumentNullException. That derives from ArgumentException and is swallowed
                // here.
                try
                {
                    if (_image == null)
                    {
                        CreateImage();
                    }
                    using (Graphics g = Graphics.FromImage(_image))
                    {
                        try
                        {
                            g.Clear(ColorKey);
                        }
                        catch (System.Runtime.InteropServices.ExternalException)
                        {
                        }
                    }
                }
                catch (ArgumentException)
                {
                }
            }
        }


        /// <summary>
        /// Called when [tick].
        /// </summary>
        /// <param name="o">The o.</param>
        private void OnTick(object o)
        {
            DrawTick();
        }

        /// <summary>
        /// Creates the image.
        /// </summary>
        private void CreateImage()
        {
            int width, height;
            if (Owner != null)
            {
                width = Owner.ClientSize.Width;
                height = Owner.ClientSize.Height;
            }
            else
            {
                width = ClientSize.Width;
                height = ClientSize.Height;
            }

            // A zero-sized area keeps the previous image and positions.
            if(width <= 0 || height <= 0)
            {
                return;
            }

            // The circle fits the smaller side. At 234 by 185 the diameter is 185, the radius 92,
            // and the offsets are (25, 0); Factor 0.5 makes the diameter 92.
            if (height < width)
            {
                _diameter = height;
            }
            else
            {
                _diameter = width;
            }

            if (Factor != 1.0f)
            {
                _diameter = (int)(Factor * _diameter);
            }

            _radius = _diameter / 2;

            _xPos = (width / 2) - _radius;
            _yPos = (height / 2) - _radius;

            // Monitor locks are re-entrant, so calls from Clear, which already holds _thisLock, do
            // not deadlock.
            lock (_thisLock)
            {
                if(_image != null)
                {
                    _image.Dispose();
                }
                // Create an image the size of the control
                _image = new Bitmap(_diameter, _diameter);

                using (Graphics g = Graphics.FromImage(_image))
                {
                    try
                    {
                        g.Clear(ColorKey);
                    }
                    catch (ExternalException)
                    {
                    }
                }
            }
        }

        private void PauseVideoControl_SizeChanged(object sender, EventArgs e)
        {
            // Rebuilding clears any segments already drawn; they reappear as ticks continue.
            CreateImage();
            if(DesignMode || Owner == null)
            {
                Invalidate();
            }
        }

        private void PauseVideoControl_Paint(object sender, PaintEventArgs e)
        {
            // Outside the designer this control does not paint itself; an owner or subclass calls
            // DoPaint.
            if(DesignMode)
            {
                DoPaint(e.Graphics);
            }
        }
        
        #endregion
        
        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code to keep hide of the visual designer keep search tool away

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PauseVideoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "PauseVideoControl";
            this.Size = new System.Drawing.Size(234, 185);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PauseVideoControl_Paint);
            this.SizeChanged += new System.EventHandler(this.PauseVideoControl_SizeChanged);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }

}
