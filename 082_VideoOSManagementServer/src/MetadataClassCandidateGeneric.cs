using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object support for metadata class candidates
    /// </summary>
    [EntityName("MetadataClassCandidate")]
    internal class MetadataClassCandidateGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query one metadata class candidate
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="id">Id of the metadata class candidate</param>
        /// <param name="propertiesToLoad">The properties within the metadata class candidate to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>The metadata class candidate.</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A missing class candidate yields null rather than an exception.
            return ConvertMetadataClassCandidateToGenericObject2(MetadataClassCandidate.QueryClassCandidateById(requestContext, id));
        }

        /// <summary>
        /// Query metadata class ids
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="parentEntityName">Name of the parent entity</param>
        /// <param name="parentId">The parent id</param>
        /// <param name="propertiesToLoad">The properties - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>Metadata class candidate ids - or null if not supported</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Class candidates are listed only under a category, with parentId used as the
            // category id; other parents give null.
            if (parentEntityName == "MetadataCategory" && entityName == "MetadataClassCandidate")
            {
                return MetadataClassCandidate.QueryClassCandidateIdsByCategoryId(requestContext, parentId);
            }
            return null;
        }

        /// <summary>
        /// Query one or more metadata class candidates
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="ids">Array of metadata class candidate ids</param>
        /// <param name="propertiesToLoad">The properties within the metadata class candidate to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>An array of metadata class candidates</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Null entries are kept as null objects in the output array.
            return ConvertMetadataClassCandidatesToGenericObject2s(MetadataClassCandidate.QueryClassCandidatesByIds(requestContext, ids));
        }

        /// <summary>
        /// Exposes Id and Name only; Name may be null and is passed through unchanged.
        /// </summary>
        private static GenericObject2 ConvertMetadataClassCandidateToGenericObject2(MetadataClassCandidate classCandidate)
        {
            if (classCandidate == null) return null;

            List<ObjectProperty2> genericProperties = new List<ObjectProperty2>();

            genericProperties.Add(new ObjectProperty2("Id", classCandidate.Id));
            genericProperties.Add(new ObjectProperty2("Name", classCandidate.Name));

            return new GenericObject2(classCandidate.Id, "MetadataClassCandidate", genericProperties.ToArray(), null);
        }

        private static GenericObject2[] ConvertMetadataClassCandidatesToGenericObject2s(MetadataClassCandidate[] classCandidates)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            // A null array throws; an empty array gives an empty result.
            foreach (MetadataClassCandidate classCandidate in classCandidates)
            {
                genericObjects.Add(ConvertMetadataClassCandidateToGenericObject2(classCandidate));
            }
            return genericObjects.ToArray();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        GenericObject2 IGenericObjectSupport2.UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Class candidates are read-only: update, create and delete all throw, and these are
            // implemented explicitly so they are reachable only through the interface.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        GenericObject2 IGenericObjectSupport2.CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        void IGenericObjectSupport2.DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }
    }
}
