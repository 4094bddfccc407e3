using System;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// This attribute is used to map an error reason to a specific exception
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class MapCommandExceptionAttribute : Attribute
    {
        private string _errorReason;

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandExceptionAttribute"/>.
        /// </summary>
        /// <param name="errorReason">The error reason string</param>
        public MapCommandExceptionAttribute(string errorReason)
        {
            // Stored unchecked. Each exception type's attribute string is expected to equal the
            // ErrorReason its constructors pass, for example "ItemNotFound" with
            // MapCommandErrorReason.ItemNotFound.
            _errorReason = errorReason;
        }

        /// <summary>
        /// The error reason string
        /// </summary>
        public string ErrorReason
        {
            get { return _errorReason; }
        }
    }
}
