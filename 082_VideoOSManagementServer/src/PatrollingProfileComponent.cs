using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds the database functions for patrolling profiles.
    /// </summary>
    internal sealed class PatrollingProfileComponent : GeminiResourceComponent, IPatrollingProfileComponent, IDisposable
    {
        /// <summary>
        /// Query data for the specified patrolling profile.
        /// </summary>
        /// <param name="patrollingProfileId">The patrolling profile to query for.</param>
        public PatrollingProfile QueryPatrollingProfileById(string patrollingProfileId)
        {
            // Every call runs inside ExecuteRetryable, so each delegate rebinds all parameters and
            // may run more than once.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_patrolling_profile_by_id");
                BindGuidType("@patrolling_profile_id", patrollingProfileId);
                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    // An unknown profile id yields null instead of an exception, so callers must
                    // check the result.
                    return null;
                }

                // Read the patrollingProfile
                PatrollingProfile patrollingProfile = PatrollingProfileColumns.Bind(reader);

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return patrollingProfile;
            });
        }

        /// <summary>
        /// Query data for the patrolling profiles of the specified camera.
        /// </summary>
        /// <param name="cameraDeviceId">The camera device id.</param>
        public PatrollingProfile[] QueryPatrollingProfiles(string cameraDeviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_patrolling_profiles_by_camera");
                BindGuidType("@camera_id", cameraDeviceId);
                DatabaseDataReader reader = ExecuteReader();
                List<PatrollingProfile> patrollingProfiles = new List<PatrollingProfile>();
                while (reader.Read())
                {
                    patrollingProfiles.Add(PatrollingProfileColumns.Bind(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return patrollingProfiles.ToArray();
            });
        }

        /// <summary>
        /// Query data for the specified patrolling profiles.
        /// </summary>
        /// <param name="patrollingProfileIds">The ids of the patrolling profile to query for.</param>
        public PatrollingProfile[] QueryPatrollingProfiles(string[] patrollingProfileIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_patrolling_profiles_by_ids");
                // All ids travel in one table-valued parameter; ids without a matching profile are
                // left out of the result rather than raising an error.
                BindIdTable("@patrolling_profile_ids", patrollingProfileIds);
                List<PatrollingProfile> patrollingProfiles = new List<PatrollingProfile>();
                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                {
                    patrollingProfiles.Add(PatrollingProfileColumns.Bind(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return patrollingProfiles.ToArray();
            });
        }

        /// <summary>
        /// Create a new patrolling profile
        /// </summary>
        /// <param name="cameraDeviceId">The camera device id.</param>
        /// <param name="newPatrollingProfile">The new patrolling profile.</param>
        /// <param name="sessionId">The session id.</param>
        public void CreatePatrollingProfile(string cameraDeviceId, PatrollingProfile newPatrollingProfile, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("create_patrolling_profile");
                    BindGuidType("@patrolling_id", newPatrollingProfile.Id);
                    BindGuidType("@device_id", cameraDeviceId);
                    BindNameType("@name", newPatrollingProfile.Name);
                    BindDescription("@description", newPatrollingProfile.Description);
                    // The definition is bound as NVarChar with Int32.MaxValue as its length, so it
                    // is not truncated to a fixed size and keeps Unicode text.
                    BindString("@definition", newPatrollingProfile.DefinitionXml, Int32.MaxValue, true, SqlDbType.NVarChar);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Update the specified patrolling profile
        /// </summary>
        /// <param name="patrollingProfileId">The patrolling profile id.</param>
        /// <param name="name">The patrolling profile name.</param>
        /// <param name="description">The patrolling profile description.</param>
        /// <param name="definitionXml">The patrolling profile definition xml.</param>
        /// <param name="sessionId">The session id.</param>
        public void UpdatePatrollingProfile(string patrollingProfileId, string name, string description, string definitionXml, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_patrolling_profile");
                    BindGuidType("@patrolling_id", patrollingProfileId);
                    BindNameType("@name", name);
                    BindDescription("@description", description);
                    BindString("@definition", definitionXml, Int32.MaxValue, true, SqlDbType.NVarChar);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Delete the specified patrolling profile
        /// </summary>
        /// <param name="patrollingProfileId">The patrolling profile id.</param>
        /// <param name="name">The patrolling profile name.</param>
        /// <param name="sessionId">The session id.</param>
        public void DeletePatrollingProfile(string patrollingProfileId, string name, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_patrolling_profile");
                    BindGuidType("@patrolling_id", patrollingProfileId);
                    // The name is passed along with the id so the procedure receives it on
                    // deletion.
                    BindNameType("@name", name);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Maps one row of a patrolling profile result set; these column names differ in style from
        /// the parameter names used when writing.
        /// </summary>
        internal static class PatrollingProfileColumns
        {
            private static DatabaseColumnBinder IdColumn = new DatabaseColumnBinder("IDPatrollingProfile");
            private static DatabaseColumnBinder NameColumn = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder DescriptionColumn = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder CameraDeviceIdColumn = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder LastModifiedColumn = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder DefinitionColumn = new DatabaseColumnBinder("Definition");

            public static PatrollingProfile Bind(DatabaseDataReader reader)
            {
                var patrollingProfile = new PatrollingProfile
                {
                    Id = IdColumn.GetGuid2(reader).ToString(),
                    Name = NameColumn.GetString(reader, false),
                    CameraDeviceId = CameraDeviceIdColumn.GetGuid2(reader).ToString(),
                    Description = DescriptionColumn.GetString(reader, true),
                    LastModified = LastModifiedColumn.GetDateTime(reader),
                    DefinitionXml = DefinitionColumn.GetString(reader, true)
                };

                return patrollingProfile;
            }
        }
    }
}
