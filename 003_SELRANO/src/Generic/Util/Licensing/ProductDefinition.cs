using System;

namespace SELRANO.Generic.Util.Licensing
{
  /// <summary>
  /// Names the product whose license SmartLic manages: the plug-in name that keys its license
  /// information, the short name that marks its line in a license file, the custom setting id
  /// the license is stored under, and the node that lists its licensed items.
  /// </summary>
  public class ProductDefinition
  {
    public string SmartPluginName { get; set; }
    public string SmartPluginNameShort { get; set; }
    public Guid SmartLicensePluginId { get; set; }
    public string ProductItemNodeName { get; set; }
  }
}
