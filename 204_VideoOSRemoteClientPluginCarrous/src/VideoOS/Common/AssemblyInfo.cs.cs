using System;
using System.Globalization;

namespace VideoOS.Common
{
	/// <summary>
	/// A class that defines various assembly specific info.
	/// </summary>
	internal abstract class AssemblyInfo
    {
    	/// <summary>
    	/// The Major part of the version number.
    	/// </summary>
    	internal const string Major = "13";
    	
    	/// <summary>
    	/// The Minor part of the version number.
    	/// </summary>
    	internal const string Minor = "1";
    	
    	/// <summary>
    	/// The Build part of the version number.
    	/// </summary>
    	internal const string Build = "141";

    	/// <summary>
    	/// The Revision part of the version number.
    	/// </summary>
    	internal const string Revision = "1";
    	
    	/// <summary>
    	/// The Date part of the version number.
    	/// </summary>
    	internal const string BuildDate = "17-01-2019 14:09:45";

    	/// <summary>
    	/// The RevisionLetter part of the version number.
    	/// </summary>
    	internal static string RevisionLetter { 
    		get { 
               // Adds 96 to the revision number, so revision 1 gives 'a' and 2 gives 'b'. The
               // parse uses the invariant culture so the result does not depend on the machine's
               // locale. A non-numeric Revision makes the parse throw, and values above 26 fall
               // past 'z'.
               return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1);
            }
    	} 

        /// <summary>
        /// The complete version number string.
        /// </summary>
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// The version number to use in FileVersion.
        /// </summary>
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyInfo"/> class.
        /// </summary>
        protected AssemblyInfo()
        {
        }
    }
}
