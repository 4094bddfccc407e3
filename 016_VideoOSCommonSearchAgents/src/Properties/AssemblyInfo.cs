using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

[assembly: AssemblyTitle("VideoOS.Common.SearchAgents")]
[assembly: AssemblyDescription("VideoOS.Common.SearchAgents component")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("VideoOS")]
[assembly: AssemblyCopyright("Copyright (C) 2016 - 2023 Acme")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: SecurityPermission(SecurityAction.RequestMinimum, Execution = true)]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguage("en-US")]
namespace VideoOS.Common.SearchAgents.Properties
{
    abstract class AssemblyInfo
    {
        public const string AssemblyVersion = "1.0.0.0";
        public const string ProductName = "VideoOS";
        public const string Description = "Component";
        public const string Comments = @"";
        public const string FullDescription = "Component";
    }
}
