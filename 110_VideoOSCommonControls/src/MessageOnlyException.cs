using System;

namespace VideoOS.Common.Controls
{
    /// <summary>Internal Exception that only serves to signal that a requested action was not executed - normally after showing related messages to the user.</summary>
    internal class MessageOnlyException : Exception
    {
        /// <summary>Constructor to help translating a normal Exception into a MessageOnlyException</summary>
        public MessageOnlyException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
