using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    #region Auto-generated source

    /// <summary>
    /// Reads and writes saved search templates and the saved paging and filter state of template
    /// searches, called finds. Every call passes the caller's SID as owner, so the procedures can
    /// scope results to that user.
    /// </summary>
    internal sealed class SearchTemplateComponent : GeminiResourceComponent, ISearchTemplateComponent
    {
        #region ISearchTemplateComponent implementation

        /// <summary>
        ///  Create a search template. Returns the generated search template item.
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="id">Search Template ID</param>
        /// <param name="name">Search template name</param>
        /// <param name="description">Search template description.</param>
        /// <param name="availability">Availability level for search template</param>
        /// <param name="includesScopeItems">True if the template contains scope items</param>
        /// <param name="sessionId">The session ID used to track concurrency checks</param>
        /// <param name="searchQuery">Search query stored in the template</param>
        public ISearchTemplateItem CreateSearchTemplate(string authenticatedUserSid, Guid id, string name, string description, string searchQuery,
            SearchTemplateAvailability availability, bool includesScopeItems, Guid sessionId)
        {
            // The procedure returns the stored template as one row; no row means the create
            // produced nothing and is reported as a missing template.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[create_search_template]");
                        this.BindGuidType("@id", id.ToString());
                        this.BindNameType("@name", name);
                        this.BindDescription("@description", description);
                        // The enum is stored by its name, so renaming a SearchTemplateAvailability
                        // member changes what is written; values longer than 40 characters do not
                        // fit the parameter.
                        this.BindString("@availability", availability.ToString(), AVAILABILITY_MAX_SIZE, true, System.Data.SqlDbType.NVarChar);
                        this.BindBoolean("@includesScopeItems", includesScopeItems);
                        // The query text is stored as UTF-8 bytes and decoded back the same way in
                        // SearchTemplateColumns.Bind, so both sides must keep the same encoding. A
                        // null searchQuery throws here before anything reaches the database.
                        this.BindVarBinaryMax("@searchQuery", System.Text.Encoding.UTF8.GetBytes(searchQuery));
                        this.BindSIDType("@owner", authenticatedUserSid);
                        // The session id is passed so the procedure can run its concurrency check
                        // against other sessions editing the same template.
                        this.BindGuid("@sessionId", sessionId);

                        var reader = this.ExecuteReader();

                        if (!reader.Read())
                        {
                            throw new SearchTemplateNotExistException();
                        }

                        var searchTemplate = SearchTemplateColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return searchTemplate;
                    });
        }

        /// <summary>
        /// Create a search template find (search state). Returns the search template find state attached to the search template.
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="count">Max number. Determines the page size.</param>
        /// <param name="startIndex">Start index for search query.</param>
        /// <param name="keywordFilter">Keyword filter used.</param>
        /// <param name="privateOnly">True if only search templates owned by the user are included.</param>
        public ISearchTemplateFind CreateSearchTemplateFind(string authenticatedUserSid, int count, int startIndex, string keywordFilter, bool privateOnly)
        {
            // Saves the paging state (page size, start index, keyword filter, private flag) and
            // returns it with its new id, which FindSearchTemplates(sid, findId) later uses.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[create_search_template_find]");
                        this.BindInt("@count", count);
                        this.BindInt("@startIndex", startIndex);
                        // The keyword filter is bound with the flag set to false, unlike
                        // availability, and is limited to 256 characters.
                        this.BindString("@keywordFilter", keywordFilter, KEYWORD_FILTER_MAX_SIZE, false, System.Data.SqlDbType.NVarChar);
                        this.BindBoolean("@privateOnly", privateOnly);
                        this.BindSIDType("@owner", authenticatedUserSid);

                        var reader = this.ExecuteReader();

                        // An empty result is reported as a missing template, even though a find
                        // state, not a template, was being created.
                        if (!reader.Read())
                        {
                            throw new SearchTemplateNotExistException();
                        }

                        var searchTemplateFind = SearchTemplateFindColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return searchTemplateFind;
                    });
        }

        /// <summary>
        /// Delete search template by id
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="id">Search Template ID</param>
        /// <param name="sessionId">The session ID used to track concurrency checks</param>
        public void DeleteSearchTemplate(string authenticatedUserSid, Guid id, Guid sessionId)
        {
            // Nothing is read back, so whether a row was actually deleted is up to the procedure.
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("[Search].[delete_search_template]");
                this.BindGuidType("@id", id.ToString());
                this.BindSIDType("@owner", authenticatedUserSid);
                this.BindGuid("@sessionId", sessionId);

                this.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Find all search template details joined with search template from the search template state id.
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="findId">Id of the search template find (search state)</param>
        public ISearchTemplateItem[] FindSearchTemplates(string authenticatedUserSid, Guid findId)
        {
            // Returns the templates for a stored find; an unknown find id gives an empty array,
            // not an exception.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[query_search_templates_by_findid]");
                        this.BindGuid("@id", findId);
                        this.BindSIDType("@owner", authenticatedUserSid);

                        var reader = this.ExecuteReader();

                        var list = new List<ISearchTemplateItem>();

                        while (reader.Read())
                        {
                            list.Add(SearchTemplateColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return list.ToArray();
                    });
        }

        /// <summary>
        /// Find all search template details with a specific search query.
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="count">Max number. Determines the page size.</param>
        /// <param name="startIndex">Start index for search query.</param>
        /// <param name="keywordFilter">Keyword filter used.</param>
        /// <param name="privateOnly">True if only search templates owned by the user are included.</param>
        public ISearchTemplateItem[] FindSearchTemplates(string authenticatedUserSid, int count, int startIndex, string keywordFilter, bool privateOnly)
        {
            // Runs the paging query directly without storing a find; the parameters match
            // CreateSearchTemplateFind.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[query_search_templates_by_searchquery]");
                        this.BindSIDType("@owner", authenticatedUserSid);
                        this.BindInt("@count", count);
                        this.BindInt("@startIndex", startIndex);
                        this.BindString("@keywordFilter", keywordFilter, KEYWORD_FILTER_MAX_SIZE, false, System.Data.SqlDbType.NVarChar);
                        this.BindBoolean("@privateOnly", privateOnly);

                        var reader = this.ExecuteReader();

                        var list = new List<ISearchTemplateItem>();

                        while (reader.Read())
                        {
                            list.Add(SearchTemplateColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return list.ToArray();
                    });
        }

        /// <summary>
        /// Get the search template based on the Id
        /// </summary>
        ///<param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="id">Id of the search template</param>
        public ISearchTemplateItem QuerySearchTemplate(string authenticatedUserSid, Guid id)
        {
            // Exactly one row is expected; none throws SearchTemplateNotExistException and a
            // second result set throws as well.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[query_search_template_by_id]");
                        this.BindGuid("@id", id);
                        this.BindSIDType("@owner", authenticatedUserSid);

                        var reader = this.ExecuteReader();

                        if (!reader.Read())
                        {
                            throw new SearchTemplateNotExistException();
                        }

                        var searchTemplate = SearchTemplateColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return searchTemplate;
                    });
        }
        /// <summary>
        /// Get the search template find based on the Id
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="id">Id of the search template state</param>
        public ISearchTemplateFind QuerySearchTemplateFind(string authenticatedUserSid, Guid id)
        {
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[query_search_template_find_by_id]");
                        this.BindGuid("@id", id);
                        this.BindSIDType("@owner", authenticatedUserSid);

                        var reader = this.ExecuteReader();

                        if (!reader.Read())
                        {
                            throw new SearchTemplateNotExistException();
                        }

                        var searchTemplateFind = SearchTemplateFindColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return searchTemplateFind;
                    });
        }

        /// <summary>
        /// Get all search template finds sorted with the lastest search as first item in array.
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        public ISearchTemplateFind[] QuerySearchTemplateFinds(string authenticatedUserSid)
        {
            // The order of the array, latest search first, comes from the procedure; this code
            // keeps rows in the order read.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[query_search_template_finds]");
                        this.BindSIDType("@owner", authenticatedUserSid);

                        var reader = this.ExecuteReader();

                        var list = new List<ISearchTemplateFind>();

                        while (reader.Read())
                        {
                            list.Add(SearchTemplateFindColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return list.ToArray();
                    });
        }

        /// <summary>
        /// Update search template
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="id">Id of the search template</param>
        /// <param name="name">Search template name</param>
        /// <param name="description">Search template description.</param>
        /// <param name="availability">Availability level for search template</param>
        /// <param name="includesScopeItems">True if the template contains scope items</param>
        /// <param name="sessionId">The session ID used to track concurrency checks</param>
        /// <param name="searchQuery">Search query stored in the template</param>
        public ISearchTemplateItem UpdateSearchTemplate(string authenticatedUserSid, Guid id, string name, string description, string searchQuery,
            SearchTemplateAvailability availability, bool includesScopeItems, Guid sessionId)
        {
            // Parameters are bound exactly as in CreateSearchTemplate; only the procedure differs.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[update_search_template]");
                        this.BindGuidType("@id", id.ToString());
                        this.BindNameType("@name", name);
                        this.BindDescription("@description", description);
                        this.BindString("@availability", availability.ToString(), AVAILABILITY_MAX_SIZE, true, System.Data.SqlDbType.NVarChar);
                        this.BindBoolean("@includesScopeItems", includesScopeItems);
                        this.BindVarBinaryMax("@searchQuery", System.Text.Encoding.UTF8.GetBytes(searchQuery));
                        this.BindSIDType("@owner", authenticatedUserSid);
                        this.BindGuid("@sessionId", sessionId);

                        var reader = this.ExecuteReader();

                        if (!reader.Read())
                        {
                            throw new SearchTemplateNotExistException();
                        }

                        var searchTemplate = SearchTemplateColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }
                        return searchTemplate;
                    });
        }
        /// <summary>
        /// Update search template.
        /// </summary>
        /// <param name="authenticatedUserSid">Authenticated user SID</param>
        /// <param name="id">Id of the search template</param>
        /// <param name="count">Max number. Determines the page size.</param>
        /// <param name="startIndex">Start index for search query.</param>
        /// <param name="keywordFilter">Keyword filter used.</param>
        /// <param name="privateOnly">True if only search templates owned by the user are included.</param>
        public ISearchTemplateFind UpdateSearchTemplateFind(string authenticatedUserSid, Guid id, int count, int startIndex, string keywordFilter, bool privateOnly)
        {
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("[Search].[update_search_template_find]");
                        // The id is bound with BindUniqueIdentifier here, while the other methods
                        // use BindGuid or BindGuidType for ids.
                        this.BindUniqueIdentifier("@id", id);
                        this.BindInt("@count", count);
                        this.BindInt("@startIndex", startIndex);
                        this.BindString("@keywordFilter", keywordFilter, KEYWORD_FILTER_MAX_SIZE, false, System.Data.SqlDbType.NVarChar);
                        this.BindBoolean("@privateOnly", privateOnly);
                        this.BindSIDType("@owner", authenticatedUserSid);

                        var reader = this.ExecuteReader();

                        if (!reader.Read())
                        {
                            throw new SearchTemplateNotExistException();
                        }

                        var searchTemplateFind = SearchTemplateFindColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return searchTemplateFind;
                    });
        }
        #endregion

        private static class SearchTemplateColumns
        {
            #region Column Definitions

            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static readonly DatabaseColumnBinder Availability = new DatabaseColumnBinder("Availability");
            private static readonly DatabaseColumnBinder IncludesScopeItems = new DatabaseColumnBinder("IncludesScopeItems");
            private static readonly DatabaseColumnBinder SearchQuery = new DatabaseColumnBinder("SearchQuery");

            #endregion

            #region Binding Columns

            /// <summary>
            /// An availability the enum cannot parse, compared without case, falls back to Public
            /// instead of failing, so unknown stored values widen visibility.
            /// </summary>
            public static ISearchTemplateItem Bind(DatabaseDataReader reader)
            {
                SearchTemplateAvailability availability;
                if (!Enum.TryParse(Availability.GetString(reader), true, out availability))
                {
                    availability = SearchTemplateAvailability.Public;
                }

                return new SearchTemplateItem
                {
                    Id = Id.GetGuid2(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    Availability = availability,
                    IncludesScopeItems = IncludesScopeItems.GetBoolean(reader),
                    SearchQuery = Encoding.UTF8.GetString(SearchQuery.GetBinary(reader, false))
                };
            }
            #endregion
        }

        private static class SearchTemplateFindColumns
        {
            #region Column Definitions

            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static readonly DatabaseColumnBinder Count = new DatabaseColumnBinder("Count");
            private static readonly DatabaseColumnBinder StartIndex = new DatabaseColumnBinder("StartIndex");
            private static readonly DatabaseColumnBinder KeywordFilter = new DatabaseColumnBinder("KeywordFilter");
            private static readonly DatabaseColumnBinder PrivateOnly = new DatabaseColumnBinder("PrivateOnly");

            #endregion

            #region Binding Columns

            /// <summary>
            /// Maps one row of a find result; all columns are read without defaults, so a null in
            /// any of them is not covered here.
            /// </summary>
            public static ISearchTemplateFind Bind(DatabaseDataReader reader)
            {
                return new SearchTemplateFind
                {
                    Id = Id.GetGuid2(reader),
                    Count = Count.GetInt32(reader),
                    StartIndex = StartIndex.GetInt32(reader),
                    KeywordFilter = KeywordFilter.GetString(reader),
                    PrivateOnly = PrivateOnly.GetBoolean(reader)
                };
            }
            #endregion
        }

        private const int KEYWORD_FILTER_MAX_SIZE = 256;
        private const int AVAILABILITY_MAX_SIZE = 40;
    }
    #endregion

}
