/*
 * Exposes the Drarivel item service operations (items by kind, items by kind and area, QuadaRo,
 * item menu actions and plugin action activation) as synchronous and asynchronous methods built on
 * AbstractClient. Each method builds a lambda and hands it to the base's CallWithRetry or
 * CallWithRetryAsync. Given a GisDrarivelItemCommandClient, that lambda returns a delegate that
 * calls the matching operation. Subclasses choose the security mode, the message encoding and how
 * CreateClient sets credentials.
 */
namespace VideoOS.GisMapCommunication.Drarivel
{
    using global::VideoOS.GisMapSharedData.DataContracts;
    using System;
    using VideoOS.GisMapCommunication.Drarivel.Client;
    using VideoOS.Platform;
    using VideoOS.Platform.Login;

    using System.ServiceModel;
    using System.Threading.Tasks;

  public abstract class DrarivelClientBase : AbstractClient<GisDrarivelItemCommandClient, IGisDrarivelItemCommand>, IDrarivelClient
  {
    protected DrarivelClientBase( ServerId serverId, TimeSpan requestTimeout, Uri uri ) : base( serverId, requestTimeout, uri )
    {
    }

    /// <summary>
    /// Sealed, so every subclass reports the same service name. DrarivelClientToken passes this
    /// value as its SPN identity, so changing it also changes the endpoint identity of token
    /// clients.
    /// </summary>
    protected sealed override string Name
    {
      get
      {
        return "GisDrarivelItemService";
      }
    }

    #region Async
    public async Task<GetDrarivelItemsByKindAndAreaResp> GetDrarivelItemsByKindAndAreaAsync(GetDrarivelItemsByKindAndAreaParams parameters)
    {
      // The outer lambda receives the client that the base supplies, so the call is bound to that
      // client rather than to one captured here. ConfigureAwait(false) keeps the inner await from
      // resuming on the caller's synchronization context.
      return await CallWithRetryAsync<GetDrarivelItemsByKindAndAreaResp>(c => async () => await c.GetDrarivelItemsByKindAndAreaAsync(parameters).ConfigureAwait(false));
    }

    public async Task<GetDrarivelItemsByKindResp> GetDrarivelItemsByKindAsync(GetDrarivelItemsByKindParams parameters)
    {
      return await CallWithRetryAsync<GetDrarivelItemsByKindResp>(c => async () => await c.GetDrarivelItemsByKindAsync(parameters).ConfigureAwait(false));
    }

    public async Task<GetQuadaRoResp> GetQuadaRoAsync(GetQuadaRoParams parameters)
    {
      return await CallWithRetryAsync<GetQuadaRoResp>(c => async () => await c.GetQuadaRoAsync(parameters).ConfigureAwait(false));
    }

    public async Task<GetDrarivelItemMenuActionsResp> GetDrarivelItemMenuActionsAsync(GetDrarivelItemMenuActionsParams parameters)
    {
      return await CallWithRetryAsync<GetDrarivelItemMenuActionsResp>(c => async () => await c.GetDrarivelItemMenuActionsAsync(parameters).ConfigureAwait(false));
    }
    #endregion
    #region Sync
    public GetDrarivelItemsByKindAndAreaResp GetDrarivelItemsByKindAndArea(GetDrarivelItemsByKindAndAreaParams parameters)
    {
      // This has the same shape as the async methods: the closure captures the parameters and
      // passes them unchanged to the command client.
      return CallWithRetry<GetDrarivelItemsByKindAndAreaResp>(c => () => c.GetDrarivelItemsByKindAndArea(parameters));
    }

    public GetDrarivelItemsByKindResp GetDrarivelItemsByKind(GetDrarivelItemsByKindParams parameters)
    {
      return CallWithRetry<GetDrarivelItemsByKindResp>(c => () => c.GetDrarivelItemsByKind(parameters));
    }

    public GetQuadaRoResp GetQuadaRo(GetQuadaRoParams parameters)
    {
      return CallWithRetry<GetQuadaRoResp>(c => () => c.GetQuadaRo(parameters));
    }

    public GetDrarivelItemMenuActionsResp GetDrarivelItemMenuActions(GetDrarivelItemMenuActionsParams parameters)
    {
      return CallWithRetry<GetDrarivelItemMenuActionsResp>(c => () => c.GetDrarivelItemMenuActions(parameters));
    }

    public ActivatePluginActionResp ActivatePluginAction(ActivatePluginActionParams parameters)
    {
      return CallWithRetry<ActivatePluginActionResp>(c => () => c.ActivatePluginAction(parameters));
    }

    /// <summary>
    /// This method sits in the Sync region next to its synchronous twin, but it behaves like the
    /// other async wrappers.
    /// </summary>
    public async Task<ActivatePluginActionResp> ActivatePluginActionAsync(ActivatePluginActionParams parameters)
    {
      return await CallWithRetryAsync<ActivatePluginActionResp>(c => async () => await c.ActivatePluginActionAsync(parameters).ConfigureAwait(false));
    }
    #endregion
  }
}
