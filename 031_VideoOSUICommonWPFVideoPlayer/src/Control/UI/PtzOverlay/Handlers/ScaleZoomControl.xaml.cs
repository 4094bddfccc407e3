/*
 * A vertical scale that places a needle image according to a value, and reports the needle's
 * centre point. The needle keeps a fixed left offset, and only its top changes when Value changes.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PtzOverlay.Handlers
{
    /// <summary>
    /// Interaction logic for ScaleZoomControl.xaml
    /// </summary>
    public partial class ScaleZoomControl
    {
        #region Members

        /// <summary>
        /// Starting at int.MinValue makes the first assignment of any value in 0..1 differ, so the
        /// needle is positioned on first set.
        /// </summary>
        private double __value = int.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScaleZoomControl()
        {
            InitializeComponent();

            Canvas.SetLeft(_needleImage, 10);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The height of the scale
        /// </summary>
        public int ScaleHeight => 135;

        /// <summary>
        /// The current scale value [0.0..1.0].
        /// </summary>
        public double Value
        {
            get => __value;
            set
            {
                // Value passes through AdjustToBounds(0, 1) before use. Changes smaller than 1e-10
                // are treated as no change.
                value = value.AdjustToBounds(0, 1);
                if (System.Math.Abs(__value - value) > 0.0000000001)
                {
                    __value = value;
                    // The value 0 puts the needle centre near 149 and 1 near 14, over a 135-pixel
                    // scale. For example, value 0.5 with a needle 20 high gives top = (int)(149 -
                    // 67.5 - 10) = 71. Before layout, ActualHeight is 0 and the half-height term
                    // drops out.
                    var top = (int)(149d - ScaleHeight * __value - _needleImage.ActualHeight / 2d);
                    Canvas.SetTop(_needleImage, top);
                }
            }
        }

        #endregion

        #region Internal methods

        internal Point GetNeedleCenterOffset()
        {
            // The centre is the canvas left and top of the needle plus half its actual width and
            // height, so it depends on the last Value set and on layout having run.
            return new Point
            {
                X = Canvas.GetLeft(_needleImage) + _needleImage.ActualWidth / 2d,
                Y = Canvas.GetTop(_needleImage) + _needleImage.ActualHeight / 2d
            };
        }

        #endregion
    }
}
