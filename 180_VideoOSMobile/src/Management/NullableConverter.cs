namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Convert a string to a generic value type nullable.
    ///
    /// For a correct conversion the input string must follow the Int32.TryParse convention.
    ///
    /// Null values are converted to the null value of the generic type.
    /// </summary>
    public class NullableConverter<T> where T : struct
    {
        public delegate bool TryConvertion(string input, out T result);

        private readonly TryConvertion _convFunction;

        public NullableConverter(TryConvertion convFunction)
        {
            _convFunction = convFunction;
        }

        /// <summary>
        /// Any parse failure, including a null or empty input, gives null instead of throwing. This
        /// lets a stored blank mean "no value".
        /// </summary>
        public T? TryParse(string input)
        {
            T temp;

            if (_convFunction(input, out temp))
            {
                return temp;
            }

            return null;
        }
    }
}
