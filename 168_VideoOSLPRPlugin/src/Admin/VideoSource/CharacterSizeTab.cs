using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    /// <summary>
    /// Gets and sets the minimum and maximum expected height of a character in an image.
    /// </summary>
    public partial class CharacterSizeTab : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CharacterSizeTab"/> class.
        /// </summary>
        public CharacterSizeTab()
        {
            InitializeComponent();
            // The Image setter is not run during construction, so the missing-image hint is set
            // here.
            _helpLabel.Text = Resources.Strings.RecognitionSettings_ImageNotSet;
        }

        #endregion

        #region ConfigurationChanged Event

        internal event EventHandler ConfigurationChangedByUser;

        #endregion

        #region Get and Set Image

        /// <summary>
        /// Gets or sets the image that is displayed to the user.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Image Image
        {
            get
            {
                return platePictureBox.Image;
            }

            set
            {
                platePictureBox.Image = value;

                // Keeps the hint 3 pixels below the picture box each time an image is set.
                _helpLabel.Top = (platePictureBox.Top + platePictureBox.Height) + 3;
                if (value == null)
                {
                    _helpLabel.Text = Resources.Strings.RecognitionSettings_ImageNotSet;
                }
                else if (value.Width > platePictureBox.Width && value.Height > platePictureBox.Height)
                {
                    _helpLabel.Text = Resources.Strings.RecognitionSettings_PlateImageZoom;
                }
                else
                {
                    _helpLabel.Text = string.Empty;
                }
            }
        }

        #endregion
        #region Get and Set Angle

        /// <summary>
        /// Gets or sets the angle of the plate in the image.
        /// </summary>
        public float Angle
        {
            get
            {
                return platePictureBox.Angle;
            }

            set
            {
                platePictureBox.Angle = value;
            }
        }

        #endregion

        #region Get and Set Flipped

        /// <summary>
        /// Gets and sets whether the plate is flipped around its horizontal axis.
        /// </summary>
        /// <seealso cref="Inverted"/>
        [System.ComponentModel.DefaultValue(false)]
        public bool Flipped
        {
            get
            {
                return platePictureBox.Flipped;
            }

            set
            {
                platePictureBox.Flipped = value;
            }
        }

        #endregion

        #region Get and Set Inverted

        /// <summary>
        /// Gets and sets whether the plate is white on black.
        /// </summary>
        /// <seealso cref="Flipped"/>
        [System.ComponentModel.DefaultValue(false)]
        public bool Inverted
        {
            get
            {
                return platePictureBox.Inverted;
            }

            set
            {
                platePictureBox.Inverted = value;
            }
        }

        #endregion

        #region Get and Set PlateCenter

        /// <summary>
        /// Gets and sets the coordinate of the center of the plate.
        /// </summary>
        public PointF PlateCenter
        {
            get
            {
                return platePictureBox.PlateCenter;
            }

            set
            {
                platePictureBox.PlateCenter = value;
            }
        }
        #endregion
        #region  Get and Set Character Height

        /// <summary>
        /// Gets or sets the minimum height that characters can have.
        /// </summary>
        /// <remarks>
        /// Specified as a fraction of the height of an image.
        /// </remarks>
        [System.ComponentModel.DefaultValue(0.1f)]
        public float MinCharacterHeight
        {
            get
            {
                // Percent to fraction, for example 12.5 becomes 0.125.
                return (float)_characterSizeMinimumHeightNumericUpDown.Value / 100;
            }

            set
            {
                // Converts the fraction to the percent shown in the control, for example 0.125
                // becomes 12.5. Casting NaN or infinity to decimal throws OverflowException.
                decimal numeric_value = ((decimal)value) * 100;
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum,
                // so out-of-range input is clamped instead.
                if (numeric_value > _characterSizeMinimumHeightNumericUpDown.Maximum)
                {
                    numeric_value = _characterSizeMinimumHeightNumericUpDown.Maximum;
                }
                else if (numeric_value < _characterSizeMinimumHeightNumericUpDown.Minimum)
                {
                    numeric_value = _characterSizeMinimumHeightNumericUpDown.Minimum;
                }

                _characterSizeMinimumHeightNumericUpDown.Value = numeric_value;
                // ValueChanged is not raised when the value is unchanged, so the preview is
                // refreshed explicitly.
                UpdateCharacterHeight(_characterSizeMinimumHeightNumericUpDown, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The maximum height that characters can have.
        /// </summary>
        /// <remarks>
        /// Specified as a fraction of the height of an image.
        /// </remarks>
        [System.ComponentModel.DefaultValue(0.2f)]
        public float MaxCharacterHeight
        {
            get
            {
                return (float)_characterSizeMaximumHeightNumericUpDown.Value / 100;
            }

            set
            {
                decimal numeric_value = ((decimal)value) * 100;
                if (numeric_value > _characterSizeMaximumHeightNumericUpDown.Maximum)
                {
                    numeric_value = _characterSizeMaximumHeightNumericUpDown.Maximum;
                }
                else if (numeric_value < _characterSizeMaximumHeightNumericUpDown.Minimum)
                {
                    numeric_value = _characterSizeMaximumHeightNumericUpDown.Minimum;
                }

                _characterSizeMaximumHeightNumericUpDown.Value = numeric_value;
                UpdateCharacterHeight(_characterSizeMaximumHeightNumericUpDown, EventArgs.Empty);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// ValueChanged fires for any change to Value, including the ones made by the
        /// MinCharacterHeight and MaxCharacterHeight setters, so this also runs for those changes.
        /// </summary>
        void OnUserChange(object sender, EventArgs e)
        {
            NumericUpDown updown = sender as NumericUpDown;
            if (updown != null)
            {
                // Keeps minimum <= maximum by moving the other control to the value just entered.
                // For example, raising the minimum to 20 while the maximum is 15 sets the maximum
                // to 20. Setting the other control re-enters this handler. By then the values are
                // equal, so it stops there, but one edit can raise ConfigurationChangedByUser
                // twice.
                if (_characterSizeMinimumHeightNumericUpDown.Value > _characterSizeMaximumHeightNumericUpDown.Value)
                {
                    NumericUpDown otherUpDown = updown == _characterSizeMinimumHeightNumericUpDown ? _characterSizeMaximumHeightNumericUpDown : _characterSizeMinimumHeightNumericUpDown;
                    otherUpDown.Value = updown.Value;
                }
            }
            // Runs after the adjustment so the preview shows the sender's height last.
            UpdateCharacterHeight(sender, e);
            if (ConfigurationChangedByUser != null)
            {
                ConfigurationChangedByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// Also handles Enter, so focusing a field previews its height without changing any value.
        /// A sender that is not a NumericUpDown leaves the preview unchanged.
        /// </summary>
        void UpdateCharacterHeight(object sender, EventArgs e)
        {
            NumericUpDown updown = sender as NumericUpDown;
            if (updown != null)
            {
                platePictureBox.CharacterHeight = (float)updown.Value / 100;
                platePictureBox.RefreshPicture();
            }
        }
        #endregion
    }
}
