using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards
{
    /// <summary>
    /// Encapsulates a wizard page load exception
    /// </summary>
    [Serializable]
    public class WizardPageLoadException : Exception
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="message">The error message explaining why the exception was thrown.</param>
        /// <param name="innerException">The inner exception.</param>
        public WizardPageLoadException(string message, Exception innerException)
             :base(message, innerException)
        {
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="message">The error message explaining why the exception was thrown.</param>
        public WizardPageLoadException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public WizardPageLoadException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPageLoadException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The data that is required to serialize or deserialize an object.</param>
        /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
        protected WizardPageLoadException(SerializationInfo info, StreamingContext context)
            :base(info, context)
        {
        }
    }
}
