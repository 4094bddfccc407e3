using System.Runtime.CompilerServices;
using System.Resources;

#region Version and build date
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]
[assembly: System.Reflection.AssemblyFileVersion("1.0.104.2")]

namespace VideoOS.PriteTia.Plugin
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "1";
        internal const string Minor = "0";
        internal const string Build = "104";
        internal const string Revision = "2";
        
        internal const string BuildDate = "06-05-2014 16:38:27";
        
        internal const string Version = "1.0.104.2";
        internal const string FileVersion = "1.0.104.2";
        internal const string AssemblyVersion = "1.0.0.0";
        
        internal const string CompanyName = "Northwind Vision Ltd";
        internal const string Copyright = "© Northwind Vision. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "Northwind MeltaLio® Access Control Module - PRITETIA Network Door Controller plug-in";
        internal const string ProductNameShort = "PRITETIA Network Door Controller";
        internal const string Description = "PRITETIA Network Door Controller plug-in for Northwind MeltaLio® Access Control Module";
        internal const string Configuration = "Release";
        
        internal const string FullDescription = "PRITETIA Network Door Controller plug-in for Northwind MeltaLio® Access Control Module";
    }
}
#endregion
