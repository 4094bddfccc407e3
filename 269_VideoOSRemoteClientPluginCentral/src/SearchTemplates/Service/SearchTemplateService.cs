/*
 * Wraps a saved-search folder from the video platform in a batch API for creating, updating,
 * deleting, fetching and finding search templates. Each batch method moves its work onto the
 * thread pool with Task.Run, opens a fresh SaveSearchesFolder and sends one server task per input
 * entry. It then maps each successful server item into a SearchTemplate. Failures come back as
 * typed SearchTemplateError values inside the results rather than as thrown exceptions. The
 * private ExceptionToSearchTemplateError turns caught exceptions into those error types for every
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service
{
    /// <summary>
    /// Holds no fields, so calls share no state; each call builds its own SaveSearchesFolder.
    /// </summary>
    public class SearchTemplateService : ISearchTemplateService
    {
        /// <summary>
        /// Returns one result per input entry, in input order. For example, with three entries
        /// where the second fails, the results are [template, error, template].
        /// </summary>
        public async Task<IReadOnlyCollection<CreateSearchTemplateResult>> CreateSearchTemplateAsync(IReadOnlyCollection<CreateSearchTemplateParameters> createSearchTemplateParameters)
        {
            // Task.Run keeps the blocking folder calls off the caller's thread; awaiting the task
            // hands back the list built inside it.
            var result = await Task.Run(() =>
            {
                // The argument check runs inside the lambda, so anything it raises surfaces from
                // the awaited task rather than at the call.
                createSearchTemplateParameters.NullCheck();

                var results = new List<CreateSearchTemplateResult>();

                SaveSearchesFolder folder;

                // Folder construction has its own try block because, without a folder, no entry
                // can be attempted.
                try
                {
                    folder = new SaveSearchesFolder();
                }
                catch (Exception e)
                {
                    // If the folder cannot be built, every entry gets the same mapped error, so
                    // the result count still matches the input count.
                    return createSearchTemplateParameters.Select(_ =>
                        new CreateSearchTemplateResult(null, ExceptionToSearchTemplateError(e))).ToList().AsReadOnly();
                }

                // Each entry has its own try/catch, so one failing entry does not stop the ones
                // after it.
                foreach (var parameters in createSearchTemplateParameters)
                {
                    try
                    {
                        // IsPrivate true maps to Private availability, and false maps to Public.
                        var addSaveSearchServerTask = folder.AddSaveSearch(parameters.Name, parameters.Description, parameters.SearchQuery,
                            parameters.IsPrivate ? SaveSearches.SaveSearchAvailability.Private : SaveSearches.SaveSearchAvailability.Public, true);

                        // Any state other than Success is treated as a failure here and reported
                        // without a message.
                        if (addSaveSearchServerTask.State == ServerTask.StateEnum.Success)
                        {
                            var saveSearch = addSaveSearchServerTask.Item;

                            // The Id must parse as a GUID; if it does not, the FormatException is
                            // caught below and becomes an UnknownSearchTemplateError that carries
                            // the exception text.
                            var id = Guid.Parse(saveSearch.Id);

                            // Only Private availability maps back to IsPrivate true; every other
                            // availability value yields false.
                            var template = new SearchTemplate(id, saveSearch.Name, saveSearch.Description,
                                saveSearch.Availability == SaveSearches.SaveSearchAvailability.Private, saveSearch.SearchQuery);

                            results.Add(new CreateSearchTemplateResult(template, null));
                        }
                        else
                        {
                            // A non-success state is reported as an unknown error with no
                            // exception text, unlike the catch path.
                            results.Add(new CreateSearchTemplateResult(null, new UnknownSearchTemplateError()));
                        }
                    }
                    catch (Exception e)
                    {
                        // The error type comes from the exception's runtime type, as decided by
                        // ExceptionToSearchTemplateError.
                        results.Add(new CreateSearchTemplateResult(null, ExceptionToSearchTemplateError(e)));
                    }
                }

                return results.AsReadOnly();
            });

            return result;
        }

        /// <summary>
        /// Follows the same batch pattern as CreateSearchTemplateAsync, but targets the existing
        /// entry identified by SearchTemplateId and returns the item as the server reports it after
        /// the update.
        /// </summary>
        public async Task<IReadOnlyCollection<UpdateSearchTemplateResult>> UpdateSearchTemplateAsync(
            IReadOnlyCollection<UpdateSearchTemplateParameters> updateSearchTemplateParameters)
        {
            var result = await Task.Run(() =>
            {
                updateSearchTemplateParameters.NullCheck();

                var results = new List<UpdateSearchTemplateResult>();

                SaveSearchesFolder folder;

                try
                {
                    folder = new SaveSearchesFolder();
                }
                catch (Exception e)
                {
                    // A folder failure yields one identical error per entry.
                    return updateSearchTemplateParameters.Select(_ =>
                        new UpdateSearchTemplateResult(null, ExceptionToSearchTemplateError(e))).ToList().AsReadOnly();
                }

                foreach (var parameters in updateSearchTemplateParameters)
                {
                    try
                    {
                        // Both the availability mapping and the final argument match the create
                        // call, so private and public are chosen the same way.
                        var addSaveSearchServerTask = folder.UpdateSaveSearch(parameters.SearchTemplateId, parameters.Name, parameters.Description, parameters.SearchQuery,
                            parameters.IsPrivate ? SaveSearches.SaveSearchAvailability.Private : SaveSearches.SaveSearchAvailability.Public, true);

                        if (addSaveSearchServerTask.State == ServerTask.StateEnum.Success)
                        {
                            var saveSearch = addSaveSearchServerTask.Item;

                            // A non-GUID Id from the server ends in the catch below, not in a
                            // success result.
                            var id = Guid.Parse(saveSearch.Id);

                            var template = new SearchTemplate(id, saveSearch.Name, saveSearch.Description,
                                saveSearch.Availability == SaveSearches.SaveSearchAvailability.Private, saveSearch.SearchQuery);

                            results.Add(new UpdateSearchTemplateResult(template, null));
                        }
                        else
                        {
                            results.Add(new UpdateSearchTemplateResult(null, new UnknownSearchTemplateError()));
                        }
                    }
                    catch (Exception e)
                    {
                        results.Add(new UpdateSearchTemplateResult(null, ExceptionToSearchTemplateError(e)));
                    }
                }

                return results.AsReadOnly();
            });

            return result;
        }

        /// <summary>
        /// The results carry only an error; a null error means that entry was removed.
        /// </summary>
        public async Task<IReadOnlyCollection<DeleteSearchTemplateResult>> DeleteSearchTemplateAsync(IReadOnlyCollection<DeleteSearchTemplateParameters> deleteSearchTemplateParameters)
        {
            var result = await Task.Run(() =>
            {
                deleteSearchTemplateParameters.NullCheck();

                var results = new List<DeleteSearchTemplateResult>();

                SaveSearchesFolder folder;

                try
                {
                    folder = new SaveSearchesFolder();
                }
                catch (Exception e)
                {
                    // A folder failure yields one identical error per entry, keeping the counts
                    // aligned with the input.
                    return deleteSearchTemplateParameters.Select(_ =>
                        new DeleteSearchTemplateResult(ExceptionToSearchTemplateError(e))).ToList().AsReadOnly();
                }

                foreach (var parameters in deleteSearchTemplateParameters)
                {
                    try
                    {
                        var serverTask = folder.RemoveSaveSearch(parameters.SearchTemplateId);

                        // No item is read on success, so there is no GUID parsing and no template
                        // mapping in this method.
                        if (serverTask.State == ServerTask.StateEnum.Success)
                        {
                            results.Add(new DeleteSearchTemplateResult(null));
                        }
                        else
                        {
                            results.Add(new DeleteSearchTemplateResult(new UnknownSearchTemplateError()));
                        }
                    }
                    catch (Exception e)
                    {
                        results.Add(new DeleteSearchTemplateResult(ExceptionToSearchTemplateError(e)));
                    }
                }

                return results.AsReadOnly();
            });

            return result;
        }

        /// <summary>
        /// Fetches each template by SearchTemplateId and maps it the same way as the create and
        /// update methods.
        /// </summary>
        public async Task<IReadOnlyCollection<GetSearchTemplateResult>> GetSearchTemplateAsync(
            IReadOnlyCollection<GetSearchTemplateParameters> getSearchTemplateParameters)
        {
            var result = await Task.Run(() =>
            {
                getSearchTemplateParameters.NullCheck();

                var results = new List<GetSearchTemplateResult>();

                SaveSearchesFolder folder;

                try
                {
                    folder = new SaveSearchesFolder();
                }
                catch (Exception e)
                {
                    return getSearchTemplateParameters.Select(_ =>
                        new GetSearchTemplateResult(null, ExceptionToSearchTemplateError(e))).ToList().AsReadOnly();
                }

                foreach (var parameters in getSearchTemplateParameters)
                {
                    try
                    {
                        // Each lookup is independent, so a missing id affects only its own result
                        // slot.
                        var getSaveSearchServerTask = folder.GetSaveSearch(parameters.SearchTemplateId);

                        if (getSaveSearchServerTask.State == ServerTask.StateEnum.Success)
                        {
                            var saveSearch = getSaveSearchServerTask.Item;

                            var id = Guid.Parse(saveSearch.Id);

                            var template = new SearchTemplate(id, saveSearch.Name, saveSearch.Description,
                                saveSearch.Availability == SaveSearches.SaveSearchAvailability.Private, saveSearch.SearchQuery);

                            results.Add(new GetSearchTemplateResult(template, null));
                        }
                        else
                        {
                            results.Add(new GetSearchTemplateResult(null, new UnknownSearchTemplateError()));
                        }
                    }
                    catch (Exception e)
                    {
                        results.Add(new GetSearchTemplateResult(null, ExceptionToSearchTemplateError(e)));
                    }
                }

                return results.AsReadOnly();
            });

            return result;
        }

        /// <summary>
        /// Unlike the batch methods, this returns a single result, so one failure anywhere loses
        /// the whole page of templates.
        /// </summary>
        public async Task<FindSearchTemplatesResult> FindSearchTemplatesAsync(FindSearchTemplatesParameters findSearchTemplateParameters)
        {
            var result = await Task.Run(() =>
            {
                // This check sits outside the try below, so anything it raises is not turned into
                // a SearchTemplateError.
                findSearchTemplateParameters.NullCheck();

                try
                {
                    // Here the folder is created inside the same try as the query, so construction
                    // errors map through the same catch.
                    var folder = new SaveSearchesFolder();

                    var findSaveSearchesServerTask =
                        folder.FindSaveSearches(findSearchTemplateParameters.Count, findSearchTemplateParameters.StartIndex,
                            findSearchTemplateParameters.KeywordFilter, findSearchTemplateParameters.PrivateOnlyFilter);

                    // Only the Failed state short-circuits here. Any other state goes on to read
                    // Item.
                    if (findSaveSearchesServerTask.State == ServerTask.StateEnum.Failed)
                    {
                        return new FindSearchTemplatesResult(null, new UnknownSearchTemplateError());
                    }

                    var findSaveSearches = findSaveSearchesServerTask.Item;

                    var searchTemplates = findSaveSearches.SaveSearches;

                    // Select is lazy; the ToList call below forces it inside the try, so a bad Id
                    // is caught and mapped instead of escaping later.
                    var results = searchTemplates.Select(x =>
                    {
                        var id = Guid.Parse(x.Id);

                        return new SearchTemplate(id, x.Name, x.Description,
                            x.Availability == SaveSearches.SaveSearchAvailability.Private, x.SearchQuery);
                    });

                    // The error is null on success; a page with no matching templates gives an
                    // empty collection, not null.
                    return new FindSearchTemplatesResult(results.ToList().AsReadOnly(), null);
                }
                catch (Exception e)
                {
                    // Any exception, including a GUID parse failure, replaces the whole result
                    // with a null collection and a mapped error.
                    return new FindSearchTemplatesResult(null, ExceptionToSearchTemplateError(e));
                }
            });

            return result;
        }

        /// <summary>
        /// Translates an exception into the error type that callers switch on.
        /// </summary>
        private static SearchTemplateError ExceptionToSearchTemplateError(Exception e)
        {
            // Arms are tested in order, and the first type match wins. Only the fallback keeps the
            // exception text via e.ToString(); the mapped errors are built without any message.
            return e switch
            {
                ArgumentDRARIVELException _ => new NotSupportedSearchTemplateError(),
                CommunicationDRARIVELException _ => new CommunicationSearchTemplateError(),
                PathNotFoundDRARIVELException _ => new NotFoundSearchTemplateError(),
                NotAuthorizedDRARIVELException _ => new NotAuthorizedSearchTemplateError(),
                TimeoutException _ => new TimeoutSearchTemplateError(),
                _ => new UnknownSearchTemplateError(e.ToString())
            };
        }
    }
}
