/*
 * Binds query text to IncludeQueryParameter or a subclass by calling T's constructor that takes
 * the raw string. Other source types go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    public class StringToIncludeQueryParameterConverter<T> : TypeConverter where T : IncludeQueryParameter {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            var strVal = value as string;
            if (strVal == null)
                return base.ConvertFrom(context, culture, value);
            
            // Activator finds the constructor at run time, so a subclass without a public string
            // constructor fails here, not at compile time.
            return Activator.CreateInstance(typeof(T), strVal);
        }
    }
}
