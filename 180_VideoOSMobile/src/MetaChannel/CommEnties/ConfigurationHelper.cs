/*
 * Holds two shared constants, a fixed Guid and a matching slash-separated name, for the AVI export
 * codec entry.
 */
using System;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class ConfigurationHelper
  {
    //Export
    public static readonly Guid ExportAviCodecId = new Guid("{4593DA92-45CA-4C71-8A9D-4C2DB33B5B19}");
    public const string ExportAviCodecName = "Export/Avi/Codec";

  }
}
