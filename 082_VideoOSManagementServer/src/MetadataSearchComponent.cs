/*
 * Serves the metadata search configuration from stored procedures through four shared runners:
 * QueryById for one item, QueryByIds for a batch, QueryIds for id lists, and UpdateVisibility for
 * the only writes. Each public method only names its procedure and, for reads, a static Bind
 * method that maps the current row. Every runner prepares, binds and reads inside
 * Connection.ExecuteRetryable, so a retry starts from scratch.
 */
using System;
using System.Collections.Generic;

using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The metadata search configuration: categories, filters, object definitions, search paths,
    /// class candidates and properties. The procedure names and columns are this build's own (the
    /// schema is not in the tree): one procedure a query, ids as &lt;Ids&gt; XML, one row an item.
    /// An id that is not found reads as null.
    /// </summary>
    internal sealed class MetadataSearchComponent : GeminiResourceComponent, IMetadataSearchComponent
    {
        /// <summary>
        /// The binders are static and shared: each names one column, every Bind method reads Id,
        /// and each then picks the other columns its item has.
        /// </summary>
        private static readonly DatabaseColumnBinder IdColumn = new DatabaseColumnBinder("Id");
        private static readonly DatabaseColumnBinder NameColumn = new DatabaseColumnBinder("Name");
        private static readonly DatabaseColumnBinder VisibilityColumn = new DatabaseColumnBinder("Visibility");
        private static readonly DatabaseColumnBinder ObjectRootColumn = new DatabaseColumnBinder("ObjectRoot");
        private static readonly DatabaseColumnBinder PathColumn = new DatabaseColumnBinder("Path");
        private static readonly DatabaseColumnBinder PropertyIdColumn = new DatabaseColumnBinder("PropertyId");

        #region Filters

        public MetadataFilter QueryFilterById(string id)
        {
            return QueryById("query_metadata_filter_by_id", id, BindFilter);
        }

        public MetadataFilter[] QueryFiltersByIds(string[] ids)
        {
            return QueryByIds("query_metadata_filters_by_ids", ids, BindFilter);
        }

        public string[] QueryFilterIdsByCategoryId(string categoryId)
        {
            // The category id is bound as a GUID under @category_id, and the ids come back in the
            // order the procedure returns them.
            return QueryIds("query_metadata_filter_ids_by_category_id", "@category_id", categoryId);
        }

        public void UpdateFilterVisibility(string id, bool visibility)
        {
            UpdateVisibility("update_metadata_filter_visibility", id, visibility);
        }

        #endregion

        #region Categories

        public MetadataCategory QueryCategoryById(string id)
        {
            return QueryById("query_metadata_category_by_id", id, BindCategory);
        }

        public MetadataCategory[] QueryCategoriesByIds(string[] ids)
        {
            return QueryByIds("query_metadata_categories_by_ids", ids, BindCategory);
        }

        public string[] QueryCategoryIds()
        {
            // Passing null as the parameter name makes QueryIds bind nothing and return every
            // category id.
            return QueryIds("query_metadata_category_ids", null, null);
        }

        public void UpdateCategoryVisibility(string id, bool visibility)
        {
            UpdateVisibility("update_metadata_category_visibility", id, visibility);
        }

        #endregion

        #region ObjectDefinitions

        public MetadataObjectDefinition QueryObjectDefinitionById(string id)
        {
            return QueryById("query_metadata_object_definition_by_id", id, BindObjectDefinition);
        }

        public MetadataObjectDefinition[] QueryObjectDefinitionsByIds(string[] ids)
        {
            return QueryByIds("query_metadata_object_definitions_by_ids", ids, BindObjectDefinition);
        }

        public string[] QueryObjectDefinitionIds()
        {
            // Object definitions, like categories, are listed without a parent.
            return QueryIds("query_metadata_object_definition_ids", null, null);
        }

        #endregion

        #region SearchPathes

        public string[] QuerySearchPathIdsByObjectDefinitionId(string objectDefinitionId)
        {
            // Search paths are listed per object definition, through the parent-id form of
            // QueryIds.
            return QueryIds("query_metadata_search_path_ids_by_object_definition_id", "@object_definition_id", objectDefinitionId);
        }

        public MetadataSearchPath QuerySearchPathById(string id)
        {
            return QueryById("query_metadata_search_path_by_id", id, BindSearchPath);
        }

        public MetadataSearchPath[] QuerySearchPathsByIds(string[] ids)
        {
            return QueryByIds("query_metadata_search_paths_by_ids", ids, BindSearchPath);
        }

        #endregion

        public MetadataClassCandidate QueryClassCandidateById(string id)
        {
            return QueryById("query_metadata_class_candidate_by_id", id, BindClassCandidate);
        }

        public MetadataClassCandidate[] QueryClassCandidatesByIds(string[] ids)
        {
            return QueryByIds("query_metadata_class_candidates_by_ids", ids, BindClassCandidate);
        }

        public string[] QueryClassCandidateIdsByCategoryId(string categoryId)
        {
            // Class candidates are listed per category and properties per filter, both through the
            // same parent-id form.
            return QueryIds("query_metadata_class_candidate_ids_by_category_id", "@category_id", categoryId);
        }

        public MetadataProperty QueryPropertyById(string id)
        {
            return QueryById("query_metadata_property_by_id", id, BindProperty);
        }

        public MetadataProperty[] QueryPropertiesByIds(string[] ids)
        {
            return QueryByIds("query_metadata_properties_by_ids", ids, BindProperty);
        }

        public string[] QueryPropertyIdsByFilterId(string filterId)
        {
            return QueryIds("query_metadata_property_ids_by_filter_id", "@filter_id", filterId);
        }

        private static MetadataFilter BindFilter(DatabaseDataReader reader)
        {
            // Filters and categories carry only an id and a visibility flag.
            return new MetadataFilter { Id = IdColumn.GetGuid(reader), Visibility = VisibilityColumn.GetBoolean(reader) };
        }

        private static MetadataCategory BindCategory(DatabaseDataReader reader)
        {
            return new MetadataCategory { Id = IdColumn.GetGuid(reader), Visibility = VisibilityColumn.GetBoolean(reader) };
        }

        private static MetadataObjectDefinition BindObjectDefinition(DatabaseDataReader reader)
        {
            // ObjectRoot, Path and Name are all read with the flag true.
            return new MetadataObjectDefinition { Id = IdColumn.GetGuid(reader), ObjectRoot = ObjectRootColumn.GetString(reader, true) };
        }

        private static MetadataSearchPath BindSearchPath(DatabaseDataReader reader)
        {
            // PropertyId is read with null passed as its fallback.
            return new MetadataSearchPath { Id = IdColumn.GetGuid(reader), Path = PathColumn.GetString(reader, true), PropertyId = PropertyIdColumn.GetGuid(reader, true, null) };
        }

        private static MetadataClassCandidate BindClassCandidate(DatabaseDataReader reader)
        {
            return new MetadataClassCandidate { Id = IdColumn.GetGuid(reader), Name = NameColumn.GetString(reader, true) };
        }

        private static MetadataProperty BindProperty(DatabaseDataReader reader)
        {
            return new MetadataProperty { Id = IdColumn.GetGuid(reader), Name = NameColumn.GetString(reader, true) };
        }

        /// <summary>
        /// The class constraint lets this return null when the procedure yields no row, so a
        /// missing id reads as null rather than throwing. Only the first row is bound, and a second
        /// result set throws DatabaseConfigExtraRowsException.
        /// </summary>
        private T QueryById<T>(string storedProcedure, string id, Func<DatabaseDataReader, T> bind) where T : class
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure(storedProcedure);
                BindGuidType("@id", id);

                var reader = ExecuteReader();
                T result = reader.Read() ? bind(reader) : null;
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return result;
            });
        }

        private T[] QueryByIds<T>(string storedProcedure, string[] ids, Func<DatabaseDataReader, T> bind)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure(storedProcedure);
                BindArrayAsXml("@ids", ids);

                var reader = ExecuteReader();
                var result = new List<T>();
                while (reader.Read())
                {
                    result.Add(bind(reader));
                }
                return result.ToArray();
            });
        }

        /// <summary>
        /// The ids of all items, or of the parent's items where a parent parameter is given.
        /// </summary>
        private string[] QueryIds(string storedProcedure, string parentParameterName, string parentId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure(storedProcedure);
                // A null parentParameterName binds nothing; otherwise parentId is bound as a GUID
                // under that name.
                if (parentParameterName != null)
                    BindGuidType(parentParameterName, parentId);

                var reader = ExecuteReader();
                var ids = new List<string>();
                while (reader.Read())
                {
                    // GetGuid yields the id as a string, which is the element type these lists
                    // return.
                    ids.Add(IdColumn.GetGuid(reader));
                }
                return ids.ToArray();
            });
        }

        /// <summary>
        /// Writes one flag through ExecuteNonQuery and reads nothing back, so the method returns no
        /// sign of whether a row matched.
        /// </summary>
        private void UpdateVisibility(string storedProcedure, string id, bool visibility)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure(storedProcedure);
                BindGuidType("@id", id);
                BindBoolean("@visibility", visibility);
                ExecuteNonQuery();
            });
        }
    }
}
