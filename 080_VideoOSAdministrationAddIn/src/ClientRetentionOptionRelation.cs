/*
 * Exposes a retention option role relation through the relation interface by forwarding every
 * property and call to a wrapped VmoClientRetentionRelation.
 */
using System;

namespace VideoOS.Administration.AddIn
{
    public class ClientRetentionOptionRelation : IRetentionOptionRoleRelation
    {
        private VmoClientRetentionRelation _vmoClientRetentionRelation;

        public ClientRetentionOptionRelation(VmoClientRetentionRelation vmoClient)
        {
            _vmoClientRetentionRelation = vmoClient;
        }

        public string IdRole =>
            _vmoClientRetentionRelation.IdRole;

        public string IdRetentionOption =>
            _vmoClientRetentionRelation.IdRetentionOption;

        public string RetentionName =>
            _vmoClientRetentionRelation.RetentionName;

        /// <summary>
        /// The wrapped object does the change and the server update; nothing is cached here, so
        /// later reads show the new values.
        /// </summary>
        public void Update(Guid idRetentionOption, string retentionName)
        {
            _vmoClientRetentionRelation.Update(idRetentionOption, retentionName);
        }

        public void Delete()
        {
            _vmoClientRetentionRelation.Delete();
        }
    }
}
