/*
 * Defines a Guid-addressed collection of links between roles and retention options, and the link
 * itself.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Administration.AddIn
{
    public interface IClientRetentionOptionRoleRelationCollection : IEnumerable<IRetentionOptionRoleRelation>
    {
        IRetentionOptionRoleRelation this[Guid id] { get; }
        bool Contains(Guid id);
        IRetentionOptionRoleRelation CreateRetentionOptionRoleRelation(Guid idRole, Guid idRetentionOption);
    }

    public interface IRetentionOptionRoleRelation
    {
        /// <summary>
        /// The ids are read back as strings, although they are created and updated from Guid
        /// values.
        /// </summary>
        string IdRole { get; }
        string IdRetentionOption { get; }
        void Update(Guid idRetentionOption, string retentionName);
        void Delete();
    }
}
