/*
 * Adapts a server RetentionOptionRoleRelation to the relation interface, reading and writing its
 * properties directly and sending changes through its Update and Delete.
 */
using System;

using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class VmoClientRetentionRelation : IRetentionOptionRoleRelation
    {
        private readonly RetentionOptionRoleRelation _retentionOptionRoleRelation;

        public VmoClientRetentionRelation(RetentionOptionRoleRelation relation)
        {
            _retentionOptionRoleRelation = relation;
        }

        public string IdRole =>
            _retentionOptionRoleRelation.IdRole;

        public string IdRetentionOption
        {
            get => _retentionOptionRoleRelation.IdRetentionOption;
            set => _retentionOptionRoleRelation.IdRetentionOption = value;
        }

        public string RetentionName
        {
            get => _retentionOptionRoleRelation.RetentionName;
            set => _retentionOptionRoleRelation.RetentionName = value;
        }

        /// <summary>
        /// The Guid is stored in its default hyphenated string form, and both values are set on the
        /// wrapped relation before its Update is called.
        /// </summary>
        public void Update(Guid idRetentionOption, string retentionName)
        {
            _retentionOptionRoleRelation.IdRetentionOption = idRetentionOption.ToString();
            _retentionOptionRoleRelation.RetentionName = retentionName;
            _retentionOptionRoleRelation.Update();
        }

        public void Delete()
        {
            _retentionOptionRoleRelation.Delete();
        }
    }
}
