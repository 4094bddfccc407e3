/*
 * Exposes the repository get, add and update operations on top of AbstractClient's pool and retry
 * loop, and fixes the service name that FinalUri places in the path. Each public method hands
 * CallWithRetry or CallWithRetryAsync a factory that, given the proxy for an attempt, returns a
 * call of the matching proxy method. Derived classes decide security, encoding and how proxies are
 * built.
 */
using System;
using System.ServiceModel;
using VideoOS.GisMapCommunication.Repository.Client;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Repository
{
    public abstract class RepositoryClientBase : AbstractClient<GisRepositoryCommandClient, IGisRepositoryCommand>, IRepositoryClient
    {
        protected RepositoryClientBase(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
        {
        }

        /// <summary>
        /// Becomes the middle path segment: MapService/GisRepositoryService/&lt;mode&gt;.
        /// </summary>
        protected override string Name => "GisRepositoryService";

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Async Methods
        public async System.Threading.Tasks.Task<AddRepositoryResp> AddRepositoryAsync(AddRepositoryParams parameters)
        {
            // The outer lambda runs once per attempt with the proxy TakeClient returned, so a
            // retry resends the same parameters object over whichever proxy the pool hands out
            // next.
            return await CallWithRetryAsync<AddRepositoryResp>(client =>
            {
                return async () => await client.AddRepositoryAsync(parameters).ConfigureAwait(false);
            });
        }

        public async System.Threading.Tasks.Task<UpdateRepositoryResp> UpdateRepositoryAsync(UpdateRepositoryParams parameters)
        {
            return await CallWithRetryAsync<UpdateRepositoryResp>(client =>
            {
                return async () => await client.UpdateRepositoryAsync(parameters).ConfigureAwait(false);
            });
        }

        public async System.Threading.Tasks.Task<GetRepositoryResp> GetRepositoryAsync(GetRepositoryParams parameters)
        {
            return await CallWithRetryAsync<GetRepositoryResp>(client =>
            {
                return async () => await client.GetRepositoryAsync(parameters).ConfigureAwait(false);
            });
        }

        #endregion Async Methods
        #region Sync Methods
        public AddRepositoryResp AddRepository(AddRepositoryParams parameters)
        {
            // The blocking methods use the same factory shape without tasks and retry on
            // CommunicationException in the same way.
            return CallWithRetry<AddRepositoryResp>(client =>
            {
                return () => client.AddRepository(parameters);
            });
        }

        public UpdateRepositoryResp UpdateRepository(UpdateRepositoryParams parameters)
        {
            return CallWithRetry<UpdateRepositoryResp>(client =>
            {
                return () => client.UpdateRepository(parameters);
            });
        }

        public GetRepositoryResp GetRepository(GetRepositoryParams parameters)
        {
            return CallWithRetry<GetRepositoryResp>(client =>
            {
                return () => client.GetRepository(parameters);
            });
        }

        #endregion Sync Methods
    }
}
