using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace VideoOS.Transact.Common
{
    /// <summary>
    /// This class is for assembly information
    /// </summary>
    internal abstract class AssemblyInfo
    {
        #region Version Information

        internal const string Major = "21";
        internal const string Minor = "2";
        internal const string Build = "597";
        internal const string Revision = "1";
        internal const string BuildDate = "9/3/2021 11:47:48 PM";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;
        internal const string AssemblyVersion = "1.0.0.0";

        internal static string DisplayVersion
        {
            get
            {
                string result = Major + "." + Minor;

                int rev = -1;
                if (int.TryParse("1", out rev) && rev > 0 && rev < 27) // Only 26 letters in english alphabet
                {
                    result += ((char)('a' + rev - 1)).ToString();
                }

                return result;
            }
        }

        internal const string VersionYear = "2016";

        #endregion Version Information

        #region AssemblyInfo Information

        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Example Corp. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "";

        #endregion AssemblyInfo Information
    }
}
