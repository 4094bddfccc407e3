using System;
using System.Globalization;

namespace VideoOS.Common 
{
    /// <summary>
    /// AssemblyInfo contains non-token changing information.
    /// This allows you to include assemblies in your output dll without
    /// generating a version conflict error.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        internal const string Major    = "13";			
        internal const string Minor    = "1";
        internal const string Build    = "141";
        internal const string Revision = "1";
        internal static string RevisionLetter
        {
            get { return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1); }
        }
        internal const string BuildDate				= "17-01-2019 14:09:45";
        internal const string Version				= Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion			= Major + "." + Minor + "." + Build + "." + Revision;
    }
}
