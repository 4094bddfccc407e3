using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
    /// <summary>
    /// Represents errors encountered in any of the admin subsystems.
    /// </summary>
    /// 
    /// <remarks>
    /// See 
    /// <a href="http://msdn.microsoft.com/en-us/library/system.exception(VS.80).aspx">System.Exception</a>
    /// for remarks concerning serializable types.
    /// </remarks>
    [Serializable()]
    public abstract class AdministrationSubsystemException : Exception
    {
        /// <summary>
        /// Representes errors in an administration subsystem.
        /// </summary>
        protected AdministrationSubsystemException() : base() { }

        /// <summary>
        /// Represents errors in an administration subsystem.
        /// </summary>
        protected AdministrationSubsystemException(string message) : base(message) { }

        /// <summary>
        /// Represents errors in an administration subsystem.
        /// </summary>
        protected AdministrationSubsystemException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Exception that can be thrown from any subsystem in the administration control.
        /// </summary>
        protected AdministrationSubsystemException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
