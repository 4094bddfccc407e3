using System;
using VideoOS.Management.Server;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface solely to modify information related to the <see cref="RetentionOptionRoleRelation">retetion options role relations</see>.
    /// </summary>
    public interface IRetentionOptionRoleRelationComponent : IDisposable
    {
        /// <summary>
        /// Create a relation between a role and a retention option.
        /// </summary>
        /// <param name="idRole">Id of the Retention Option Role that should be related to Retention option.</param>
        /// <param name="idRetention">Id of the Retention Option that should be related to Retention Role.</param>
        void CreateRetentionRelation(string idRole, string idRetention);

        /// <summary>
        /// Query all retention options roles relations ids.
        /// </summary>
        /// <returns> Array of Retention Option Role Relation id. </returns>
        string[] QueryRetentionOptionRoleRelationIds();

        /// <summary>
        /// Query a specific retention option role relation with associated retention option info.
        /// </summary>
        /// <param name="id"> Id of the requested retention option role relation.</param>
        /// <returns> RetentionOptionRoleRelation. </returns>
        RetentionOptionRoleRelation QueryRetentionOptionByRoleId(string id);

        /// <summary>
        /// Query all retention option roles relations with associated retention option info.
        /// </summary>
        /// <returns>Array of Retention Option Role Relation with retention option info. </returns>
        RetentionOptionRoleRelation[] QueryRetentionOptionRelations();

        /// <summary>
        /// Query a specific set of retention option role relation with associated retention option info.
        /// </summary>
        /// <param name="ids"> Id of the requested retention option role relation.</param>
        /// <returns> Array of Retention Option Role Relation with retention option info. </returns>
        RetentionOptionRoleRelation[] QueryRetentionOptionRoleRelationsByIds(string[] ids);

        /// <summary>
        /// Updates a relation between a role and a retention option.
        /// </summary>
        /// <param name="idRole"> Id of the retention option role relation to be edited.</param>
        /// <param name="idRetention"> Id of the new retention option for the defined retention option role relation.</param>
        /// <param name="retentionName"> Name of the new retention option for the defined retention option role relation.</param>
        /// <param name="sessionId">The session Id</param>
        void UpdateRetentionRelation(string idRole, string idRetention, string retentionName, Guid sessionId);

        /// <summary>
        /// Delete a relation between a role and a retention option.
        /// </summary>
        /// <param name="idRole">Id of the retention option role relation that should be deleted. </param>
        void DeleteRetentionRelation(string idRole);

    }
}
