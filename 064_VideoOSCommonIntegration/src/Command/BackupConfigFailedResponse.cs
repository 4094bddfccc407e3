using System;
using System.Runtime.Serialization;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The BackupConfigFailedResponse class contains information.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class BackupConfigFailedResponse : CommonResponseBase
    {
        /// <summary>
        /// Only the UTF-8 text of the exception is serialized; the exception object itself is not
        /// part of the contract.
        /// </summary>
        [DataMember]
        private byte[] _exceptionBinary;
        /// <summary>
        /// No DataMember attribute, so this field is not carried across the wire and is rebuilt by
        /// the getter.
        /// </summary>
        private Exception _exception;

        /// <summary>
        /// Gets or sets the error code
        /// </summary>
        [DataMember]
        public BackupConfigError ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets an English error description, versions that does not have access to language resources uses this string
        /// </summary>
        [DataMember]
        public string EnglishErrorDescription { get; set; }

        /// <summary>
        /// Gets the list of parameters supporting the error
        /// </summary>
        [DataMember]
        public string[] ErrorParameters { get; private set; }

        /// <summary>
        /// Gets or sets a corresponding server side exception - if any. The exception is carried as its text.
        /// </summary>
        public Exception ServerException
        {
            get
            {
                // No stored text means no server exception, so null is returned.
                if (_exceptionBinary == null)
                    return null;

                // Every read builds a new plain Exception from the text, so the original type,
                // stack and inner exceptions are lost and two reads give different instances.
                _exception = new Exception(Encoding.UTF8.GetString(_exceptionBinary));
                return _exception;
            }
            set
            {
                // Clearing first ensures that assigning null leaves no stale text from an earlier
                // exception.
                _exceptionBinary = null;
                _exception = value;
                if (_exception == null)
                    return;

                // ToString keeps type, message and stack trace as one string, which is all that
                // survives the round trip.
                _exceptionBinary = Encoding.UTF8.GetBytes(_exception.ToString());
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupConfigFailedResponse"/> class.
        /// </summary>
        /// <param name="errorCode">The error code</param>
        /// <param name="englishErrorDescription">The error message in English</param>
        /// <param name="errorParameters">A list of parameters passed</param>
        /// <param name="serverException">An optional server side exception</param>
        public BackupConfigFailedResponse(BackupConfigError errorCode, string englishErrorDescription, IList<string> errorParameters, Exception serverException)
        {
            ErrorCode = errorCode;
            EnglishErrorDescription = englishErrorDescription;
            // A null parameter list becomes an empty array so ErrorParameters is never null.
            if (errorParameters == null)
            {
                ErrorParameters = new string[0];
            }
            else
            {
                ErrorParameters = errorParameters.ToArray();
            }
            // Assigned through the property so the exception is turned into its serialized text.
            ServerException = serverException;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Only the type name is printed; the error code and description stay out of this
            // string.
            return GetType().Name;
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
