/*
 * Wraps a failure from the native AVI file and compressor calls in an exception that carries a raw
 * error code, a message for the user, or both. AviMessage turns the stored code into either a
 * symbolic error name or a readable sentence, and AviErrorCode gives the same code as plain
 * decimal text. None of the constructors pass text to the base Exception, so callers read
 * UserMessage and AviMessage instead.
 */
using System;
using System.Globalization;

namespace VideoOS.Utilities.AviManager
{
    /// <summary>
    /// Summary description for AviException.
    /// </summary>
    public class AviException : Exception
    {
        /// <summary>
        /// These are HRESULT-style values kept as uint. The code stored in this class is a signed
        /// int, so AviMessage casts it to uint before it can match any of these constants.
        /// </summary>
        private const uint AVI_ERROR_UNSUPPORTED = 0x80040065;
        private const uint AVI_ERROR_BADFORMAT = 0x80040066;
        private const uint AVI_ERROR_MEMORY = 0x80040067;
        private const uint AVI_ERROR_INTERNAL = 0x80040068;
        private const uint AVI_ERROR_BADFLAGS = 0x80040069;
        private const uint AVI_ERROR_BADPARAM = 0x8004006A;
        private const uint AVI_ERROR_BADSIZE = 0x8004006B;
        private const uint AVI_ERROR_BADHANDLE = 0x8004006C;
        private const uint AVI_ERROR_FILEREAD = 0x8004006D;
        private const uint AVI_ERROR_FILEWRITE = 0x8004006E;
        private const uint AVI_ERROR_FILEOPEN = 0x8004006F;
        private const uint AVI_ERROR_COMPRESSOR = 0x80040070;
        private const uint AVI_ERROR_NOCOMPRESSOR = 0x80040071;
        private const uint AVI_ERROR_READONLY = 0x80040072;
        private const uint AVI_ERROR_NODATA = 0x80040073;
        private const uint AVI_ERROR_BUFFERTOOSMALL = 0x80040074;
        private const uint AVI_ERROR_CANTCOMPRESS = 0x80040075;
        private const uint AVI_ERROR_USERABORT = 0x800400C6;
        private const uint AVI_ERROR_ERROR = 0x800400C7;
        private const uint AVI_ERROR_NOHANDLER = 0x80040154;

        /// <summary>
        /// Holds the code exactly as it was passed in. It stays 0 when the message-only constructor
        /// is used.
        /// </summary>
        private int aviErrorCode;
        /// <summary>
        /// Stays null when the code-only constructor is used.
        /// </summary>
        private string userMessage;
        /// <summary>
        /// Message for user
        /// </summary>
        public string UserMessage
        {
            get
            {
                return this.userMessage;
            }
        }
        /// <summary>
        /// Avi error message.
        /// </summary>
        public string AviErrorCode
        {
            get
            {
                // Returns signed decimal text, not hex. For example, a code with the bit pattern
                // 0x80040065 comes out as "-2147221403".
                return this.aviErrorCode.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Error in avi manager.
        /// </summary>
        public string AviMessage
        {
            get
            {
                // The cast keeps the bits and only changes how they are read. For example, the int
                // -2147221403 becomes 0x80040065 and matches AVI_ERROR_UNSUPPORTED, while the int
                // value itself could never equal these large unsigned constants.
                switch ((uint)this.aviErrorCode)
                {
                    // Most cases return only the symbolic error name. The file-access, format,
                    // memory and handler cases return a full sentence instead.
                    case AVI_ERROR_COMPRESSOR:
                        return "AVIERR_COMPRESSOR";
                    case AVI_ERROR_UNSUPPORTED:
                        return "AVIERR_UNSUPPORTED";	//The specified operation is unsupported on this system
                    case AVI_ERROR_BADPARAM:
                        return "AVIERR_BADPARAM"; //	One or more parameters are invalid 
                    case AVI_ERROR_INTERNAL:
                        return "AVIERR_INTERNAL";	//An internal error occurred
                    case AVI_ERROR_NOCOMPRESSOR:
                        return "AVIERR_NOCOMPRESSOR";	//A suitable compressor could not be obtained
                    case AVI_ERROR_READONLY:
                        return "AVIERR_READONLY";
                    case AVI_ERROR_FILEWRITE:
                        return "AVIERR_FILEWRITE";
                    case AVI_ERROR_BADFLAGS:
                        return "AVIERR_BADFLAGS";
                    case AVI_ERROR_BADHANDLE:
                        return "AVIERR_BADHANDLE";	//An invalid file handle was passed to a function
                    case AVI_ERROR_BADSIZE:
                        return "AVIERR_BADSIZE";
                    case AVI_ERROR_NODATA:
                        return "AVIERR_NODATA";	// A chunk requested with AVIStreamRead does not exist
                    case AVI_ERROR_BUFFERTOOSMALL:
                        return "AVIERR_BUFFERTOOSMALL";
                    case AVI_ERROR_CANTCOMPRESS:
                        return "AVIERR_CANTCOMPRESS";	//No installed handler can compress frames from the AVI stream
                    case AVI_ERROR_USERABORT:
                        return "AVIERR_USERABORT";
                    case AVI_ERROR_ERROR:
                        return "AVIERR_ERROR";
                    case AVI_ERROR_BADFORMAT:
                        // This is the case that matches AVI_ERROR_BADFORMAT.
                        return "The file couldn't be read, indicating a corrupt file or an unrecognized format.";
                    case AVI_ERROR_MEMORY:
                        return "The file could not be opened because of insufficient memory.";
                    case AVI_ERROR_FILEREAD:
                        return "A disk error occurred while reading the file.";
                    case AVI_ERROR_FILEOPEN:
                        return "A disk error occurred while opening the file.";
                    case AVI_ERROR_NOHANDLER:
                        // This is the case that matches AVI_ERROR_NOHANDLER, whose value falls
                        // outside the range of the other constants.
                        return "According to the registry, the type of file specified in AVIFileOpen does not have a handler to process it.";
                    default:
                        // Handles any code not listed above, including 0 from the message-only
                        // constructor, which gives "Error code: 0". The code is printed as signed
                        // decimal, the same way AviErrorCode shows it.
                        return string.Format(CultureInfo.InvariantCulture,"Error code: {0}", this.aviErrorCode);
                }
            }
        }

        /// <summary>
        ///  AviException constructor.
        /// </summary>
        /// <param name="errorCode">Avi error code.</param>
        /// <param name="userMessage">Message for user.</param>
        public AviException(int errorCode, string userMessage)
        {
            // Both values are stored so that either accessor can be read later.
            this.aviErrorCode = errorCode;
            this.userMessage = userMessage;
        }

        /// <summary>
        /// AviException constructor.
        /// </summary>
        /// <param name="errorCode">Avi error code.</param>
        public AviException(int errorCode)
        {
            // userMessage is left null, so UserMessage returns null.
            this.aviErrorCode = errorCode;
        }

        /// <summary>
        /// AviException constructor.
        /// </summary>
        /// <param name="userMessage">Message for user.</param>
        public AviException(string userMessage)
        {
            // aviErrorCode keeps its default of 0, so AviErrorCode returns "0".
            this.userMessage = userMessage;
        }
    }
}
