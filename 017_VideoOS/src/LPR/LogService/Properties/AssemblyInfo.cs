using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Resources;

[assembly: ComVisible(false)]
[assembly: ReflectionPermission(SecurityAction.RequestMinimum, Unrestricted = true)]
[assembly: SecurityPermission(SecurityAction.RequestMinimum, Execution = true)]
[assembly: NeutralResourcesLanguageAttribute("en-US")]

// version info
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]
[assembly: System.Reflection.AssemblyInformationalVersion("0.0.0")]
namespace VideoOS.LPR.LogService.Properties
{
    internal abstract class AssemblyInfo
    {
        private static readonly Version _version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        internal static string Major { get { return String.Format("{0}", _version.Major); } }
        internal static string Minor { get { return String.Format("{0}", _version.Minor); } }
        internal static string Build { get { return String.Format("{0}", _version.Build); } }
        internal static string Revision { get { return String.Format("{0}", _version.Revision); } }
        internal static string Version { get { return Major + "." + Minor + "." + Build + "." + Revision; } }
    }
}
