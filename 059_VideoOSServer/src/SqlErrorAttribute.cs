using System;

namespace VideoOS.Server
{
    /// <summary>
    /// Custom attribute definition for SQL errors
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, Inherited = false, AllowMultiple = true)]
    sealed class SqlErrorAttribute : Attribute
    {
        /// <summary>
        /// Each error number may appear on only one constructor across the scanned assembly,
        /// because the registry adds numbers with Dictionary.Add.
        /// </summary>
        private readonly int _errorCode;

        /// <summary>
        /// The error code connected with the defined custom attribute.
        /// </summary>
        public int ErrorCode => _errorCode;

        /// <summary>
        /// Defines a custom attribute connected with an error code.
        /// </summary>
        /// <param name="errorCode">A numerical representation of the specific error.</param>
        public SqlErrorAttribute(int errorCode)
        {
            // The value is matched against DatabaseError.Number when a database exception is
            // translated.
            _errorCode = errorCode;
        }
    }
}
