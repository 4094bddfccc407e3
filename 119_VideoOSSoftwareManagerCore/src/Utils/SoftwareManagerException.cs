/*
 * Defines the exception hierarchy used by the Software Manager: one base type derived from
 * Exception and a set of subclasses, one per failure kind, so callers can catch the base type for
 * any of them or a subclass for a single case. Most subclasses only forward the standard message
 * and inner-exception constructors to the base. The two WMI exception types instead store a
 * numeric result code and build their Message from it on every read, mapping known codes to fixed
 * text and any other code to a bracketed "Unknown Failure" string.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SoftwareManager.Core.Utils
{
    /// <summary>
    /// Base class for all Software Manager exceptions
    /// </summary>
    public class SoftwareManagerException : Exception
    {
        /// <summary>
        /// The parameterless constructor leaves the base Exception to supply its default message
        /// text.
        /// </summary>
        public SoftwareManagerException() { }

        public SoftwareManagerException(string message) : base(message) { }

        public SoftwareManagerException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// It is protected, so only derived types, such as the package XML parsing exception below,
        /// can chain to it when an instance is deserialized.
        /// </summary>
        protected SoftwareManagerException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    }

    /// <summary>
    /// An exception thrown when trying to reboot the local host
    /// </summary>
    public class SoftwareManagerCannotRebootLocalhostException : SoftwareManagerException
    {
        /// <summary>
        /// It is a distinct type so that callers can handle a refused reboot of the local host
        /// apart from other Software Manager failures.
        /// </summary>
        public SoftwareManagerCannotRebootLocalhostException() { }

        public SoftwareManagerCannotRebootLocalhostException(string message) : base(message) { }

        public SoftwareManagerCannotRebootLocalhostException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exception thrown when the parameters used for an operation were invalid
    /// </summary>
    public class SoftwareManagerInvalidParametersException : SoftwareManagerException
    {
        public SoftwareManagerInvalidParametersException() { }

        public SoftwareManagerInvalidParametersException(string message) : base(message) { }

        public SoftwareManagerInvalidParametersException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exception thrown when someone performs a task with an invalid repository ID
    /// </summary>
    public class SoftwareManagerInvalidRepositoryIDException : SoftwareManagerException
    {
        public SoftwareManagerInvalidRepositoryIDException() { }

        public SoftwareManagerInvalidRepositoryIDException(string message) : base(message) { }

        public SoftwareManagerInvalidRepositoryIDException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exception thrown when someone performs a task with an invalid host ID
    /// </summary>
    public class SoftwareManagerInvalidHostIDException : SoftwareManagerException
    {
        public SoftwareManagerInvalidHostIDException() { }

        public SoftwareManagerInvalidHostIDException(string message) : base(message) { }

        public SoftwareManagerInvalidHostIDException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exception thrown when a file was expected to be present in a package but was not found
    /// </summary>
    public class SoftwareManagerMissingFileException : SoftwareManagerException
    {
        public SoftwareManagerMissingFileException() { }

        public SoftwareManagerMissingFileException(string message) : base(message) { }

        public SoftwareManagerMissingFileException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// The message is built from both values: missingFile "setup.exe" and packageName "Pkg"
        /// give "setup.exe does not exist in the package: Pkg". When two strings are passed, this
        /// overload is chosen rather than the message-only one.
        /// </summary>
        public SoftwareManagerMissingFileException(string missingFile, string packageName) : base(missingFile + " does not exist in the package: " + packageName) { }
    }

    /// <summary>
    /// An exception thrown when software is not installed
    /// </summary>
    public class SoftwareManagerNotInstalledException : SoftwareManagerException
    {
        public SoftwareManagerNotInstalledException() { }

        public SoftwareManagerNotInstalledException(string message) : base(message) { }

        public SoftwareManagerNotInstalledException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exception thrown when software is not trusted by the certificate
    /// </summary>
    public class SoftwareManagerTrustVerificationException : SoftwareManagerException
    {
        public SoftwareManagerTrustVerificationException() { }

        public SoftwareManagerTrustVerificationException(string message) : base(message) { }

        public SoftwareManagerTrustVerificationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exception thrown when parsing package.xml
    /// </summary>
    public class SoftwareManagerPackageXmlParsingException : SoftwareManagerException
    {
        public SoftwareManagerPackageXmlParsingException() { }

        public SoftwareManagerPackageXmlParsingException(string message) : base(message) { }

        public SoftwareManagerPackageXmlParsingException(string message, Exception innerException) : base(message, innerException) { }

        protected SoftwareManagerPackageXmlParsingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// A wrapper exception for generic WMI service errors
    /// </summary>
    public class SoftwareManagerWMIServiceException : SoftwareManagerException
    {
        /// <summary>
        /// This is the raw result code from the WMI service call. It is protected so derived types
        /// can set it, and it is the only input to the Message override below.
        /// </summary>
        protected int _errorCode;

        /// <summary>
        /// No message or inner exception is passed to the base, so the text callers see comes
        /// entirely from the Message override.
        /// </summary>
        public SoftwareManagerWMIServiceException(int errorCode)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Message reads the field directly, so overriding this virtual property in a subclass does
        /// not change the message text.
        /// </summary>
        public virtual int ErrorCode
        {
            get { return _errorCode; }
        }

        /// <summary>
        /// The text is recomputed on each read from the code. The mapped codes are the
        /// Win32_Service method return values, plus 200, which matches Constants.WMIError.NotFound
        /// for a service that does not exist.
        /// </summary>
        public override string Message
        {
            get
            {
                switch (_errorCode)
                {
                    case 0:
                        return "Success";

                    case 1:
                        return "Not Supported";

                    case 2:
                        return "Access Denied";

                    case 3:
                        return "Dependent Services Running";

                    case 4:
                        return "Invalid Service Control";

                    case 5:
                        return "Service Cannot Accept Control";

                    case 7:
                        return "Service Request timeout";

                    case 9:
                        return "Path Not Found";

                    case 10:
                        return "Service Already Running";

                    case 14:
                        return "Service Disabled";

                    case 15:
                        return "Service Logon Failure";

                    case 16:
                        return "Service Marked For Deletion";

                    case 19:
                        return "Status Duplicate Name";

                    case 20:
                        return "Status Invalid Name";

                    case 21:
                        return "Status Invalid Parameter";

                    case 22:
                        return "Status Invalid Service Account";

                    case 23:
                        return "Status Service Exists";
                    case 200:
                        return "Non existing service";
                    // Any unmapped code falls here and is shown with its number, so code 6 gives
                    // "[6] Unknown Failure".
                    default:
                        return string.Format("[{0}] Unknown Failure", _errorCode);
                }
            }
        }
    }

    /// <summary>
    /// An exception indicating an error causing and inability to access a process using the WMI service
    /// </summary>
    public class SoftwareManagerWMIProcessException : SoftwareManagerException
    {
        /// <summary>
        /// This is the raw result code from the WMI process call, and it is the only input to the
        /// Message override below.
        /// </summary>
        protected int _errorCode;

        /// <summary>
        /// As with the service exception, no message is passed to the base, so the Message override
        /// supplies all of the text.
        /// </summary>
        public SoftwareManagerWMIProcessException(int errorCode)
        {
            _errorCode = errorCode;
        }

        public virtual int ErrorCode
        {
            get { return _errorCode; }
        }

        /// <summary>
        /// This uses the same scheme as the service exception, but with the smaller set of codes
        /// that process operations report.
        /// </summary>
        public override string Message
        {
            get
            {
                switch (_errorCode)
                {
                    case 0:
                        return "Success";

                    case 2:
                        return "Access Denied";

                    case 3:
                        return "Insufficient Privilege";

                    case 9:
                        return "Path Not Found";

                    case 21:
                        return "Invalid Parameter";

                    // Code 8 has no text of its own and shares the default branch, so it reads
                    // "[8] Unknown Failure".
                    case 8:

                    default:
                        return string.Format("[{0}] Unknown Failure", _errorCode);
                }
            }
        }
    }
}
