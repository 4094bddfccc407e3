using System;
using System.Collections.Generic;

namespace VideoOS.SCH.Base
{
    /// <summary>
    /// The exception that is thrown on Service Channel related errors.  
    /// </summary>
    public class ServiceChannelException : Exception
    {
        /// <summary>
        /// Set by Logger.Log after the exception is written, so callers can avoid logging it twice.
        /// </summary>
        public bool Logged { get; set; }

        #region Error number

        /// <summary>
        /// This class holds information about the error number and the error description (message) 
        /// </summary>
        public class ErrorItem
        {
            public ErrorItem(int errorNumber, string errorDescription)
            {
                this.ErrorNumber = errorNumber;
                this.ErrorDescription = errorDescription;
            }
            public int ErrorNumber { get; set; }
            public string ErrorDescription { get; set; }
        }
        
        /// <summary>
        /// A list over error items. Normally only a single error item is held, but the list can 
        /// hold several error items, each with an error number and a description. 
        /// The item at index 0 holds the error number that is reported in the message.
        /// </summary>
        public List<ErrorItem> Errors = new List<ErrorItem>();
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class.
        /// </summary>
        public ServiceChannelException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ServiceChannelException(string message)
            : base(message)
        {
        }

        public ServiceChannelException(int errorCode)
            : base()
        {
            // The numeric constructors store no description, so Message shows only the number for
            // them.
            Errors.Add(new ErrorItem(errorCode, null));
        }

        public ServiceChannelException(int errorCode, string message)
            : base(message)
        {
            Errors.Add(new ErrorItem(errorCode, null));
        }

        public ServiceChannelException(int errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            Errors.Add(new ErrorItem(errorCode, null));
        }

        public ServiceChannelException(string message, List<ErrorItem> errors, Exception innerException)
            : base(message, innerException)
        {
            // The list is used as given; passing null makes Message and Logger.Log throw when they
            // read Errors.Count.
            Errors = errors;
        }

        /// <summary>
        /// Combines the base message with the first error item. Example: base "Timeout" and error
        /// 42 with no description give "Timeout" + newline + "Service Channel error number: 42".
        /// </summary>
        public override string Message
        {
            get
            {
                string errorText = null;
                if (Errors.Count > 0)
                {
                    errorText = "Service Channel error number: " + Errors[0].ErrorNumber;
                    if (!string.IsNullOrEmpty(Errors[0].ErrorDescription))
                        errorText += " [" + Errors[0].ErrorDescription + "]";
                }
                // With no base message the result is only the error text, which is null when
                // Errors is empty.
                if (string.IsNullOrEmpty(base.Message))
                    return errorText;
                else if (errorText == null)
                    return base.Message;
                else
                    return base.Message + Environment.NewLine + errorText;
            }
        }
    }
}
