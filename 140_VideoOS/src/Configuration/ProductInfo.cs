/*
 * Holds product identity as compile-time string constants. ProductVersion joins Major, Minor,
 * Build and Revision with dots, giving 8.0.1305.1.
 */
namespace VideoOS.Configuration {
  
  using System;

  /// <summary>
  /// Product Information
  /// </summary>
  abstract class ProductInfo {
    public const string Company = "Example Vision Ltd";
    public const string Product = "Common Components";
    public const string Copyright = "Copyright © Example Vision Ltd. All rights reserved";
    public const string Trademark = "";

    // Product Version
    public const string Major = "8";
    public const string Minor = "0";
    public const string Build = "1305";
    public const string BuildDate = "2013-05-13T16:44:07+02:00";
    public const string Revision = "1";

    /// <summary>
    /// Because every part is a const, other assemblies embed this value when they compile, so they
    /// must be rebuilt to see a change.
    /// </summary>
    public const string ProductVersion = Major + "." +
                                         Minor + "." +
                                         Build + "." +
                                         Revision;
  }
}
