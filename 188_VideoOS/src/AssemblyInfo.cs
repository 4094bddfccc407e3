using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using VideoOS.Configuration;

[assembly: AssemblyTitle("LPR PluginClient")]
[assembly: AssemblyDescription(AssemblyInfo.Description)]
[assembly: AssemblyConfiguration(AssemblyInfo.Configuration)]
[assembly: AssemblyCompany(ProductInfo.Company)]
[assembly: AssemblyProduct(ProductInfo.Product)]
[assembly: AssemblyCopyright(ProductInfo.Copyright)]

// The assembly version has following format :
//
// Major.Minor.Build.Revision

[assembly: AssemblyVersion(AssemblyInfo.Version)]
[assembly: AssemblyFileVersion(AssemblyInfo.FileVersion)]

[assembly: CLSCompliant(false)]
[assembly: ComVisible(false)]
