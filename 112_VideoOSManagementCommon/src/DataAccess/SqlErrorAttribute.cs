using System;

namespace VideoOS.Management.Common.DataAccess
{
    /// <summary>
    /// Attribute class that marks the SqlErrorException constructor that contains the Sql Error specific code
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, Inherited = false, AllowMultiple = true)]
    internal sealed class SqlErrorAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is true, so one constructor can carry several attributes and serve several
        /// SQL error codes.
        /// </summary>
        private readonly int _errorCode;

        /// <summary>
        /// Get the error code the constructor overload represents
        /// </summary>
        public int ErrorCode
        {
            get
            {
                return _errorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlErrorAttribute"/> class
        /// </summary>
        /// <param name="errorCode">
        /// The error Code.
        /// </param>
        public SqlErrorAttribute(int errorCode)
        {
            _errorCode = errorCode;
        }
    }
}
