using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using VideoOS.LPR.ClientResources;

// Information about this assembly is defined by the following attributes. 
// Change them to the values specific to your project.

[assembly: AssemblyTitle(AssemblyInfo.FullDescription)]
#if !INTERNAL_COMPONENT
[assembly: AssemblyDescription(AssemblyInfo.Version)]
#endif
[assembly: AssemblyConfiguration(AssemblyInfo.Configuration)]
[assembly: AssemblyCompany(AssemblyInfo.CompanyName)]
[assembly: AssemblyProduct(AssemblyInfo.ProductName)]
[assembly: AssemblyCopyright(AssemblyInfo.Copyright)]
[assembly: AssemblyTrademark(AssemblyInfo.Trademark)]
[assembly: AssemblyCulture("")]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
// The form "{Major}.{Minor}.*" will automatically update the build and revision,
// and "{Major}.{Minor}.{Build}.*" will update just the revision.

[assembly: AssemblyDefaultAlias(AssemblyInfo.ProductName)]
#if INTERNAL_COMPONENT
[assembly: AssemblyInformationalVersion(AssemblyInfo.Description)]
#else
[assembly: AssemblyInformationalVersion(AssemblyInfo.Version)]
#endif
[assembly: AssemblyFileVersion(AssemblyInfo.FileVersion)]
[assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
