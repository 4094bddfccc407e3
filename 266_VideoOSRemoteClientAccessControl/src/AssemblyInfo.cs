using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// VideoOS.Configuration namespace
using VideoOS.Configuration;

// This assembly's general information
[assembly: AssemblyVersion(AssemblyInfo.Version)]
[assembly: AssemblyFileVersion(AssemblyInfo.FileVersion)]
[assembly: AssemblyCompany(ProductInfo.Company)]
[assembly: AssemblyCopyright(ProductInfo.Copyright)]
[assembly: AssemblyTrademark(ProductInfo.Trademark)]
[assembly: AssemblyDescription(AssemblyInfo.FullDescription)]
[assembly: AssemblyProduct(ProductInfo.Product)]
[assembly: AssemblyConfiguration(AssemblyInfo.Configuration)]

[assembly: AssemblyTitle("VideoOS.RemoteClient.AccessControl")]
[assembly: AssemblyDefautlProduct("VideoOS", "")]
[assembly: CLSCompliant(true)]
[assembly: ComVisible(false)]
