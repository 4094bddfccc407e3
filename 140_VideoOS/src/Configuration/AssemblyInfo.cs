namespace VideoOS.Configuration {
  
  using System;

  /// <summary>
  /// Version Information
  /// </summary>
  abstract class AssemblyInfo {
    public const string MajorVersion = "1";
    public const string MinorVersion = "0";
    public const string BuildNumber = "0";
    public const string Revision = "0";
    public const string Version = MajorVersion + "."
                                  + MinorVersion + "."
                                  + BuildNumber + "."
                                  + Revision;

    public const string FileVersion = Version;

    public const string Description = "Application Component";
    public const string Comments = "";

    public const string Configuration = "Release";
    public const string FullDescription = Description;
  }
}
