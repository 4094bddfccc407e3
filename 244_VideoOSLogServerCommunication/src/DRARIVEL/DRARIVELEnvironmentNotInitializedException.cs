/*
 * A serializable exception type that adds no data of its own; each constructor only forwards to
 * the matching Exception constructor.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.LogServer.Communication.DRARIVEL
{
    [Serializable]
    public class DRARIVELEnvironmentNotInitializedException : Exception
    {
        public DRARIVELEnvironmentNotInitializedException()
        {
        }
        public DRARIVELEnvironmentNotInitializedException(string message)
: base(message)
        {
        }
        public DRARIVELEnvironmentNotInitializedException(string message, Exception innerException)
: base(message, innerException)
        {
        }
        /// <summary>
        /// Serialization constructor, used to rebuild the exception when it is deserialized; no
        /// extra fields exist, so the base restores everything.
        /// </summary>
        protected DRARIVELEnvironmentNotInitializedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
: base(info, context)
        {
        }
    }
}
