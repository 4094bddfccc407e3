/*
 * A serializable exception for a wrong project password, with the usual message, inner-exception
 * and serialization constructors.
 */
using System;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    [global::System.Serializable]
    public class ProjectPasswordWrongException : Exception
    {
        public ProjectPasswordWrongException() { }
        public ProjectPasswordWrongException(string message) : base(message) { }

        public ProjectPasswordWrongException(string message, Exception innerException)
            : base(message, innerException) { }
        protected ProjectPasswordWrongException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
