using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Administration.Controls.PropertyGrid
{
    /// <summary>
    /// Summary description for DoubleRange.
    /// </summary>
    public class DoubleRange : DoubleConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleRange"/> class.
        /// </summary>
        public DoubleRange()
        {
        }

        /// <summary>
        /// Generates the key.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        private static string GenerateKey(string category, string name)
        {
            // Two properties with the same category and display name produce one key and share a
            // single range entry.
            return category + "|;|" + name;
        }

		/// <summary>
		/// Immutable range for one property. A NaN Resolution means no step check, and a NaN
		/// Default means a cleared field becomes 0.
		/// </summary>
		private class RangeSpecification
		{
			public double Min { get; private set; }
			public double Max { get; private set; }
			public double Resolution { get; private set; }
			public double Default { get; private set; }
			public RangeSpecification(double min, double max, double resolution, double @default)
			{
				Min = min;
				Max = max;
				Resolution = resolution;
				Default = @default;
			}
		}

        /// <summary>
        /// Every DoubleRange instance shares this table, so each read and write takes its lock.
        /// </summary>
        private static Dictionary<string, RangeSpecification> tbl = new Dictionary<string, RangeSpecification>();
        /// <summary>
        /// Registers the range for property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <param name="resolution">The resolution.</param>
        public static void RegisterRangeForProperty(PropertySpec property, double minValue, double maxValue, double resolution, double @default)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            string key = DoubleRange.GenerateKey(property.Category, property.DisplayName);
            lock (tbl)
            {
                // The indexer replaces any earlier registration for the same key instead of
                // throwing.
                tbl[key] = new RangeSpecification(minValue, maxValue, resolution, @default);
            }
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides context information.</param>
        /// <param name="culture">A CultureInfo object.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
 
            string key = GenerateKey(context.PropertyDescriptor.Category, context.PropertyDescriptor.DisplayName);
			RangeSpecification r; // info for right property
            lock (tbl)
            {
                // The property must be registered before it is converted, or the indexer throws
                // KeyNotFoundException.
                r = tbl[key];
            }

            // If the spin control is cleared then use the default value (or 0 if there is none).
            if (value.ToString().Length == 0)
            {
				var d = 0d;
				if (!double.IsNaN(r.Default))
				{
					d = r.Default;
				}
				// The default is written with the culture that base.ConvertFrom parses with, so it
				// round-trips. It then passes the same range and step check as typed input.
				value = d.ToString(culture);
            }

			double result;
            // Try to convert the string to a double.
            try
            {
                result = (double)base.ConvertFrom(context, culture, value);
            }
            catch (Exception)
            {
				// Every parse failure becomes one formatted message that names the rejected text.
				throw new Exception(string.Format(culture, VideoOS.Administration.Controls.Properties.Forms.PropertyGridDoubleValueInvalidFormat, value));
			}

            // Check the number to see if it is within the range.
            if (result < r.Min || result > r.Max ||
                (!double.IsNaN(r.Resolution) && r.Resolution != 0.0 && !IsMultipleOfResolution(result - r.Min, r.Resolution))
            )
            {
	            string msg;
	            // Matches the step test above, so the message leaves out the step when the step is
	            // not checked.
	            if (double.IsNaN(r.Resolution) || r.Resolution == 0.0)
	            {
		            msg = string.Format(culture, VideoOS.Administration.Controls.Properties.Forms.PropertyGridDoubleValueInvalid, r.Min, r.Max);
	            }
	            else
	            {
		            msg = string.Format(culture, VideoOS.Administration.Controls.Properties.Forms.PropertyGridDoubleValueInvalidWithResolution, r.Min, r.Max, r.Resolution);
	            }
	            throw new Exception(msg);
			}
            // Return the converted value.
			return result;
        }

        /// <summary>
        /// The relative tolerance absorbs binary rounding. With Min 0 and Resolution 0.1, the value
        /// 0.3 gives 2.9999999999999996 steps. That is about 4e-16 from 3, well under the allowed
        /// 3e-9, so it is accepted.
        /// </summary>
        private static bool IsMultipleOfResolution(double offset, double resolution)
        {
            double steps = offset / resolution;
            return Math.Abs(steps - Math.Round(steps)) <= 1e-9 * Math.Max(1.0, Math.Abs(steps));
        }
    }
}
