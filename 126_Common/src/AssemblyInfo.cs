using System;
using VideoOS.Platform;

abstract class AssemblyInfo
{

  internal const String Description = "Metadata search common strings and utilities";

  internal const String FullDescription = "Metadata search common strings and utilities";

}
