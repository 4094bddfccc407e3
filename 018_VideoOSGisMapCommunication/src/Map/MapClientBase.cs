/*
 * Exposes the GIS map service operations (adding, updating, browsing, fetching and deleting maps)
 * as synchronous and asynchronous methods over AbstractClient. Every method hands the base's
 * CallWithRetry or CallWithRetryAsync a lambda. That lambda takes the GisMapCommandClient the base
 * supplies and returns a delegate that runs one operation with the captured parameters. Subclasses
 * supply the security mode, the encoding and CreateClient.
 */
namespace VideoOS.GisMapCommunication.Map
{
  using global::VideoOS.GisMapSharedData.DataContracts;
  using System;
  using VideoOS.GisMapCommunication.Map.Client;
  using VideoOS.Platform;
  using VideoOS.Platform.Login;

  using System.ServiceModel;
  using System.Threading.Tasks;

  public abstract class MapClientBase : AbstractClient<GisMapCommandClient, IGisMapCommand>, IMapClient
  {
    protected MapClientBase(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
    {
    }

    /// <summary>
    /// Unlike the Drarivel base, this property is not sealed, so a subclass may override the
    /// service name it reports.
    /// </summary>
    protected override string Name
    {
      get
      {
        return "GisMapService";
      }
    }

    /// <summary>
    /// Adds nothing to the base's disposal; it only forwards the disposing flag.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      base.Dispose( disposing );
    }

    #region Async
    public async Task<AddMapResp> AddMapAsync(AddMapParams parameters)
    {
      // ConfigureAwait(false) lets the inner await resume on any thread, so the wrapper does not
      // depend on the caller's synchronization context.
      return await CallWithRetryAsync<AddMapResp>(c => async () => await c.AddMapAsync(parameters).ConfigureAwait(false));
    }

    public async Task<UpdateMapResp> UpdateMapAsync(UpdateMapParams parameters)
    {
      return await CallWithRetryAsync<UpdateMapResp>(c => async () => await c.UpdateMapAsync(parameters).ConfigureAwait(false));
    }

    public async Task<BrowseMapsResp> BrowseMapsAsync(BrowseMapsParams parameters)
    {
      return await CallWithRetryAsync<BrowseMapsResp>(c => async () => await c.BrowseMapsAsync(parameters).ConfigureAwait(false));
    }

    public async Task<GetMapResp> GetMapAsync(GetMapParams parameters)
    {
      return await CallWithRetryAsync<GetMapResp>(c => async () => await c.GetMapAsync(parameters).ConfigureAwait(false));
    }

    public async Task<DeleteMapResp> DeleteMapAsync(DeleteMapParams parameters)
    {
      return await CallWithRetryAsync<DeleteMapResp>(c => async () => await c.DeleteMapAsync(parameters).ConfigureAwait(false));
    }
    #endregion
    #region Sync
    public AddMapResp AddMap(AddMapParams parameters)
    {
      // Each synchronous wrapper mirrors its async twin and passes the parameters object unchanged
      // to the command client.
      return CallWithRetry<AddMapResp>(c => () => c.AddMap(parameters));
    }

    public UpdateMapResp UpdateMap(UpdateMapParams parameters)
    {
      return CallWithRetry<UpdateMapResp>(c => () => c.UpdateMap(parameters));
    }

    public BrowseMapsResp BrowseMaps(BrowseMapsParams parameters)
    {
      return CallWithRetry<BrowseMapsResp>(c => () => c.BrowseMaps(parameters));
    }

    public GetMapResp GetMap(GetMapParams parameters)
    {
      return CallWithRetry<GetMapResp>(c => () => c.GetMap(parameters));
    }

    public DeleteMapResp DeleteMap(DeleteMapParams parameters)
    {
      return CallWithRetry<DeleteMapResp>(c => () => c.DeleteMap(parameters));
    }
    #endregion // Sync
  }
}
