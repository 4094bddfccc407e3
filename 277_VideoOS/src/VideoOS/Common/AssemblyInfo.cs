using System;
using System.Globalization;

namespace VideoOS.Common
{
    #region attributes

    #region System Attributes

    internal abstract class AssemblyInfo
    {
        /// <summary>File Major Version.</summary>
        internal const string Major = "13";
        /// <summary>File Minor Version.</summary>
        internal const string Minor = "1";
        /// <summary>File Build Version.</summary>
        internal const string Build = "141";
        /// <summary>File Revision Version.</summary>
        internal const string Revision = "1";
        /// <summary>File Build Date.</summary>
        internal const string BuildDate = "17-01-2019 14:09:45";

        /// <summary>File Version.</summary>
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// Returns the revision number as a letter according to enumeration: a=1, ... y=25, z=26
        /// </summary>
        internal static string RevisionLetter
        {
            get { return new String(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1); }
        }
    }
    #endregion

    #endregion
}
