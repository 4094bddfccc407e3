using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Internal
{
    /// <summary>
    /// Base of the LambdaConverterN classes: a one-way converter whose conversion is a function of
    /// N typed values. As an IMultiValueConverter it takes the first N values of the binding (a
    /// MultiBinding may carry more, only to make it convert again); as an IValueConverter it takes
    /// the single value. A value that is not of its type (null, DependencyProperty.UnsetValue while
    /// a binding is not resolved yet) is passed as the type's default.
    /// </summary>
    public abstract class LambdaConverterBase : IValueConverter, IMultiValueConverter
    {
        protected LambdaConverterBase(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The name given by the owner, which tells converters apart when debugging bindings.
        /// </summary>
        public string Name { get; }

        protected abstract int ArgumentCount { get; }

        protected abstract object Invoke(object[] values);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(new[] { value }, targetType, parameter, culture);
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var arguments = new object[ArgumentCount];
            if (values != null)
            {
                Array.Copy(values, arguments, Math.Min(values.Length, arguments.Length));
            }

            return Invoke(arguments);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(Name + " converts one way only.");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(Name + " converts one way only.");
        }

        protected static T Arg<T>(object value)
        {
            return value is T typedValue ? typedValue : default(T);
        }

        public override string ToString()
        {
            return Name ?? base.ToString();
        }
    }
}
