/*
 * Handles creating, updating and reading repositories over WCF. Each call runs inside
 * ExecuteWithUserValidation, whose handler receives the request and user ids. Add and update first
 * collect unsupported data from the request, then build a repository business object from the
 * request key. They write it through a RepositoryComponent that lives only for that call, and
 * return the unsupported data as an array. Reads look the repository up by key and return its WCF
 * form.
 */
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Repositories;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.EventServer.GisMap.WebService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class GisRepositoryCommand : GisCommandBase, IGisRepositoryCommand
    {
        public GisRepositoryCommand(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec) : base(serviceContainer, mapRequestsPerSec)
        {
        }

        public async Task<AddRepositoryResp> AddRepository(AddRepositoryParams parameters)
        {
            return await ExecuteWithUserValidation<AddRepositoryParams, AddRepositoryResp>(parameters, () => async (param, userIds) =>
            {
                // Runs before any write, with an empty string and a default value as its first two
                // arguments. Its result goes back to the caller as UnsupportedData.
                var unsupportedData = CheckForUnsupportedData(string.Empty, default, param);

                // The business object is built only from param.Key.
                var repository = DatagramClassFactory<IRepository>.CreateBusinessObject(param.Key);

                // A new component for each request, disposed once the write has been awaited. The
                // service instance is shared by concurrent calls, so nothing is kept in fields.
                using (var repositoryComponent = new RepositoryComponent())
                {
                    await repositoryComponent.AddRepository(repository);
                }

                return new AddRepositoryResp
                {
                    UnsupportedData = unsupportedData.ToArray(),
                };
            }, nameof(AddRepository));
        }

        public async Task<UpdateRepositoryResp> UpdateRepository(UpdateRepositoryParams parameters)
        {
            return await ExecuteWithUserValidation<UpdateRepositoryParams, UpdateRepositoryResp>(parameters, () => async (param, userIds) =>
            {
                // Same order as AddRepository, but the last step calls UpdateRepository.
                var unsupportedData = CheckForUnsupportedData(string.Empty, default, param);

                var repository = DatagramClassFactory<IRepository>.CreateBusinessObject(param.Key);

                using (var repositoryComponent = new RepositoryComponent())
                {
                    await repositoryComponent.UpdateRepository(repository);
                }

                return new UpdateRepositoryResp
                {
                    UnsupportedData = unsupportedData.ToArray(),
                };
            }, nameof(UpdateRepository));
        }

        public async Task<GetRepositoryResp> GetRepository(GetRepositoryParams parameters)
        {
            return await ExecuteWithUserValidation<GetRepositoryParams, GetRepositoryResp>(parameters, (() => async (param, userIds) =>
            {
                using (var repositoryComponent = new RepositoryComponent())
                {
                    var repository = await repositoryComponent.QueryRepositoryByRepositoryId(param.Key);
                    return new GetRepositoryResp
                    {
                        Repository = repository?.WcfObject
                    };
                }
            }), nameof(GetRepository));
        }
    }
}
