using System.Reflection;

namespace VideoOS.Central.Configuration
{
    internal class AssemblyInfo : AssemblyInfoServerBase
    {
        internal const string Title = "VideoOS Central Component";
        internal const string Description = "VideoOS Central Component";
        internal const string AssemblyVersion = "4.0.0.0";
        internal const string FileVersion = "3.0.2556.1";
        internal const string ProductVersion = "3.0.0.1";
        public AssemblyInfo () 
        { 
        }
    }

}
