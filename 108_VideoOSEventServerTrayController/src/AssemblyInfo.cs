using System.Resources;
using System.Runtime.CompilerServices;
using System;

[assembly: System.Reflection.AssemblyTitleAttribute("Event Server TrayController")]
[assembly: System.Reflection.AssemblyDescriptionAttribute("Event Server Manager")]
[assembly: System.Reflection.AssemblyConfigurationAttribute("Release")]
[assembly: System.Reflection.AssemblyCompanyAttribute("")]
[assembly: System.Reflection.AssemblyProductAttribute("VideoOS")]
[assembly: System.Reflection.AssemblyCopyrightAttribute("Copyright © Example Corp. All rights reserved")]
[assembly: System.Reflection.AssemblyTrademarkAttribute("")]
[assembly: System.Reflection.AssemblyCultureAttribute("")]
[assembly: System.Reflection.AssemblyVersionAttribute("1.0.0.0")]
[assembly: System.Reflection.AssemblyFileVersionAttribute("23.2.30.1")]
[assembly: System.Runtime.InteropServices.ComVisibleAttribute(false)]
[assembly: InternalsVisibleTo("VideoOS.Tests")]

internal abstract class AssemblyInfo
  {
    internal const string Major = "23";
    internal const string Minor = "2";
    internal const string Build = "30";
    internal const string Revision = "1";
    internal const string BuildDate = "6/2/2023 4:52:14 PM";
    internal const string ProductName = "VideoOS";
    internal const string CompanyName = "";
    internal const string Copyright = "Copyright © Example Corp. All rights reserved";
    internal const string Trademark = "";
    internal const string Configuration = "Release";
    internal const string Description = "Event Server manager";
    internal const string Comments = "";
    internal const string FullDescription = "Event Server manager";

    internal const string Version = "23.2.30.1";
    internal const string FileVersion = "23.2.30.1";
    internal const string AssemblyVersion = "1.0.0.0";

    /// <summary>
    /// Version to display for a customer
    /// </summary>
    internal static string DisplayVersion
    {
      get
      {
        string version = "23.2";
        int iRevision;
        if (int.TryParse(Revision, out iRevision))
          if (iRevision > 0 && iRevision <= ((int)'z') - ((int)'a') + 1)
            version += ((char)((int)'a' + iRevision - 1)).ToString();
        return version;
      }
    }
  }
