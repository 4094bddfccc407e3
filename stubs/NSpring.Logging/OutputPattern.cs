// Stand-in for the NSpring logging library: the output pattern of the file and console loggers.
// Text outside braces is copied; "{name:options}" is replaced by an event property. Names: ts (the
// timestamp), ti (the thread id), levelName, msg. Options, separated by ';': "<n>w" pads to n
// characters, "uc"/"lc" change the case, "ra"/"ca" align right or centre (left is the default).
using System;
using System.Globalization;
using System.Text;

namespace NSpring.Logging
{
    internal sealed class OutputPattern
    {
        private readonly string _pattern;

        public OutputPattern(string pattern)
        {
            _pattern = pattern ?? throw new ArgumentNullException(nameof(pattern));
        }

        public string Format(LogEvent logEvent)
        {
            StringBuilder sb = new StringBuilder();
            int pos = 0;
            while (pos < _pattern.Length)
            {
                int open = _pattern.IndexOf('{', pos);
                int close = open < 0 ? -1 : _pattern.IndexOf('}', open);
                if (close < 0)
                {
                    sb.Append(_pattern, pos, _pattern.Length - pos);
                    break;
                }
                sb.Append(_pattern, pos, open - pos);
                string token = _pattern.Substring(open + 1, close - open - 1);
                string value = Evaluate(token, logEvent);
                sb.Append(value ?? _pattern.Substring(open, close - open + 1));
                pos = close + 1;
            }
            return sb.ToString();
        }

        private static string Evaluate(string token, LogEvent logEvent)
        {
            int colon = token.IndexOf(':');
            string name = colon < 0 ? token : token.Substring(0, colon);
            string value;
            switch (name)
            {
                case "ts":
                    value = logEvent.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fffzzz", CultureInfo.InvariantCulture);
                    break;
                case "ti":
                    value = logEvent.ThreadId?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
                    break;
                case "levelName":
                    value = logEvent.Level.Name;
                    break;
                case "msg":
                    value = logEvent.Message;
                    break;
                default:
                    return null;
            }
            if (colon < 0)
                return value;

            int width = 0;
            char align = 'l';
            foreach (string option in token.Substring(colon + 1).Split(';'))
            {
                string o = option.Trim();
                if (o == "uc")
                    value = value.ToUpperInvariant();
                else if (o == "lc")
                    value = value.ToLowerInvariant();
                else if (o == "ra" || o == "ca" || o == "la")
                    align = o[0];
                else if (o.EndsWith("w", StringComparison.Ordinal))
                    int.TryParse(o.Substring(0, o.Length - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out width);
            }
            if (value.Length >= width)
                return value;
            switch (align)
            {
                case 'r':
                    return value.PadLeft(width);
                case 'c':
                    return value.PadLeft(value.Length + (width - value.Length) / 2).PadRight(width);
                default:
                    return value.PadRight(width);
            }
        }
    }
}
