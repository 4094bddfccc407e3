using System.Reflection;

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision

[assembly: AssemblyVersion("1.0.0.0")]

[assembly: AssemblyProduct("Plugin")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyDescription("Server Plugin Component")]
[assembly: AssemblyConfiguration("Release")]
[assembly: AssemblyCulture("")]

//
// If the assembly is strongly signed, specify the name of the key container in the Key Container attribute.
// Or, if the assembly is signed with a key file, specify the path to the key file in the Key File attribute.
// If both Key Container and Key File are specified, the compiler will first try to find the container and then the file.
// When neither is specified, the assembly will not be signed at all.
//
// If the assembly is delay signed, specify the delaysign attribute as well.

[assembly: AssemblyDelaySign(false)]

// Do not change or remove this line
[assembly: AssemblyMetadata("MeltaLioVersion", "2019 R3")]

namespace VideoOS.Configuration
{
    /// <summary>
    /// Defines the current version for the VideoOS family of assemblies.
    /// <seealso cref="System.Reflection.AssemblyVersionAttribute"/>
    /// <seealso cref="System.Reflection.AssemblyFileVersionAttribute"/>
    /// </summary>
    internal abstract class AssemblyInfo
    {
        // Version information for an assembly consists of the following four values. This must match what is above
        //      Major Version
        //      Minor Version 
        //      Build Number
        //      Revision
        //
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";

        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string Description = "Carrousel View Item Plugin Component";
        public const string Comments = "";
        public const string Configuration = "Release";

        //Distribution specific information
        public const string FullDescription = "Carrousel View Item Plugin Component";
    }
}
