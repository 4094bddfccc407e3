/*
 * Carries the candidate profile name to handlers of the dialog's ValidateUIProfile event, and
 * defines the exception such a handler throws when the name is already taken. The dialog catches
 * that exception type alone and turns it into a warning message.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The name is set once in the constructor and exposed read-only, so handlers cannot change it.
    /// </summary>
    public class UIProfileEventArgs: EventArgs
    {
        private string managementClientProfileName;
        
        public UIProfileEventArgs(string name)
        {
            managementClientProfileName = name;
        }
        public string Name { get { return managementClientProfileName; } }
    }

    /// <summary>
    /// Besides the three standard constructors, the protected SerializationInfo constructor lets
    /// the Serializable exception be rebuilt when deserialized.
    /// </summary>
    [Serializable]
    public class ValidationManagementClientNameAlreadyExistException : Exception
    {
        public ValidationManagementClientNameAlreadyExistException()
            : base()
        { }

        public ValidationManagementClientNameAlreadyExistException(string message)
            : base(message)
        { }

        public ValidationManagementClientNameAlreadyExistException(string message, Exception innerException)
            : base(message, innerException)
        { }

        protected ValidationManagementClientNameAlreadyExistException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }
}
