/*
 * Exception that carries the path of a help file that could not be opened and an online address to
 * offer instead, alongside the usual message and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Utilities.Help
{
    [Serializable]
    public class HelpManagerCannotOpenFileException : HelpManagerException
    {
        /// <summary>
        /// Path and name to help file
        /// </summary>
        public string HelpFileName { get; set; }

        /// <summary>
        /// Web page to find information online
        /// </summary>
        public string OnlineUri { get; set; }

        public HelpManagerCannotOpenFileException()
        {
        }

        public HelpManagerCannotOpenFileException(string message) : base(message)
        {
        }

        public HelpManagerCannotOpenFileException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; it only hands info and context to the base type, so
        /// HelpFileName and OnlineUri are not restored from serialized data here.
        /// </summary>
        protected HelpManagerCannotOpenFileException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
