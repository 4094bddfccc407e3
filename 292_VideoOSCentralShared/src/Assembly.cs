using System;
using System.Reflection;
using System.Runtime.InteropServices;
using VideoOS.Central.Configuration;

// Information about this assembly, is defined by the following
// attributes. 
//
// change them to the information which is associated with the assembly
// you compile.

[assembly: AssemblyTitle(AssemblyInfo.Title)]
[assembly: AssemblyDescription(AssemblyInfo.Description)]
[assembly: AssemblyCompany(AssemblyInfo.Company)]
[assembly: AssemblyProduct(AssemblyInfo.Product)] 
[assembly: AssemblyCopyright(AssemblyInfo.Copyright)]
[assembly: AssemblyTrademark(AssemblyInfo.Trademark)]  

[assembly: AssemblyVersion(AssemblyInfo.MajorVersion + "." + AssemblyInfo.MinorVersion + "." + AssemblyInfo.BuildNumber + "." + AssemblyInfo.Revision)]
[assembly: AssemblyCulture(AssemblyInfo.Culture)]
[assembly: AssemblyFileVersion(AssemblyInfo.Version)]

//
// In order to sign your assembly you must specify a key to use. Refer to the 
// Microsoft .NET Framework documentation for more information on assembly signing.
//
// Use the attributes below to control which key is used for signing. 
//
// Notes: 
//   (*) If no key is specified, the assembly is not signed.
//   (*) KeyName refers to a key that has been installed in the Crypto Service
//       Provider (CSP) on your machine. KeyFile refers to a file which contains
//       a key.
//   (*) If the KeyFile and the KeyName values are both specified, the 
//       following processing occurs:
//       (1) If the KeyName can be found in the CSP, that key is used.
//       (2) If the KeyName does not exist and the KeyFile does exist, the key 
//           in the KeyFile is installed into the CSP and used.
//   (*) In order to create a KeyFile, you can use the sn.exe (Strong Name) utility.
//       When specifying the KeyFile, the location of the KeyFile should be
//       relative to the project output directory which is
//       %Project Directory%\obj\<configuration>. For example, if your KeyFile is
//       located in the project directory, you would specify the AssemblyKeyFile 
//       attribute as [assembly: AssemblyKeyFile("..\\..\\mykey.snk")]
//   (*) Delay Signing is an advanced option - see the Microsoft .NET Framework
//       documentation for more information on this.
//
[assembly: AssemblyDelaySign(AssemblyInfo.DelaySign)]
#if (!DEBUG)
[assembly: AssemblyKeyFile(AssemblyInfo.KeyFileDirectory + @"\" + AssemblyInfo.KeyFileName)]
#endif
[assembly: AssemblyKeyName("")]

// AssemblyVersion, AssemblyCulture, AssemblyTitle, and AssemblyDescription are constructed from MajorVersion, MinorVersion, etc
