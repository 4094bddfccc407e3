/*
 * Lets FiltersByInt, FiltersByString and FiltersByDateTime bind from and to query strings through
 * their TypeConverter attributes. Reading goes through FiltersBy<TValue>.Parse, and writing
 * through Unparse.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    public class StringToFiltersByConverter<TFiltersBy, TValue> : TypeConverter where TFiltersBy : FiltersBy<TValue>, new()
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            var strVal = value as string;
            if (strVal == null)
                return base.ConvertFrom(context, culture, value);

            // Parse returns the base FiltersBy<TValue>, so its pairs are copied into a new
            // TFiltersBy to give the caller the attributed subclass. Errors from Parse propagate.
            var fiters = FiltersBy<TValue>.Parse(strVal);

            var result = new TFiltersBy();
            foreach (var pair in fiters)
                result.Add(pair.Key, pair.Value);

            return result;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            // The output string is chosen by the value's runtime type; a FiltersBy of any other
            // type falls through to the base converter.
            switch (value) {
                case FiltersByInt filtersByInt:
                    return filtersByInt.Unparse();
                case FiltersByString filtersByString:
                    return filtersByString.Unparse();
                case FiltersByDateTime filtersByDateTime:
                    return filtersByDateTime.Unparse();
                default:
                    return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }

    /// <summary>
    /// Each subclass exists so its attribute can name a converter closed over its own type and
    /// element type.
    /// </summary>
    [TypeConverter(typeof(StringToFiltersByConverter<FiltersByInt, int>))]
    public class FiltersByInt : FiltersBy<int> {
    }

    [TypeConverter(typeof(StringToFiltersByConverter<FiltersByString, string>))]
    public class FiltersByString : FiltersBy<string> {
    }

    [TypeConverter(typeof(StringToFiltersByConverter<FiltersByDateTime, System.DateTime>))]
    public class FiltersByDateTime : FiltersBy<System.DateTime> {
    }
}
