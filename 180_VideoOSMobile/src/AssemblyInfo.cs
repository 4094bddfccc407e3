using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;

// Information about this assembly is defined by the following attributes. 
// Change them to the values specific to your project.

[assembly: AssemblyDescription("VideoOS MobileClient")]
[assembly: AssemblyProduct("VideoOS MobileClient")]
[assembly: AssemblyTrademark("VideoOS")]

#if DEBUGLIB
[assembly: AssemblyConfiguration("Debug - slower but detail logging")]
#else
[assembly: AssemblyConfiguration("Release - fastest performance but no logging")]
#endif

public class AssemblyInfo
{
	/// <summary>
	/// Version must follow standard: 
	///    {major}.{minor}.{maintenance}.{number}    this same format is used for Windows Installer ProductVersion
	/// </summary>
	public const string Version = "1.0.0.0";
}
