/*
 * Supplies a fixed catalogue of two plugins, with three and two kinds, to code that reads plugins
 * through IDrarivelClient. Each GetQuadaRoAsync call wraps the same instance-held array in a new
 * response, so all callers share that one array. The synchronous GetQuadaRo throws, so callers
 * must use the async path.
 */
using System;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Drarivel;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.RemoteClient.GisMapData.Repositories.Test
{
    /// <summary>
    /// Stub DRARIVEL client; only GetQuadaRoAsync returns data, every other member throws
    /// NotImplementedException.
    /// </summary>
    public sealed class DrarivelDataTestClient : IDrarivelClient
    {
        /// <summary>
        /// Holds nothing that needs releasing.
        /// </summary>
        public void Dispose()
        {
            
        }

        /// <summary>
        /// Explicit interface implementations like this one are reachable only through an
        /// IDrarivelClient reference.
        /// </summary>
        GetDrarivelItemsByKindAndAreaResp IDrarivelClient.GetDrarivelItemsByKindAndArea(GetDrarivelItemsByKindAndAreaParams parameters)
        {
            throw new NotImplementedException();
        }

        Task<GetDrarivelItemsByKindAndAreaResp> IDrarivelClient.GetDrarivelItemsByKindAndAreaAsync(GetDrarivelItemsByKindAndAreaParams parameters)
        {
            throw new NotImplementedException();
        }

        GetDrarivelItemsByKindResp IDrarivelClient.GetDrarivelItemsByKind(GetDrarivelItemsByKindParams parameters)
        {
            throw new NotImplementedException();
        }

        Task<GetDrarivelItemsByKindResp> IDrarivelClient.GetDrarivelItemsByKindAsync(GetDrarivelItemsByKindParams parameters)
        {
            throw new NotImplementedException();
        }

        GetQuadaRoResp IDrarivelClient.GetQuadaRo(GetQuadaRoParams parameters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The returned task is already completed, so awaiting it continues synchronously.
        /// </summary>
        Task<GetQuadaRoResp> IDrarivelClient.GetQuadaRoAsync(GetQuadaRoParams parameters)
        {
            return Task.FromResult(new GetQuadaRoResp
            {
                Plugins = _data
            });
        }

        /// <summary>
        /// This member and the activation members below are public, unlike the explicit ones, so
        /// they can be called on the class directly.
        /// </summary>
        public Task<GetDrarivelItemMenuActionsResp> GetDrarivelItemContextMenuAsync(GetDrarivelItemMenuActionsParams parameters)
        {
            throw new NotImplementedException();
        }

        public GetDrarivelItemMenuActionsResp GetDrarivelItemContextMenu(GetDrarivelItemMenuActionsParams parameters)
        {
            throw new NotImplementedException();
        }

        Task<GetDrarivelItemMenuActionsResp> IDrarivelClient.GetDrarivelItemMenuActionsAsync(GetDrarivelItemMenuActionsParams parameters)
        {
            throw new NotImplementedException();
        }

        GetDrarivelItemMenuActionsResp IDrarivelClient.GetDrarivelItemMenuActions(GetDrarivelItemMenuActionsParams parameters)
        {
            throw new NotImplementedException();
        }

        public ActivatePluginActionResp ActivatePluginAction(ActivatePluginActionParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<ActivatePluginActionResp> ActivatePluginActionAsync(ActivatePluginActionParams parameters)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// A field initializer, so it is set before any constructor body runs.
        /// </summary>
        private DrarivelPluginData[] _data = new[]
        {
            new DrarivelPluginData()
            {
                // new Guid() equals Guid.Empty, which is also the ParentKind value here, so these
                // plugins and kinds cannot be told apart by Id; only their names differ.
                Id = new Guid(),
                Name = "DrarivelPlugin1",
                Icon = new byte[1],
                Kinds = new[]
                {
                    new DrarivelKindData()
                    {
                        Id = new Guid(),
                        Name = "DrarivelPlugin1Kind1",
                        ParentKind = Guid.Empty,
                        Icon = new byte[1],
                        UnknownData = null
                    },
                    new DrarivelKindData()
                    {
                        Id = new Guid(),
                        Name = "DrarivelPlugin1Kind2",
                        ParentKind = Guid.Empty,
                        Icon = new byte[2],
                        UnknownData = null
                    },
                    new DrarivelKindData()
                    {
                        Id = new Guid(),
                        Name = "DrarivelPlugin1Kind3",
                        ParentKind = Guid.Empty,
                        Icon = new byte[3],
                        UnknownData = null
                    }
                },
                UnknownData = null
            },
            new DrarivelPluginData()
            {
                Id = new Guid(),
                Name = "DrarivelPlugin2",
                Icon = new byte[2],
                Kinds = new[]
                {
                    new DrarivelKindData()
                    {
                        Id = new Guid(),
                        Name = "DrarivelPlugin2Kind1",
                        ParentKind = Guid.Empty,
                        Icon = new byte[1],
                        UnknownData = null
                    },
                    new DrarivelKindData()
                    {
                        Id = new Guid(),
                        Name = "DrarivelPlugin2Kind2",
                        ParentKind = Guid.Empty,
                        Icon = new byte[2],
                        UnknownData = null
                    }
                },
                UnknownData = null
            }
        };
    }
}
