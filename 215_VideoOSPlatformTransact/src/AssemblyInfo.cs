using System;

namespace VideoOS.Platform.Transact
{
    internal abstract class AssemblyInfo
    {
       internal const string Major = "22";
       internal const string Minor = "1";
       internal const string Build = "2495";
       internal const string Revision = "1";
       internal const string BuildDate = "11/8/2022 10:00:50 AM";
       internal const string Version = "22.1.2495.1";
       internal const string FileVersion = "22.1.2495.1";
       internal const string AssemblyVersion = "1.0.0.0";
       internal const string VersionYear = "2016";
       internal const string CompanyName = "";
       internal const string Copyright = "Copyright © Contoso Corp. All rights reserved";
       internal const string Trademark = "";
       internal const string ProductName = "VideoOS";
       internal const string Description = "";
       internal const string Comments = "";
       internal const string Configuration = "Release";
       internal const string FullDescription = "";

       internal static string DisplayVersion
       {
           get
           {
               string ret = "22.1";
               int beta;
               if (int.TryParse("1", out beta))
               {
                   if (beta > 0 && beta <= 26)
                       ret += (Convert.ToChar(96 + beta)).ToString();
               }
               return ret;
           }
       }
    }
}
