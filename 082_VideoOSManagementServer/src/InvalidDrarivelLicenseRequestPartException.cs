using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the request part with the json webtoken is not valid/correct.
    /// </summary>
    [Serializable]
    public class InvalidDrarivelLicenseRequestPartException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The default error code is fixed per exception type, so clients can identify the
            // failure by number without parsing the localized message text.
            get {
                // This code and the VMO65007 resource used in FormatMessage belong together;
                // change them as a pair.
                return 65007;
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidDrarivelLicenseRequestPartException"/>.
        /// </summary>
        public InvalidDrarivelLicenseRequestPartException(string message) : base(FormatMessage(message))
        {
            // The raw message is also stored as parameter 0, named "Message", so a receiver can
            // rebuild the text in another language from the resource and its parameters. Only the
            // pre-formatted text is passed to the base constructor.
            MessageParameters.Add(0, new MessageParameter(0, "Message", message));
        }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected InvalidDrarivelLicenseRequestPartException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidDrarivelLicenseRequestPartException"/>.
        /// </summary>
        public InvalidDrarivelLicenseRequestPartException(string message, Exception ex)
            : base(FormatMessage(message), ex)
        {
            // This stores the same parameter 0 as the one-argument constructor, so both
            // constructors expose an identical parameter set.
            MessageParameters.Add(0, new MessageParameter(0, "Message", message));
        }

        /// <summary>
        /// This inserts the caller's text into the VMO65007 template. For example, a template of
        /// "Invalid part: {0}" with the message "bad token" gives "Invalid part: bad token".
        /// </summary>
        private static String FormatMessage(String message)
        {
            // InvariantCulture keeps the formatting independent of the server thread's culture. If
            // the template has no {0} placeholder, the message is dropped from the text.
            return string.Format( System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65007, message);
        }
    }
}
