/*
 * Carries the recognition area, mask and plate height limits for a video source in two forms.
 * RecognitionSettings is a plain in-memory copy, and RecognitionSettingsItemConfig reads and
 * writes the same values through a string property dictionary via ItemConfigBase. ApplyAll fills
 * either from any IRecognitionSettings, which is how values move between the two. FixedMaskSize is
 * a constant 32 by 32 size in both and is never stored or copied.
 */
using System.Drawing;

namespace VideoOS.LPR.Common.Config
{
    public class RecognitionSettings : IRecognitionSettings
    {
        public RectangleF Area { get; set; }
        public byte[] Mask { get; set; }
        public Size MaskSize { get; set; }
        public float MaxHeight { get; set; }
        public float MinHeight { get; set; }
        public int Angle { get; set; }
        public bool Flipped { get; set; }
        public bool Inverted { get; set; }
        public Size FixedMaskSize => new Size(32, 32);

        public RecognitionSettings()
        {
        }

        public RecognitionSettings(IRecognitionSettings recognitionSettings)
        {
            // Throws ArgumentException, not ArgumentNullException, for null, since ApplyAll does
            // the check.
            ApplyAll(recognitionSettings);
        }

        public void ApplyAll(IRecognitionSettings recognitionSettings)
        {
            if (recognitionSettings == null)
                throw new System.ArgumentException("The parameter recognitionSettings should not be null");

            Area = recognitionSettings.Area;
            // Copies the array reference, so both objects share one mask buffer and edits to its
            // bytes show in both.
            Mask = recognitionSettings.Mask;
            MaskSize = recognitionSettings.MaskSize;
            MinHeight = recognitionSettings.MinHeight;
            MaxHeight = recognitionSettings.MaxHeight;
            Angle = recognitionSettings.Angle;
            Flipped = recognitionSettings.Flipped;
            Inverted = recognitionSettings.Inverted;
        }
    }

    public class RecognitionSettingsItemConfig : ItemConfigBase, IRecognitionSettings
    {
        /// <summary>
        /// Each nullable field caches its value after the first read. Later changes made directly
        /// to the dictionary by other code are not seen through this object.
        /// </summary>
        private RectangleF? _area;
        private byte[] _mask;
        private Size? _maskSize;
        private float? _minHeight;
        private float? _maxHeight;
        private int? _angle;
        private bool? _flipped;
        private bool? _inverted;

        public RectangleF Area
        {
            get
            {
                // When the key is absent, the default, here an empty rectangle, is returned and
                // cached.
                if (!_area.HasValue)
                    _area = GetProperty("Area", RectangleF.Empty);

                return _area.Value;
            }
            set
            {
                _area = value;
                SetProperty("Area", value);
            }
        }

        public byte[] Mask
        {
            get
            {
                // Tested for null rather than HasValue, so assigning null makes the next read
                // reload from the dictionary, falling back to an empty array.
                if (_mask == null)
                    _mask = GetProperty("Mask", new byte[] { });

                return _mask;
            }
            set
            {
                _mask = value;
                SetProperty("Mask", value);
            }
        }

        public Size MaskSize
        {
            get
            {
                if (!_maskSize.HasValue)
                    _maskSize = GetProperty("MaskSize", Size.Empty);

                return _maskSize.Value;
            }
            set
            {
                _maskSize = value;
                SetProperty("MaskSize", value);
            }
        }

        public float MinHeight
        {
            get
            {
                // MinHeight defaults to 0.1 and MaxHeight to 0.2 when the dictionary has no value.
                if (!_minHeight.HasValue)
                    _minHeight = GetProperty("MinHeight", 0.1f);

                return _minHeight.Value;
            }
            set
            {
                _minHeight = value;
                SetProperty("MinHeight", value);
            }
        }

        public float MaxHeight
        {
            get
            {
                if (!_maxHeight.HasValue)
                    _maxHeight = GetProperty("MaxHeight", 0.2f);

                return _maxHeight.Value;
            }
            set
            {
                _maxHeight = value;
                SetProperty("MaxHeight", value);
            }
        }

        public int Angle
        {
            get
            {
                if (!_angle.HasValue)
                    _angle = GetProperty("Angle", 0);

                return _angle.Value;
            }
            set
            {
                _angle = value;
                SetProperty("Angle", value);
            }
        }

        public bool Flipped
        {
            get
            {
                if (!_flipped.HasValue)
                    _flipped = GetProperty("Flipped", false);

                return _flipped.Value;
            }
            set
            {
                _flipped = value;
                SetProperty("Flipped", value);
            }
        }

        public bool Inverted
        {
            get
            {
                if (!_inverted.HasValue)
                    _inverted = GetProperty("Inverted", false);

                return _inverted.Value;
            }
            set
            {
                _inverted = value;
                SetProperty("Inverted", value);
            }
        }

        public Size FixedMaskSize => new Size(32, 32);

        /// <summary>
        /// Hands the dictionary and the prefix Settings_ to ItemConfigBase. No value is read until
        /// a getter runs.
        /// </summary>
        public RecognitionSettingsItemConfig(System.Collections.Generic.Dictionary<string, string> properties)
            : base(properties, "Settings_")
        {
        }

        /// <summary>
        /// Every assignment goes through a setter, so all eight values are written back to the
        /// property dictionary.
        /// </summary>
        public void ApplyAll(IRecognitionSettings recognitionSettings)
        {
            if (recognitionSettings == null)
                throw new System.ArgumentException("The parameter recognitionSettings should not be null");

            Area = recognitionSettings.Area;
            Mask = recognitionSettings.Mask;
            MaskSize = recognitionSettings.MaskSize;
            MinHeight = recognitionSettings.MinHeight;
            MaxHeight = recognitionSettings.MaxHeight;
            Angle = recognitionSettings.Angle;
            Flipped = recognitionSettings.Flipped;
            Inverted = recognitionSettings.Inverted;
        }
    }
}
