/*
 * Declares asynchronous create, update, delete and get operations on search templates. Each takes
 * a read-only batch of parameter objects and returns a read-only collection of results, while the
 * find operation takes one parameter object and returns one result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service
{
    public interface ISearchTemplateService
    {
        Task<IReadOnlyCollection<CreateSearchTemplateResult>> CreateSearchTemplateAsync(IReadOnlyCollection<CreateSearchTemplateParameters> createSearchTemplateParameters);
        Task<IReadOnlyCollection<UpdateSearchTemplateResult>> UpdateSearchTemplateAsync(IReadOnlyCollection<UpdateSearchTemplateParameters> updateSearchTemplateParameters);
        Task<IReadOnlyCollection<DeleteSearchTemplateResult>> DeleteSearchTemplateAsync(IReadOnlyCollection<DeleteSearchTemplateParameters> deleteSearchTemplateParameters);
        Task<IReadOnlyCollection<GetSearchTemplateResult>> GetSearchTemplateAsync(IReadOnlyCollection<GetSearchTemplateParameters> getSearchTemplateParameters);
        Task<FindSearchTemplatesResult> FindSearchTemplatesAsync(FindSearchTemplatesParameters findSearchTemplatesParameters);
    }
}
