/*
 * Presents the management server's retention option role relations as relation interfaces,
 * wrapping each server relation first in a VmoClientRetentionRelation and then in a
 * ClientRetentionOptionRelation. Every lookup goes straight to the server's collection, and each
 * access builds new wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class ClientRetentionOptionRoleRelationCollection : IClientRetentionOptionRoleRelationCollection
    {
        private readonly ManagementServer _vmoServer;

        public ClientRetentionOptionRoleRelationCollection(ManagementServer vmoServer)
        {
            _vmoServer = vmoServer;
        }

        /// <summary>
        /// Returns null rather than throwing when the id is not in the server collection.
        /// </summary>
        public IRetentionOptionRoleRelation this[Guid id]
        {
            get
            {
                if (_vmoServer.RetentionOptionRoleRelations.Contains(id))
                {
                    return new ClientRetentionOptionRelation(new VmoClientRetentionRelation(_vmoServer.RetentionOptionRoleRelations[id]));
                }

                return null;
            }
        }

        public bool Contains(Guid id)
        {
            if (_vmoServer.RetentionOptionRoleRelations.Contains(id))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks the relation up by role id; the stored option id is a string, compared
        /// case-insensitively with the Guid's default hyphenated form, so stored ids in upper or
        /// lower case both match.
        /// </summary>
        public bool ContainsRelation(Guid idRole, Guid idRetention)
        {
            if (_vmoServer.RetentionOptionRoleRelations.Contains(idRole) && string.Compare(_vmoServer.RetentionOptionRoleRelations[idRole].IdRetentionOption, idRetention.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }

        public IEnumerator<IRetentionOptionRoleRelation> GetEnumerator()
        {
            // The list is built in full before enumeration starts, so the enumerator walks a
            // snapshot and misses relations added or removed later.
            var relations = new List<VmoClientRetentionRelation>();
            foreach (var relation in _vmoServer.RetentionOptionRoleRelations)
            {
                relations.Add(new VmoClientRetentionRelation(relation));
            }

            var retRelations = new List<ClientRetentionOptionRelation>();
            foreach (var relation in relations)
            {
                retRelations.Add(new ClientRetentionOptionRelation(relation));
            }

            return retRelations.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IRetentionOptionRoleRelation CreateRetentionOptionRoleRelation(Guid idRole, Guid idRetentionOption)
        {
            RetentionOptionRoleRelation newRel = new RetentionOptionRoleRelation(_vmoServer, idRole, idRetentionOption);
            // After Create, the relation is read back by role id; if the server collection does
            // not hold it, an ArgumentException is thrown and nothing is returned.
            newRel.Create();

            if (!_vmoServer.RetentionOptionRoleRelations.Contains(idRole))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Retention option relation for role {0} already exists", idRole));
            }
            else
            {
                return new ClientRetentionOptionRelation(new VmoClientRetentionRelation(_vmoServer.RetentionOptionRoleRelations[idRole]));
            }
        }
    }
}
