/*
 * Event data that carries a configuration string as a settable property.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.ViewItemAddIn
{
  public class ConfigurationChangedEventArgs : EventArgs
  {
    public string Configuration { get; set; }
  }
}
