using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Utilities.Dism
{
    /// <summary>
    /// Represents an exception thrown as result of a DISM operation.
    /// </summary>
    public class DismException : Exception
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DismException"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public DismException() { }

        /// <summary>
        /// Creates a new instance of the <see cref="DismException"/> class.
        /// </summary>
        public DismException(string message)
            : base(message) { }

        /// <summary>
        /// Creates a new instance of the <see cref="DismException"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public DismException(string message, Exception inner)
            : base(message, inner) { }
    }

}
