namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Picker for integers
    /// </summary>
    public class PickerParameterInteger : PickerParameterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterInteger"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <param name="offset">The offset.</param>
        public PickerParameterInteger(string caption, int min, int max, int offset)
        {
            // The values are stored as given. Nothing checks that min is at most max or how offset
            // relates to them.
            Min = min;
            Max = max;
            Caption = caption;
            Offset = offset;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterInteger"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="description">The description. </param>
        public PickerParameterInteger(string caption, int min, int max, int offset, string description)
            : this(caption, min, max, offset)
        {
            // This overload leaves RangeDescription null.
            Description = description;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterInteger"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="description">The description.</param>
        /// <param name="rangeDescription">The range description.</param>
        public PickerParameterInteger(string caption, int min, int max, int offset, string description, string rangeDescription)
            : this(caption, min, max, offset)
        {
            // It chains to the four-argument constructor rather than the five-argument one, so
            // Description is set here directly.
            Description = description;
            RangeDescription = rangeDescription;
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets the min.
        /// </summary>
        /// <value>The min.</value>
        public int Min { get; private set; }

        /// <summary>
        /// Gets the max.
        /// </summary>
        /// <value>The max.</value>
        public int Max { get; private set; }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>The offset.</value>
        public int Offset { get; private set; }

        /// <summary>
        /// Gets the description of the entire picker, may be null.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; private set; }

        /// <summary>
        /// Gets a textual description of the min and max values, may be null.
        /// </summary>
        /// <value>The range description.</value>
        public string RangeDescription { get; private set; }
    }
}
