using System;
using System.Globalization;

namespace VideoOS.Shared.Avi
{
	/// <summary>
	/// Exception class thrown by <c>Avi</c> classes.
	/// </summary>
	public class AviException : Exception 
	{
		int aviErrorCode;
		string userMessage;

		/// <summary>
		/// Returns a message that can be shown to the user.
		/// </summary>
		public string UserMessage
		{
			get
			{
				return userMessage;
			}
		}

		/// <summary>
		/// Return error number as a string. See also <see cref="AviMessage"/>.
		/// </summary>
		public string AviErrorCode
		{
			get
			{
				// Invariant culture keeps the digits and minus sign independent of the user's
				// locale.
				return aviErrorCode.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Return error message from Windows for the error code. See also <see cref="AviErrorCode"/>.
		/// </summary>
		public string AviMessage
		{
			get
			{
				switch (aviErrorCode)
				{
					// The HRESULT values exceed int.MaxValue, so each long literal is narrowed
					// with unchecked to a negative int constant, as case labels require. Without
					// unchecked this does not compile.
					case unchecked((int)0x80040065l):
						return "AVIERR_UNSUPPORTED";
					case unchecked((int)0x80040068l):
						return "AVIERR_INTERNAL";
					case unchecked((int)0x80040069l):
						return "AVIERR_BADFLAGS";
					case unchecked((int)0x8004006Al):
						return "AVIERR_BADPARAM";
					case unchecked((int)0x8004006Bl):
						return "AVIERR_BADSIZE";
					case unchecked((int)0x8004006Cl):
						return "AVIERR_BADHANDLE";
					case unchecked((int)0x8004006El):
						return "AVIERR_FILEWRITE";
					case unchecked((int)0x80040070l):
						return "AVIERR_COMPRESSOR";
					case unchecked((int)0x80040071l):
						return "AVIERR_NOCOMPRESSOR";
					case unchecked((int)0x80040072l):
						return "AVIERR_READONLY";
					case unchecked((int)0x80040073l):
						return "AVIERR_NODATA";
					case unchecked((int)0x80040074l):
						return "AVIERR_BUFFERTOOSMALL";
					case unchecked((int)0x80040075l):
						return "AVIERR_CANTCOMPRESS";
					case unchecked((int)0x800400C6l):
						return "AVIERR_USERABORT";
					case unchecked((int)0x800400C7l):
						return "AVIERR_ERROR";
					
					// These codes map to readable sentences, while the cases above return only the
					// symbolic AVIERR name.
					case unchecked((int)0x80040066l):
						return "The file couldn't be read, indicating a corrupt file or an unrecognized format.";
					case unchecked((int)0x80040067l):
						return "The file could not be opened because of insufficient memory.";
					case unchecked((int)0x8004006Dl):
						return "A disk error occurred while reading the file.";
					case unchecked((int)0x8004006Fl):
						return "A disk error occurred while opening the file.";
					case unchecked((int)0x80040154l):
						return "According to the registry, the type of file specified in AVIFileOpen does not have a handler to process it.";
				}
				// Unlisted codes print as signed decimal, so 0x80040065 would read "Error code:
				// -2147221403".
				return String.Format(CultureInfo.InvariantCulture, "Error code: {0}", aviErrorCode);
			}
		}

		/// <summary>
		/// Create an instance of AviException.
		/// </summary>
		/// <param name="errorCode">The AVI error code.</param>
		/// <param name="userMessage">Message to user.</param>
		public AviException(int errorCode, string userMessage)
		{
			this.aviErrorCode = errorCode;
			this.userMessage = userMessage;
		}


		/// <summary>
		/// Create an instance of AviException.
		/// </summary>
		/// <param name="errorCode">The AVI error code.</param>
		public AviException(int errorCode)
		{
			// UserMessage stays null with this constructor.
			this.aviErrorCode = errorCode;
		}

		/// <summary>
		/// Create an instance of AviException.
		/// </summary>
		/// <param name="userMessage">Message to user.</param>
		public AviException(string userMessage)
		{
			// The error code stays 0 here, which AviMessage reports as "Error code: 0".
			this.userMessage = userMessage;
		}
	}
}
