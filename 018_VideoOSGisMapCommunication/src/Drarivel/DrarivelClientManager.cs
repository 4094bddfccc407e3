/*
 * Makes ClientManagerBase build its Drarivel clients through DrarivelClientFactory, passing the
 * server, timeout and URI through unchanged.
 */
namespace VideoOS.GisMapCommunication.Drarivel
{
  using System;

  using VideoOS.Platform;

  public class DrarivelClientManager : ClientManagerBase<IDrarivelClient>
  {
    protected override IDrarivelClient CreateClient( ServerId serverId, TimeSpan requestTimeout, Uri uri )
    {
      return DrarivelClientFactory.Create( serverId, requestTimeout, uri );
    }
  }
}
