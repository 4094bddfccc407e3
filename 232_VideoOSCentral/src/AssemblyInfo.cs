using System.Reflection;
using System.Runtime.CompilerServices;

/*
 *	Do not change values assigned to the individual AssemblyInfoClientBase.cs file.
 */

[assembly: AssemblyVersion(VideoOS.Configuration.AssemblyInfoClientBase.MajorVersion + "." + VideoOS.Configuration.AssemblyInfoClientBase.MinorVersion + "." + VideoOS.Configuration.AssemblyInfoClientBase.BuildNumber + "." + VideoOS.Configuration.AssemblyInfoClientBase.Revision + "")]
