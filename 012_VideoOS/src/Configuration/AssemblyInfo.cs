using System.Runtime.InteropServices;

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.

[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM

[assembly: Guid("981D243E-D8AE-458A-8E88-F1EDF8FDC3B6")]

namespace VideoOS.Configuration
{
    internal abstract class AssemblyInfo
    {
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

        public const string FileVersion = Version;

        public const string Description = "Joystick Component";
        public const string Comments = "";
        public const string Configuration = "Release";

        public const string FullDescription = "Joystick Component";
    }
}
