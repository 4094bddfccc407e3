/*
 * Holds one diagnostic entry: a format and a level set at construction, and a value that can
 * change, with the formatted text cached until the value changes.
 */
namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    using System.Globalization;

    internal class VideoImageDiagnosticInfo
    {
        string _format;
        string _value;
        VideoDiagnosticInfoLevel _level;

        string _cachedToString;

        internal VideoImageDiagnosticInfo(string format, VideoDiagnosticInfoLevel level)
        {
            _format = format;
            _level = level;
        }

        internal VideoDiagnosticInfoLevel Level
        {
            get => _level;
            private set => _level = value;
        }

        /// <summary>
        /// Returns true only for a different value, and clears the cache so the next ToString
        /// formats again.
        /// </summary>
        public bool UpdateValue(string value)
        {
            if (_value != value)
            {
                _value = value;
                _cachedToString = null;
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            if (_cachedToString == null)
            {
                // Formats with the current culture; a null value appears as empty text.
                _cachedToString = string.Format(CultureInfo.CurrentCulture, _format, _value);
            }
            return _cachedToString;
        }
    }
}
