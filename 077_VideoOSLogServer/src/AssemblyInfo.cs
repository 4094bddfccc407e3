namespace VideoOS.LogServer
{
    using System;
    using System.Reflection;
    
    #pragma warning disable S101 // Types should be named in PascalCase

    /// <summary>
    /// Holds the version and product strings as compile-time constants so assembly attributes can
    /// use them; the protected constructor on an abstract class keeps it from being instantiated.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "26";
        internal const string Revision = "1";
        internal const string BuildDate = "6/1/2023 11:24:13 PM";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Log server Registrars";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = Description;		

        protected AssemblyInfo()
        {
        }
    }

    #pragma warning restore S101 // Types should be named in PascalCase
}
