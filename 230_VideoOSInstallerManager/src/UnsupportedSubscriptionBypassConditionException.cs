/*
 * Declares a message-only exception type with the three usual constructors plus a protected
 * serialization constructor. It adds no state of its own, so everything it carries travels through
 * the base Exception.
 */
using System;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Exception that is thrown, when we wanna break execute conditions in SubscriptionPageBypass
    /// </summary>
    [Serializable]
    public class UnsupportedSubscriptionBypassConditionException : Exception
    {
        public UnsupportedSubscriptionBypassConditionException()
            : base() { }

        public UnsupportedSubscriptionBypassConditionException(string message)
            : base(message) { }

        public UnsupportedSubscriptionBypassConditionException(string message, Exception innerException)
            : base(message, innerException) { }

        protected UnsupportedSubscriptionBypassConditionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
