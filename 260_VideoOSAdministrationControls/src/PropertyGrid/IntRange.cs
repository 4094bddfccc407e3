using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Administration.Controls.PropertyGrid
{
    /// <summary>
    /// Summary description for IntRange.
    /// </summary>
    public class IntRange : Int32Converter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntRange"/> class.
        /// </summary>
        public IntRange()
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
		/// Immutable range for one property. Resolution is the step size, counted from Min.
		/// </summary>
		private class RangeSpecification
		{
			public int Min { get; private set; }
			public int Max { get; private set; }
			public int Resolution { get; private set; }
			public int Default { get; private set; }
			public RangeSpecification(int min, int max, int resolution, int @default)
			{
				Min = min;
				Max = max;
				Resolution = resolution;
				Default = @default;
			}
		}

        /// <summary>
        /// Every IntRange instance shares this table, so each read and write takes its lock.
        /// </summary>
        private static Dictionary<string, RangeSpecification> tbl = new Dictionary<string, RangeSpecification>();
        /// <summary>
        /// Registers the range for property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <param name="resolution">The resolution.</param>
        public static void RegisterRangeForProperty(PropertySpec property, int minValue, int maxValue, int resolution, int @default)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            string key = IntRange.GenerateKey(property.Category, property.DisplayName);
            lock (tbl)
            {
                // The indexer replaces any earlier registration for the same key.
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
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
 
            string key = IntRange.GenerateKey(context.PropertyDescriptor.Category, context.PropertyDescriptor.DisplayName);
			RangeSpecification r; // info for right property
            lock (tbl)
            {
                // The property must be registered before it is converted, or the indexer throws
                // KeyNotFoundException.
                r = tbl[key];
            }

            // If the spin control is cleared then use the default value.
            if (value.ToString().Length == 0)
            {
                // The default is parsed and range-checked like typed input, so a default outside
                // the range or off the step is rejected.
                value = r.Default.ToString(culture);
            }
			int result;
            // Try to convert the string to an integer.
            try
            {
				result = (int)base.ConvertFrom(context, culture, value);
            }
            catch (Exception)
            {
	            throw new Exception(string.Format(VideoOS.Administration.Controls.Properties.Forms.PropertyGridIntValueInvalidFormat, value));
            }

            // Check the number to see if it is within the range.
			if (result < r.Min || result > r.Max || (result - r.Min) % r.Resolution != 0)
            {
	            string msg;
	            // A step of 1 adds nothing beyond the bounds, so the shorter message is used.
	            if (r.Resolution == 1)
	            {
		            msg = string.Format(culture, VideoOS.Administration.Controls.Properties.Forms.PropertyGridIntValueInvalid, r.Min, r.Max);
	            }
	            else
	            {
		            msg = string.Format(culture, VideoOS.Administration.Controls.Properties.Forms.PropertyGridIntValueInvalidWithResolution, r.Min, r.Max,r.Resolution);
	            }
	            throw new Exception(msg);
	        }
            // Return the converted value.
			return result;
        }
    }
}
