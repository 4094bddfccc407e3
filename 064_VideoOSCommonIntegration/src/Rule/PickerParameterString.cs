namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Picker for Strings
    /// </summary>
    public class PickerParameterString : PickerParameterBase
    {
        /// <summary>
        /// Gets a multiline String picker.
        /// </summary>
        /// <value>The Multiline String picker.</value>
        public static PickerParameterString MultilineString(string text)
        {
            // The box is 400 by 250, resizable and multiline. A maxLength of 0 is what the docs
            // call the infinite default.
            return new PickerParameterString(text, 400, 250, true, true, 0);
        }

        /// <summary>
        /// Gets a singeline string picker.
        /// </summary>
        /// <value>The searchable lookup single line picker.</value>
        public static PickerParameterString SingleLineString(string text)
        {
            // The box is 300 by 100, fixed size and single line, with no length limit (0).
            return new PickerParameterString(text, 300, 100, false, false, 0);
        }

        /// <summary>
        /// Gets a singeline string picker.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="maxLength">Maximum number characters allowed. Default is infinite.</param>
        /// <value>The searchable lookup single line picker.</value>
        public static PickerParameterString SingleLineString(string text, int maxLength)
        {
            // Same as the overload above, with a caller-given character limit.
            return new PickerParameterString(text, 300, 100, false, false, maxLength);
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; private set; }

        /// <summary>
        /// Gets max length
        /// Maximum number characters allowed. Default is infinite.
        /// </summary>
        /// <value>The max length.</value>
        public int MaxLength { get; private set; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width { get; private set; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PickerParameterString"/> is resize.
        /// </summary>
        /// <value><c>true</c> if resize; otherwise, <c>false</c>.</value>
        public bool Resize { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PickerParameterString"/> is multiline.
        /// </summary>
        /// <value><c>true</c> if multiline; otherwise, <c>false</c>.</value>
        public bool Multiline { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterString"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="resize">if set to <c>true</c> [resize].</param>
        /// <param name="multiline">if set to <c>true</c> [multiline].</param>
        /// <param name="maxLength">Maximum number characters allowed, when resize is set to false</param>
        public PickerParameterString(string text, int width, int height, bool resize, bool multiline, int maxLength)
        {
            // Nothing is validated. A width, height or maxLength that is negative is stored as
            // given.
            Text = text;
            MaxLength = maxLength;
            Width = width;
            Height = height;
            Resize = resize;
            Multiline = multiline;
        }

    }
}
