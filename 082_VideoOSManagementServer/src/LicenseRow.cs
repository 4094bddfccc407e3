using System;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Management.Server
{
  /// <summary>
  /// This is the database row definition
  /// </summary>
  internal class LicenseRow : ILicenseInfo
  {
    /// <summary>
    /// LastModified property.
    /// </summary>
    public DateTime LastModified { get; set; }

    /// <summary>
    /// Data property.
    /// </summary>
    public byte[] Data { get; set; }

    /// <summary>
    /// Returns the data in string format.
    /// </summary>
    public string DataAsString
    {
      // Data and DataAsString share one UTF-8 byte store, so setting either replaces the other.
      get { return System.Text.Encoding.UTF8.GetString(Data); }
      set { Data = System.Text.Encoding.UTF8.GetBytes(value); }
    }

    /// <summary>
    /// Id property.
    /// </summary>
    public Guid Id { get; set; }
  }
}
