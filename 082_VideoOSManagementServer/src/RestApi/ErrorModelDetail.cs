using System;
using System.Globalization;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Provides error codes and description.
    /// </summary>
    public class ErrorModelDetail
    {
        private string _text = string.Empty;

        /// <summary>
        /// Gets or sets the error Key. Used to identify extra error description.
        /// </summary>
        public string Key { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                // A null text becomes empty, so Text never returns null.
                _text = value ?? "";

                // Trailing spaces are removed before trailing commas; a text ending in ", "
                // therefore loses both.
                _text = _text.TrimEnd(new char[] { ' ' }).TrimEnd(new char[] { ',' });

                try
                {
                    int index = _text.IndexOf('[');
                    // A '[' at position 0 is left alone, so a text that is itself an array is not
                    // converted.
                    if (index > 0) // index >0 means that the first [ is at least at position 1, so we will not convert the first item in the text,
                    {
                        _text = JsonUtilities.CheckConvertPath(_text);
                    }

                    index = _text.IndexOf("VMO", StringComparison.Ordinal);
                    // The index checks can run past the end of a short text; the resulting
                    // exception is caught below and replaces the message.
                    if (index >= 0 && 
                        Char.IsDigit(_text[index+3]) &&
                        Char.IsDigit(_text[index + 4])&&
                        Char.IsDigit(_text[index + 5])&&
                        Char.IsDigit(_text[index + 6])&&
                        Char.IsDigit(_text[index + 7]))
                    {
                        // Found errorcode so the format should be "<text>VMO<5 numbers>: <other text>"
                        // Convert to new format. 

                        string prefix = _text.Substring(0, index);
                        // For "Failed VMO12345: bad value", the code becomes "VMO12345" and the
                        // text becomes "Failed bad value".
                        string errorCode = _text.Substring(index, 8);
                        string postfix = _text.Substring(index + 8).Trim(new char[] {':',' '});

                        _text = prefix + postfix;
                        TextId = errorCode;
                    }
                }
                catch (Exception e)
                {
                    // Any parse failure replaces the original text, so the original message is
                    // lost.
                    _text = string.Format(CultureInfo.InvariantCulture, "Unable to process error message due to: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the textId. Used to look up a detailed error text in a language resource file.
        /// </summary>
        public string TextId { get; set; } = string.Empty;
    }
}
