/*
 * Exception that carries a RetryType, read back through RType; it sets no message or inner
 * exception.
 */
using System;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    public class RetryException : Exception
    {
        private RetryType _type;

        public RetryException(RetryType type)
        {
            _type = type;
        }

        public RetryType RType
        {
            get { return _type; }
        }
    }
}
