/*
 * Exposes PatrollingProfile through the generic object protocol, turning profiles into
 * GenericObject2 property bags related to their camera and turning client bags back into profiles.
 * Every operation delegates to the static PatrollingProfile methods, so permission filtering,
 * validation, change events and session logging all happen there; this class only converts. No
 * method uses the entity names, propertiesToLoad or clientVersion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [EntityName(EntityKind.PatrollingProfile)]
    class PatrollingProfileGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// The generic object's property names (the names the VMO client reads).
        /// </summary>
        private static class Properties
        {
            /// <summary>
            /// ConvertToGenericObject2 writes these names and ConvertToPatrollingProfile reads
            /// them, so renaming one changes what the client sees in both directions.
            /// </summary>
            public const string CameraDeviceId = "CameraDeviceId";
            public const string DefinitionXml = "DefinitionXml";
            public const string Description = "Description";
            public const string Id = "Id";
            public const string LastModified = "LastModified";
            public const string Name = "Name";
        }

        /// <summary>
        /// Returns null unless exactly one profile survives lookup and permission filtering, so a
        /// missing profile looks the same as one the caller may not read.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            PatrollingProfile[] patrollingProfiles =
                PatrollingProfile.QueryPatrollingProfiles(requestContext, new string[] {id});

            if (patrollingProfiles != null && patrollingProfiles.Length == 1)
            {
                return ConvertToGenericObject2(patrollingProfiles[0]);
            }

            return null;
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Ids the caller cannot read are dropped rather than returned as nulls, so the result
            // may be shorter than ids.
            return ConvertToGenericObject2s(PatrollingProfile.QueryPatrollingProfiles(requestContext, ids));
        }

        /// <summary>
        /// parentId is taken as the camera device id whatever parentEntityName says, and the
        /// results carry the same read-permission filter.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            return PatrollingProfile.QueryPatrollingProfiles(requestContext, parentId).Select(f => (f.Id)).ToArray();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Properties missing from the request stay at their defaults. A missing Id still
            // reaches CreatePatrollingProfile, which replaces the id with GetGuid's result.
            PatrollingProfile patrollingProfile = ConvertToPatrollingProfile(properties);
            patrollingProfile.CustomProperties = customProperties;
            return ConvertToGenericObject2(PatrollingProfile.CreatePatrollingProfile(requestContext, patrollingProfile));
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // An unknown id makes DeletePatrollingProfile throw
            // RemoveNonExistingPatrollingProfileException.
            PatrollingProfile.DeletePatrollingProfile(requestContext, id);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // The profile id comes from the property bag, not from the GenericObject2's own id.
            PatrollingProfile patrollingProfile = ConvertToPatrollingProfile(genericObject);
            patrollingProfile.CustomProperties = customProperties;
            return ConvertToGenericObject2(PatrollingProfile.UpdatePatrollingProfile(requestContext, patrollingProfile));
        }
        

        #region Converting

        /// <summary>
        /// Null input returns null, which the query, create and update methods pass straight to the
        /// client.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(PatrollingProfile patrollingProfile)
        {
            if (patrollingProfile != null)
            {
                List<ObjectProperty2> properties = new List<ObjectProperty2>();
                properties.Add(new ObjectProperty2(Properties.Id, patrollingProfile.Id));
                properties.Add(new ObjectProperty2(Properties.Name, patrollingProfile.Name));
                properties.Add(new ObjectProperty2(Properties.LastModified, patrollingProfile.LastModified));
                properties.Add(new ObjectProperty2(Properties.Description, patrollingProfile.Description));
                properties.Add(new ObjectProperty2(Properties.CameraDeviceId, patrollingProfile.CameraDeviceId));
                properties.Add(new ObjectProperty2(Properties.DefinitionXml, patrollingProfile.DefinitionXml));

                List<RelationProperty> relations = new List<RelationProperty>();
                // Each object carries one relation, to its camera, in addition to the
                // CameraDeviceId property.
                relations.Add(new RelationProperty(EntityKind.CameraDevice, patrollingProfile.CameraDeviceId));
                
                return new GenericObject2(patrollingProfile.Id, EntityKind.PatrollingProfile, properties.ToArray(), relations.ToArray());
            }

            return null;
        }

        private static GenericObject2[] ConvertToGenericObject2s(PatrollingProfile[] patrollingProfiles)
        {
            // Null profiles are skipped, so the result never contains null slots.
            List<GenericObject2> result = new List<GenericObject2>();
            foreach (PatrollingProfile patrollingProfile in patrollingProfiles)
            {
                if (patrollingProfile != null)
                {
                    result.Add(ConvertToGenericObject2(patrollingProfile));
                }
            }
            return result.ToArray();
        }

        private static PatrollingProfile ConvertToPatrollingProfile(GenericObject2 genericObject)
        {
            return ConvertToPatrollingProfile(genericObject.Properties);
        }

        /// <summary>
        /// Copies only the properties present. LastModified is read here, but
        /// UpdatePatrollingProfile does not pass it to the component, so it has no effect on
        /// writes.
        /// </summary>
        private static PatrollingProfile ConvertToPatrollingProfile(ObjectProperty2[] properties)
        {
            PatrollingProfile result = new PatrollingProfile();

            if (GenericObjectHelper2.Contains(properties, Properties.Id))
            {
                result.Id = GenericObjectHelper2.GetProperty<string>(properties, Properties.Id);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.Name))
            {
                result.Name = GenericObjectHelper2.GetProperty<string>(properties, Properties.Name);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.Description))
            {
                result.Description = GenericObjectHelper2.GetProperty<string>(properties, Properties.Description);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.LastModified))
            {
                result.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, Properties.LastModified);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.CameraDeviceId))
            {
                result.CameraDeviceId = GenericObjectHelper2.GetProperty<string>(properties, Properties.CameraDeviceId);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.DefinitionXml))
            {
                result.DefinitionXml = GenericObjectHelper2.GetProperty<string>(properties, Properties.DefinitionXml);
            }

            return result;
        }
        #endregion
    }
}
