/*
 * Gives typed read and write access to a string-to-string property dictionary, with a fixed prefix
 * added to every key. Each GetProperty overload looks up prefix plus key and parses the stored
 * text into the requested type. It returns the caller's default when the key is absent or the text
 * does not parse. Each SetProperty overload writes the matching text form back into the same
 * dictionary. Numbers use the invariant culture. Size, RectangleF, PointF and the arrays are
 * stored as comma-separated lists. Floats are written rounded to three decimals, so a float read
 * back can differ from the one written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

using VideoOS.Platform;

namespace VideoOS.LPR.Common.Config
{
    public abstract class ItemConfigBase
    {
        /// <summary>
        /// Used only by the string[] reader, together with RemoveEmptyEntries.
        /// </summary>
        private static readonly char[] CommaSeparatorArray = { ',' };

        /// <summary>
        /// Prepended to every key by both getters and setters: with prefix "Cam1." the key "Zoom"
        /// is stored as "Cam1.Zoom". A null prefix concatenates as an empty string.
        /// </summary>
        private readonly string _keyPrefix;

        /// <summary>
        /// Holds the dictionary instance passed to the constructor, so every SetProperty write is
        /// visible to the caller and to any other holder of the same dictionary.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, string> Properties { get; private set; }

        /// <summary>
        /// Nothing is checked here; a null dictionary only fails, with a NullReferenceException, on
        /// the first get or set.
        /// </summary>
        protected ItemConfigBase(System.Collections.Generic.Dictionary<string, string> properties, string keyPrefix)
        {
            Properties = properties;
            _keyPrefix = keyPrefix;
        }

        protected virtual string GetProperty(string key, string defaultValue)
        {
            // Only a missing key gives the default; a stored empty string is returned as it is.
            if (!Properties.TryGetValue(_keyPrefix + key, out string result))
            {
                result = defaultValue;
            }

            return result;
        }

        protected virtual bool GetProperty(string key, bool defaultValue)
        {
            string valueString;
            // bool.TryParse accepts "True" or "false" in any letter case. Any other text, such as
            // "1", falls back to the default.
            if (!Properties.TryGetValue(_keyPrefix + key, out valueString) || !bool.TryParse(valueString, out bool result))
            {
                result = defaultValue;
            }

            return result;
        }

        protected virtual int GetProperty(string key, int defaultValue)
        {
            string valueString;
            // The Integer style allows surrounding whitespace and a leading sign but no group
            // separators, so "1,000" falls back to the default.
            if (!Properties.TryGetValue(_keyPrefix + key, out valueString) ||
                !int.TryParse(valueString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int result))
            {
                result = defaultValue;
            }

            return result;
        }

        protected virtual float GetProperty(string key, float defaultValue)
        {
            string valueString;
            // Parsing is invariant, so "1.5" reads as 1.5, while "1,5" fails and gives the
            // default.
            if (!Properties.TryGetValue(_keyPrefix + key, out valueString) ||
                !float.TryParse(valueString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float result))
            {
                result = defaultValue;
            }

            return result;
        }

        protected virtual Size GetProperty(string key, Size defaultValue)
        {
            string valueString;
            Size result = defaultValue;
            if (Properties.TryGetValue(_keyPrefix + key, out valueString))
            {
                // The text must be exactly "width,height". "640,480" gives Size(640, 480), but
                // "640;480" splits into one part and gives the default. A bad part discards both
                // values, so there is never a partial result.
                string[] values = valueString.Split(',');
                if (values.Length == 2 &&
                    int.TryParse(values[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int width) &&
                    int.TryParse(values[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int height))
                {
                    result = new Size(width, height);
                }
            }

            return result;
        }

        protected virtual RectangleF GetProperty(string key, RectangleF defaultValue)
        {
            string valueString;
            var result = defaultValue;
            if (Properties.TryGetValue(_keyPrefix + key, out valueString))
            {
                string[] values = valueString.Split(',');
                // Needs exactly four parts in the order x, y, width, height, for example
                // "0.1,0.2,0.5,0.5". Any missing or unparsable part returns the whole default.
                if (values.Length == 4 &&
                    float.TryParse(values[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float x) &&
                    float.TryParse(values[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float y) &&
                    float.TryParse(values[2], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float width) &&
                    float.TryParse(values[3], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float height))
                {
                    result = new RectangleF(x, y, width, height);
                }
            }

            return result;
        }

        protected virtual PointF GetProperty(string key, PointF defaultValue)
        {
            string valueString;
            PointF result = defaultValue;
            if (Properties.TryGetValue(_keyPrefix + key, out valueString))
            {
                string[] values = valueString.Split(',');
                // Needs exactly two parts, x then y, for example "0.25,0.75".
                if (values.Length == 2 &&
                    float.TryParse(values[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float x) &&
                    float.TryParse(values[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float y))
                {
                    result = new PointF(x, y);
                }
            }

            return result;
        }

        protected virtual FQID GetProperty(string key, FQID defaultValue)
        {
            string valueString;
            FQID result = defaultValue;
            if (Properties.TryGetValue(_keyPrefix + key, out valueString))
            {
                // Any exception thrown while constructing the FQID from the stored text is
                // swallowed, and the default is returned.
                try
                {
                    result = new FQID(valueString);
                }
                catch
                {
                    // ignored
                }
            }

            return result;
        }

        protected virtual byte[] GetProperty(string key, byte[] defaultValue)
        {
            string valueString;
            byte[] result = defaultValue;
            if (Properties.TryGetValue(_keyPrefix + key, out valueString))
            {
                try
                {
                    // Invalid base64 gives the default. An empty string decodes to an empty array
                    // rather than the default, and that is what the byte[] setter stores for null.
                    result = Convert.FromBase64String(valueString);
                }
                catch (FormatException)
                {
                    // Ignored
                }
            }

            return result;
        }

        protected virtual string[] GetProperty(string key, string[] defaultValue)
        {
            string valueString;
            string[] result = defaultValue;
            if (Properties.TryGetValue(_keyPrefix + key, out valueString))
            {
                // Empty entries are dropped and entries are not trimmed. "a,,b" gives ["a","b"],
                // "a, b" gives ["a"," b"], and an empty string gives an empty array rather than
                // the default.
                result = valueString.Split(CommaSeparatorArray, StringSplitOptions.RemoveEmptyEntries);
            }

            return result;
        }

        protected virtual Guid[] GetProperty(string key, Guid[] defaultValue)
        {
            string valueString;
            Guid[] result = defaultValue;
            if (Properties.TryGetValue(_keyPrefix + key, out valueString))
            {
                // Unlike the string[] reader, entries are not dropped: bad or empty ones become
                // Guid.Empty. A wholly empty string gives an empty array.
                result = string.IsNullOrEmpty(valueString)
                    ? new Guid[0]
                    : valueString.Split(',')
                    .ToList()
                    .ConvertAll(x => { return Guid.TryParse(x, out Guid guid) ? guid : Guid.Empty; })
                    .ToArray();
            }

            return result;
        }

        protected virtual void SetProperty(string key, string value)
        {
            // Overwrites any existing value under the prefixed key.
            Properties[_keyPrefix + key] = value;
        }

        protected virtual void SetProperty(string key, bool value)
        {
            // Writes "True" or "False", which the bool reader parses back.
            Properties[_keyPrefix + key] = value.ToString(NumberFormatInfo.InvariantInfo);
        }

        protected virtual void SetProperty(string key, int value)
        {
            Properties[_keyPrefix + key] = value.ToString(NumberFormatInfo.InvariantInfo);
        }

        protected virtual void SetProperty(string key, float value)
        {
            // "0.###" keeps at most three decimals and drops trailing zeros. For example, 1.23456
            // is stored as "1.235" and 2.0 as "2".
            Properties[_keyPrefix + key] = value.ToString("0.###", NumberFormatInfo.InvariantInfo);
        }

        protected virtual void SetProperty(string key, Size value)
        {
            // Stored as "width,height", which is the layout the Size reader expects.
            Properties[_keyPrefix + key] = string.Format(NumberFormatInfo.InvariantInfo, "{0},{1}", value.Width, value.Height);
        }

        protected virtual void SetProperty(string key, RectangleF value)
        {
            // Each component is rounded to three decimals in the same x,y,width,height order that
            // the RectangleF reader parses.
            Properties[_keyPrefix + key] = string.Format(NumberFormatInfo.InvariantInfo, "{0:0.###},{1:0.###},{2:0.###},{3:0.###}", value.X, value.Y, value.Width, value.Height);
        }

        protected virtual void SetProperty(string key, PointF value)
        {
            Properties[_keyPrefix + key] = string.Format(NumberFormatInfo.InvariantInfo, "{0:0.###},{1:0.###}", value.X, value.Y);
        }

        /// <summary>
        /// The FQID is stored as the outer XML of its XML node. A null value is stored as an empty
        /// string.
        /// </summary>
        protected virtual void SetProperty(string key, FQID value)
        {
            Properties[_keyPrefix + key] = value != null ? value.ToXmlNode().OuterXml : string.Empty;
        }

        protected virtual void SetProperty(string key, byte[] value)
        {
            // Null is stored as an empty string, which the byte[] reader returns as an empty
            // array.
            Properties[_keyPrefix + key] = value != null ? Convert.ToBase64String(value) : string.Empty;
        }

        protected virtual void SetProperty(string key, string[] value)
        {
            // Null is stored as an empty string, which reads back as an empty array. Entries that
            // are empty or contain commas do not come back as they were written.
            Properties[_keyPrefix + key] = value != null ? string.Join(",", value) : string.Empty;
        }

        protected virtual void SetProperty(string key, Guid[] value)
        {
            // Guids are joined in their default hyphenated form, which Guid.TryParse reads back.
            // Null is stored as an empty string, which reads back as an empty array.
            Properties[_keyPrefix + key] = value != null ? string.Join(",", value) : string.Empty;
        }
    }
}
