using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Configuration;

// Define "base" information about the shipped assembly

[assembly: AssemblyTitle(AssemblyInfo.Title)]
[assembly: AssemblyDescription(AssemblyInfo.Description)]
[assembly: AssemblyCompany(AssemblyInfo.Company)]
[assembly: AssemblyProduct(AssemblyInfo.Product)]
[assembly: AssemblyCopyright(AssemblyInfo.Copyright)]
[assembly: AssemblyTrademark(AssemblyInfo.Trademark)]
[assembly: AssemblyCulture(AssemblyInfo.Culture)]		
[assembly: AssemblyVersion(AssemblyInfo.MajorVersion+"."+AssemblyInfo.MinorVersion+"."+AssemblyInfo.BuildNumber+"."+AssemblyInfo.Revision)]
#if (!DEBUG)
[assembly: AssemblyDelaySign(AssemblyInfo.DelaySign)]
[assembly: AssemblyKeyFile(@"videoos.snk")]
#endif
