/*
 * Read-mostly contract over metadata search definitions: filters, categories, object definitions,
 * search paths, class candidates and properties, all addressed by string ids. Each of these six
 * kinds offers an id-listing call, a single lookup and a batch lookup by id array, so a caller
 * lists ids and then loads objects. Filter and class candidate ids are listed per category,
 * property ids per filter and search path ids per object definition. Category and object
 * definition ids are listed without a scope. The only writes are the visibility updates for
 * filters and categories.
 */
using System;

namespace VideoOS.Management.Server
{
    interface IMetadataSearchComponent : IDisposable
    {

        #region Filters

        MetadataFilter QueryFilterById(string id);

        MetadataFilter[] QueryFiltersByIds(string[] ids);

        string[] QueryFilterIdsByCategoryId(string categoryId);

        void UpdateFilterVisibility(string id, bool visibility);

        #endregion 


        #region Categories

        MetadataCategory QueryCategoryById(string id);

        MetadataCategory[] QueryCategoriesByIds(string[] ids);

        string[] QueryCategoryIds();

        void UpdateCategoryVisibility(string id, bool visibility);

        #endregion 


        #region ObjectDefinitions
        
        MetadataObjectDefinition QueryObjectDefinitionById(string id);

        MetadataObjectDefinition[] QueryObjectDefinitionsByIds(string[] ids);

        #endregion 


        #region SearchPathes

        string[] QuerySearchPathIdsByObjectDefinitionId(string objectDefinitionId);

        MetadataSearchPath QuerySearchPathById(string id);

        MetadataSearchPath[] QuerySearchPathsByIds(string[] ids);

        #endregion


        /// <summary>
        /// Lists all object definition ids without a scope, the starting point for
        /// QuerySearchPathIdsByObjectDefinitionId.
        /// </summary>
        string[] QueryObjectDefinitionIds();

        MetadataClassCandidate QueryClassCandidateById(string id);

        MetadataClassCandidate[] QueryClassCandidatesByIds(string[] ids);

        string[] QueryClassCandidateIdsByCategoryId(string categoryId);

        MetadataProperty QueryPropertyById(string id);

        MetadataProperty[] QueryPropertiesByIds(string[] ids);

        string[] QueryPropertyIdsByFilterId(string filterId);
        
    }
}
