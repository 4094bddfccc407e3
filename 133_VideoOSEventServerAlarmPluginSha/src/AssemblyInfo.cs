namespace VideoOS.EventServer.AlarmPlugin.Shared {
    abstract class AssemblyInfo {
    	internal const string Major = "21";
    	internal const string Minor = "2";
    	internal const string Build = "631";
    	internal const string Revision = "1";
    	internal const string BuildDate = "9/3/2021 5:34:24 PM";

    	internal const string Version = "21.2.631.1";
    	internal const string FileVersion = "21.2.631.1";
    	internal const string AssemblyVersion = "1.0.0.0";

    	internal const string CompanyName = "";
    	internal const string Copyright = "Copyright © Contoso Ltd. All rights reserved";
    	internal const string Trademark = "";
    	internal const string ProductName = "VideoOS";

    	internal const string Description = "Internal component";
    	internal const string Comments = "";

    	internal const string Configuration = "Release";
    	internal const string FullDescription = "Internal component";
    }
}
