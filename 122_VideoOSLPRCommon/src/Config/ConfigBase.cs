/*
 * Reads and writes typed settings in a string-to-string dictionary, with each key formed by
 * putting a fixed prefix in front of it so that several groups of settings can share one
 * collection. Each GetProperty overload looks up the prefixed key and converts the stored text. It
 * returns the caller's default when the key is absent or, for most types, when the text does not
 * convert. Each SetProperty overload writes the matching text form, using the invariant culture
 * for numbers so values read back the same under any machine locale.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.LPR.Common.Config
{
    /// <summary>
    /// Wrapper/helper class for access to Item.Properties
    /// </summary>
    public class ConfigBase
    {
        /// <summary>
        /// Property prefix used, using Attribute name for objects, to distinguish different properties in a shared Properties collection
        /// </summary>
        private readonly string _keyPrefix;

        /// <summary>
        /// Access to raw properties
        /// </summary>
        public Dictionary<string, string> Properties { get; private set; }

        /// <summary>
        /// Base class constructor
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="keyPrefix"></param>
        internal ConfigBase(Dictionary<string, string> properties, string keyPrefix)
        {
            // Keeps the caller's dictionary itself rather than a copy, so setters write straight
            // into it and anything else holding the same dictionary sees the changes.
            Properties = properties;
            _keyPrefix = keyPrefix;
        }

        #region Properties access helpers

        /// <summary>
        /// Get property helper methods
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        internal virtual string GetProperty(string key, string defaultValue)
        {
            string propVal;
            // A key that exists returns its stored text as is, even when empty or null; only a
            // missing key yields the default.
            if (!Properties.TryGetValue(_keyPrefix + key, out propVal))
                propVal = defaultValue;
            return propVal;
        }

        internal virtual bool GetProperty(string key, bool defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            // Reassigning the default matters because a failed TryParse has already overwritten
            // propVal with false; bool.TryParse ignores case, so the "True" written by the setter
            // reads back.
            if (!Properties.TryGetValue(_keyPrefix + key, out propStr) ||
                !bool.TryParse(propStr, out propVal))
                propVal = defaultValue;
            return propVal;
        }
        internal virtual int GetProperty(string key, int defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            // NumberStyles.Integer with the invariant culture accepts "-42" or " 42 " but not
            // "1,000", which falls back to the default.
            if (!Properties.TryGetValue(_keyPrefix + key, out propStr) ||
                !int.TryParse(propStr, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out propVal))
                propVal = defaultValue;
            return propVal;
        }
        internal virtual float GetProperty(string key, float defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            // NumberStyles.Float with the invariant culture takes "." as the decimal point, so
            // "2.5" reads as 2.5 and "2,5" gives the default.
            if (!Properties.TryGetValue(_keyPrefix + key, out propStr) ||
                !float.TryParse(propStr, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out propVal))
                propVal = defaultValue;
            return propVal;
        }
        internal virtual System.Drawing.Size GetProperty(string key, System.Drawing.Size defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            if (!Properties.TryGetValue(_keyPrefix + key, out propStr))
                return propVal;

            // Expects the "Width,Height" text written by the Size setter, e.g. "640,480" becomes
            // Size(640, 480); any other part count or a non-integer part returns the default.
            var parts = propStr.Split(',');
            if (parts.Length == 2)
            {
                int x;
                int y;
                if (int.TryParse(parts[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out x) &&
                    int.TryParse(parts[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out y))
                    propVal = new System.Drawing.Size(x, y);
            }
            return propVal;
        }
        internal virtual System.Drawing.RectangleF GetProperty(string key, System.Drawing.RectangleF defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            if (!Properties.TryGetValue(_keyPrefix + key, out propStr))
                return propVal;

            // Needs exactly four invariant floats in X,Y,Width,Height order, e.g.
            // "0.1,0.2,0.5,0.5"; a wrong count or any bad part returns the default unchanged.
            var parts = propStr.Split(',');
            if (parts.Length == 4)
            {
                float x;
                float y;
                float width;
                float height;
                if (float.TryParse(parts[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out x) &&
                    float.TryParse(parts[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out y) &&
                    float.TryParse(parts[2], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out width) &&
                    float.TryParse(parts[3], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out height))
                    propVal = new System.Drawing.RectangleF(x, y, width, height);
            }
            return propVal;
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching all exceptions from DRARIVEL")]
        internal virtual FQID GetProperty(string key, FQID defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            if (Properties.TryGetValue(_keyPrefix + key, out propStr))
            {
                // Any exception from the FQID constructor is swallowed, so stored text it cannot
                // take yields the default.
                try
                {
                    propVal = new FQID(propStr);
                }
                catch
                {
                    //ignore
                }
            }
            return propVal;
        }
        internal virtual byte[] GetProperty(string key, byte[] defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            if (Properties.TryGetValue(_keyPrefix + key, out propStr))
            {
                // Only FormatException is caught, so malformed Base64 yields the default; the
                // empty string the setter writes for null decodes to an empty array.
                try
                {
                    propVal = Convert.FromBase64String(propStr);
                }
                catch (FormatException)
                {
                    //ignore
                }
            }
            return propVal;
        }

        internal virtual string[] GetProperty(string key, string[] defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            // A present key always produces an array: stored "" splits into one empty element, and
            // items are not trimmed, so "a, b" gives "a" and " b".
            if (Properties.TryGetValue(_keyPrefix + key, out propStr))
            {
                propVal = propStr.Split(',');
            }
            return propVal;
        }
        /// <summary>
        /// The setter writes "" for both null and empty arrays, and either one reads back as an
        /// empty array, not as the default.
        /// </summary>
        internal virtual Guid[] GetProperty(string key, Guid[] defaultValue)
        {
            var propVal = defaultValue;
            string propStr;
            if (Properties.TryGetValue(_keyPrefix + key, out propStr))
            {
                Guid guid;
                // Entries that fail to parse become Guid.Empty instead of being dropped, so for a
                // non-empty value the array length always equals the number of comma-separated parts.
                propVal = string.IsNullOrEmpty(propStr)
                    ? new Guid[0]
                    : new List<string>(propStr.Split(',')).ConvertAll(x => Guid.TryParse(x, out guid) ? guid : Guid.Empty).ToArray();
            }
            return propVal;
        }
        internal virtual void SetProperty(string key, string value)
        {
            // A null value stores the key with a null value instead of removing it, so the string
            // getter then returns null rather than its default.
            Properties[_keyPrefix + key] = value != null ? value : null;
        }

        internal virtual void SetProperty(string key, bool value)
        {
            Properties[_keyPrefix + key] = value.ToString(NumberFormatInfo.InvariantInfo);
        }
        internal virtual void SetProperty(string key, int value)
        {
            Properties[_keyPrefix + key] = value.ToString(NumberFormatInfo.InvariantInfo);
        }
        internal virtual void SetProperty(string key, float value)
        {
            // Keeps at most three decimals, so 0.12345f is stored as "0.123" and 2f as "2"; a
            // round trip through the getter drops finer digits.
            Properties[_keyPrefix + key] = value.ToString("0.###", NumberFormatInfo.InvariantInfo);
        }
        internal virtual void SetProperty(string key, System.Drawing.Size value)
        {
            Properties[_keyPrefix + key] = string.Format(NumberFormatInfo.InvariantInfo, "{0},{1}", value.Width, value.Height);
        }
        internal virtual void SetProperty(string key, System.Drawing.RectangleF value)
        {
            // Each field is rounded to three decimals like the float setter, e.g. X = 0.12345 is
            // written as "0.123".
            Properties[_keyPrefix + key] = string.Format(NumberFormatInfo.InvariantInfo, "{0:0.###},{1:0.###},{2:0.###},{3:0.###}", value.X, value.Y, value.Width, value.Height);
        }
        internal virtual void SetProperty(string key, FQID value)
        {
            // Casting to object makes the null test a reference check that bypasses any equality
            // operator FQID defines; null is written as an empty string.
            Properties[_keyPrefix + key] = (object)value != null ? value.ToXmlNode().OuterXml : string.Empty;
        }
        internal virtual void SetProperty(string key, byte[] value)
        {
            Properties[_keyPrefix + key] = value  != null ? Convert.ToBase64String(value) : string.Empty;
        }
        internal virtual void SetProperty(string key, string[] value)
        {
            // Elements are joined without escaping, so an element containing a comma comes back
            // from the getter as two elements.
            Properties[_keyPrefix + key] = value != null ? String.Join(",", value) : string.Empty;
        }
        internal virtual void SetProperty(string key, Guid[] value)
        {
            // Each Guid is written in its default hyphenated form and separated by commas, the
            // layout the Guid getter splits and parses.
            Properties[_keyPrefix + key] = value != null ? String.Join(",", value) : string.Empty;
        }
        #endregion
    }
}
