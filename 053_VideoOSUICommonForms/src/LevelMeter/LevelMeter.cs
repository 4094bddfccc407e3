/*
 * Draws a horizontal bar meter inside a panel that fills the control, with a caption centered on
 * top. Value, DisplayText and LevelMeterBackgroundColor each store their input and invalidate the
 * panel, so the next Paint of the panel redraws the bars from the stored value and the caption.
 * Changing ForeColor swaps the brush used for the caption.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.UI.Common.Forms.LevelMeter
{
    [Description("Level meter"), DefaultProperty("DisplayText")]
    public partial class LevelMeter : UserControl
    {
        /// <summary>
        /// Fill brush for the bars; LevelMeterBackgroundColor reads and replaces it.
        /// </summary>
        private Brush _levelMeterBrush = Brushes.Green;

        private Brush _foregroundBrush = Brushes.White;

        /// <summary>
        /// Left and Top place the first bar; Right trims the last bar; Bottom shortens every bar's
        /// height.
        /// </summary>
        private readonly Padding _levelMeterPadding = new Padding(1, 1, 3, 4);

        private const int _spaceBetweenBars = 2;
        private const int _widthOfBars = 3;
        /// <summary>
        /// Bars start every 5 pixels: 3 pixels of bar followed by a 2 pixel gap.
        /// </summary>
        private const int _offsetNext = _spaceBetweenBars+_widthOfBars;

        #region New API

        private int _levelValue;
        [Browsable(true)]
        public int Value
        {
            get
            {
                return _levelValue;
            }
            // Input is clamped to 0..100, so -5 stores 0 and 250 stores 100.
            set
            {
                if (value < 0)
                {
                    _levelValue = 0;
                }
                else if (value > 100)
                {
                    _levelValue = 100;
                }
                else
                {
                    _levelValue = value;
                }
                _levelMeterPanel.Invalidate();
            }
        }

        private string _text;
        [Browsable(true)]
        public string DisplayText
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                _levelMeterPanel.Invalidate();
            }
        }


        [Browsable(true)]
        public Color LevelMeterBackgroundColor
        {
            // Reads the color back by casting the current brush to SolidBrush.
            get
            {
                return ((SolidBrush)_levelMeterBrush).Color;
            }
            set
            {
                _levelMeterBrush = new SolidBrush(value);
                _levelMeterPanel.Invalidate();
            }
        }
 
 
        #endregion
        
        private Font _font;
        private StringFormat _stringFormat;
        private Rectangle _textRectangle;

        /// <summary>
        /// Initialize only sets up the font, text format and event handler; the property setters
        /// need _levelMeterPanel, which exists only after InitializeComponent.
        /// </summary>
        public LevelMeter()
        {
            Initialize();
            InitializeComponent();
            _textRectangle = new Rectangle(0, 0, Width, Height);
        }

        private void Initialize()
        {
            _font = new Font("Microsoft Sans Serif", 8.25f);
            _stringFormat = new StringFormat();

            _stringFormat.Alignment = StringAlignment.Center;
            _stringFormat.LineAlignment = StringAlignment.Center;

            ForeColorChanged += new EventHandler(LevelMeter_ForeColorChanged);
        }

        private void LevelMeter_ForeColorChanged(object sender, EventArgs e)
        {
            _foregroundBrush = new SolidBrush(ForeColor);
        }

        private void levelMeterPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            int current; // x position of last drawn bar
            int currentWidth; // width of last drawn bar - changes when we get to the end

            // we should draw a bar each 5th pixel - and we should reduce last bar
            // if we do not have room for the full bar
            for (current = _levelMeterPadding.Left; current < (Width * _levelValue) / 100; current = current + _offsetNext)
            {
                currentWidth = _widthOfBars;

                // A bar that would reach into the right padding is narrowed to the space left
                // before it.
                if ((current + _widthOfBars + _levelMeterPadding.Right) > (Width))
                {
                    currentWidth = Width - (current + _levelMeterPadding.Right);
                }

                g.FillRectangle(_levelMeterBrush, current, _levelMeterPadding.Top, currentWidth, this.Height - _levelMeterPadding.Bottom);
            }   
 
            // Rebuilt on every paint so the caption stays centered after the control is resized.
            _textRectangle = new Rectangle(0, 0, Width, Height);
            e.Graphics.DrawString(_text, _font, _foregroundBrush, _textRectangle, _stringFormat);
            
        }
    }
}
