using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// SaveSearchesFolder for search configurations saved at the Management Server.
    /// Provides the method-based interface to manage saved searches.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SaveSearchesFolder : IConfigurationItem
    {
        /// <summary>
        /// Method ids sent to the server. The same id is used both to fetch the parameter item and
        /// to invoke it, so each must match the server's name exactly.
        /// </summary>
        private const string MethodIdAddSaveSearch = "AddSaveSearch";
        private const string MethodIdUpdateSaveSearch = "UpdateSaveSearch";
        private const string MethodIdRemoveSaveSearch = "RemoveSaveSearch";
        private const string MethodIdGetSaveSearch = "GetSaveSearch";
        private const string MethodIdFindSaveSearches = "FindSaveSearches";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the SaveSearchesFolder resides.</param>
        /// <param name="item">ConfigurationItem with all content of the SaveSearchesFolder.</param>
        public SaveSearchesFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem item)
            : base(serverId, item)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the SaveSearchesFolder resides.</param>
        /// <param name="path">Path that identifies the SaveSearchesFolder.</param>
        public SaveSearchesFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqid">FQID that identifies the SaveSearchesFolder. Fqid.ServerId and Fqid.Path must be set.</param>
        public SaveSearchesFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Constructor that always operates against the master site.
        /// </summary>
        public SaveSearchesFolder() : 
            base(EnvironmentManager.Instance.MasterSite.ServerId, "/SaveSearchesFolder" )
        { }

        /// <summary>
        /// Create a new save search configuration at the Management Server and store at the SaveSearches folder.
        /// All parameters are required (primitive type)
        /// </summary>
        /// <param name="name">Name of the saved search, MaxLength(255).</param>
        /// <param name="description">Description of the saved search, MaxLength(1024).</param>
        /// <param name="searchQuery">Search query expression, MaxLength(65536). Correct format of search query is not verified.</param>
        /// <param name="availability">Visibility of the saved search at the Management Server, see <see cref="SaveSearches.SaveSearchAvailability"/> for valid values.</param>
        /// <param name="includesScopeItems">Whether the search parameters include scope items, e.g. properties such as View, LocationInfo, CurrentTime (show these when ready-to-run search is re-executed).</param>
        /// <returns>ServerTask which contains the newly inserted SaveSearches object.</returns>
        public AddSaveSearchServerTask AddSaveSearch(string name, string description, string searchQuery, SaveSearches.SaveSearchAvailability availability, bool includesScopeItems)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper param;
                // First call returns a parameter item to fill in; nothing is created yet.
                param = Wrapper.ExecuteMethod(MethodIdAddSaveSearch, null);
                param.SetProperty("Name", name);
                param.SetProperty("Description", description);
                param.SetProperty("SearchQuery", searchQuery);
                // Availability travels as its enum name.
                param.SetProperty("Availability", availability.ToString());
                param.SetProperty("IncludesScopeItems", includesScopeItems.ToString());
                // Second call on the filled parameter item performs the add; property names must
                // be set before this point.
                return new AddSaveSearchServerTask(param.ExecuteMethod(MethodIdAddSaveSearch, null));
            }
            catch (Exception e)
            {
                // The failure is logged and rethrown unchanged, so callers still see the original
                // exception.
                EnvironmentManager.Instance.Log(false, "SaveSearchesFolder", string.Format(CultureInfo.InvariantCulture, "Unable to call method '{0}': {1}", MethodIdAddSaveSearch, e.Message));
                throw;
            }
        }

        /// <summary>
        /// Update a saved search configuration.
        /// </summary>
        /// <param name="id">The ID of the saved search configuration (do not change this value).</param>
        /// <param name="name">Name of the saved search, MaxLength(255).</param>
        /// <param name="description">Description of the saved search, MaxLength(1024).</param>
        /// <param name="searchQuery">Search query expression, MaxLength(65536). Correct search query is not verified.</param>
        /// <param name="availability">Visibility of the saved search at the Management Server, see <see cref="SaveSearches.SaveSearchAvailability"/> for valid values.</param>
        /// <param name="includesScopeItems">Whether the search parameters include scope items, e.g. properties such as View, LocationInfo, CurrentTime (show these when re-executing ready-to-run search).</param>
        /// <returns>ServerTask which contains the updated SaveSearches object.</returns>
        public UpdateSaveSearchServerTask UpdateSaveSearch(Guid id, string name, string description, string searchQuery, SaveSearches.SaveSearchAvailability availability, bool includesScopeItems)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper param;
                // Same two-step pattern as AddSaveSearch: get the parameter item, fill it, then
                // invoke it.
                param = Wrapper.ExecuteMethod(MethodIdUpdateSaveSearch, null);
                // The Guid is sent in its default "D" form, 36 characters with hyphens.
                param.SetProperty("Id", id.ToString());
                param.SetProperty("Name", name);
                param.SetProperty("Description", description);
                param.SetProperty("SearchQuery", searchQuery);
                param.SetProperty("Availability", availability.ToString());
                param.SetProperty("IncludesScopeItems", includesScopeItems.ToString());
                // The invoke goes through the parameter item, not through this folder's wrapper.
                return new UpdateSaveSearchServerTask(param.ExecuteMethod(MethodIdUpdateSaveSearch, null));
            }
            catch (Exception e)
            {
                // Logged under this class's name, then rethrown with the original stack.
                EnvironmentManager.Instance.Log(false, "SaveSearchesFolder", string.Format(CultureInfo.InvariantCulture, "Unable to call method '{0}': {1}", MethodIdUpdateSaveSearch, e.Message));
                throw;
            }
        }

        /// <summary>
        /// Remove a saved search configuration.
        /// </summary>
        /// <param name="id">The ID of the saved search configuration to remove.</param>
        /// <returns>ServerTask of the remove operation.</returns>
        public ServerTask RemoveSaveSearch(Guid id)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper param;
                // Only the Id is filled in; no other field is needed to remove.
                param = Wrapper.ExecuteMethod(MethodIdRemoveSaveSearch, null);
                param.SetProperty("Id", id.ToString());
                // A plain ServerTask is returned because a removal has no item to hand back.
                return new ServerTask(param.ExecuteMethod(MethodIdRemoveSaveSearch, null));
            }
            catch (Exception e)
            {
                // Logged and rethrown; no partial state is kept on this side.
                EnvironmentManager.Instance.Log(false, "SaveSearchesFolder", string.Format(CultureInfo.InvariantCulture, "Unable to call method '{0}': {1}", MethodIdRemoveSaveSearch, e.Message));
                throw;
            }
        }

        /// <summary>
        /// Get a saved search by ID, if exist.
        /// </summary>
        /// <param name="id">The ID of the saved search.</param>
        /// <returns>ServerTask that contains the requested SaveSearches object.</returns>
        public GetSaveSearchServerTask GetSaveSearch(Guid id)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper param;
                // Same two-step invoke; the Id selects the saved search.
                param = Wrapper.ExecuteMethod(MethodIdGetSaveSearch, null);
                param.SetProperty("Id", id.ToString());
                // The returned task's Item is built from whatever item the server sends back.
                return new GetSaveSearchServerTask(param.ExecuteMethod(MethodIdGetSaveSearch, null));
            }
            catch (Exception e)
            {
                // Logged and rethrown so the caller decides how to handle the failure.
                EnvironmentManager.Instance.Log(false, "SaveSearchesFolder", string.Format(CultureInfo.InvariantCulture, "Unable to call method '{0}': {1}", MethodIdGetSaveSearch, e.Message));
                throw;
            }
        }

        /// <summary>
        /// Find and list saved searches by keyword or visibility status.
        /// </summary>
        /// <param name="count">Max number of records to retrieve, must be greater than zero.</param>
        /// <param name="startIndex">Index of the first search to retrieve, must be greater than or equal to zero.</param>
        /// <param name="keywordFilter">Restricts the result only to saved searches that contains the keyword, or any keyword if keyword is omitted. Keyword comparison is case-insensitive and support partial match. The keyword may be absent.</param>
        /// <param name="privateOnly">Whether to restrict the result to only private searches.</param>
        /// <returns>ServerTask that contains a list of all requested SaveSearches.</returns>
        public FindSaveSearchesServerTask FindSaveSearches(int count, int startIndex, string keywordFilter, bool privateOnly)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper param;
                // Fetches the parameter item for the search before any filters are set.
                param = Wrapper.ExecuteMethod(MethodIdFindSaveSearches, null);
                // Numbers are written with the invariant culture so the server always receives
                // plain digits regardless of the client's locale.
                param.SetProperty("Count", count.ToString(CultureInfo.InvariantCulture));
                param.SetProperty("StartIndex", startIndex.ToString(CultureInfo.InvariantCulture));
                // Passed as given; a null or empty keyword is left to the server to treat as no
                // filter.
                param.SetProperty("KeywordFilter", keywordFilter);
                // Written as "True" or "False".
                param.SetProperty("PrivateOnly", privateOnly.ToString());
                // FindSaveSearchesServerTask is used here as the result wrapper for the list.
                return new FindSaveSearchesServerTask(param.ExecuteMethod(MethodIdFindSaveSearches, null));
            }
            catch (Exception e)
            {
                // Logged under the source name "SearchTemplateFolder", unlike the other methods in
                // this class.
                EnvironmentManager.Instance.Log(false, "SearchTemplateFolder", string.Format(CultureInfo.InvariantCulture, "Unable to call method '{0}': {1}", MethodIdFindSaveSearches, e.Message));
                throw;
            }
        }
    }
}
