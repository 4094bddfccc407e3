namespace VideoOS.Common.Utilities
{
    #region AUTO GENERATED INFO
    #pragma warning disable // turn off all warnings when this file is compiled

    abstract class AssemblyInfo
    {
        internal const string Major = "1";
        internal const string Minor = "0";
        internal const string Build = "132";
        internal const string Revision = "3";
        internal const string BuildDate = "24-09-2014 14:33:05";
        internal const string Version = @"1.0.132.3";
        internal const string FileVersion = @"1.0.132.3";
        internal const string AssemblyVersion = @"1.0.0.0";
        internal const string CompanyName = @"";
        internal const string Copyright = @"Copyright © Example Corp. All rights reserved";
        internal const string Trademark = @"";
        internal const string ProductName = @"VideoOS";
        internal const string Description = @"Internal component";
        internal const string Comments = @"";
        internal const string Configuration = "Release";
        internal const string FullDescription = Description;
    }
    #endregion
}
