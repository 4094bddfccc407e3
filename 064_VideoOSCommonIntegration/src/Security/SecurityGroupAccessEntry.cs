using System;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// In memory representation of a security group access entry.
    /// </summary>
    public class SecurityGroupAccessEntry
    {
        /// <summary>
        /// Every property reads straight from this row, so the values follow any later change made
        /// to the row in its dataset.
        /// </summary>
        private SecurityDataSet.SecurityGroupAccessEntryRow row;

        /// <summary>
        /// True if deny rule.
        /// </summary>
        public bool Deny
        {
            // Reads the typed column directly; for a DBNull value the generated accessor throws
            // rather than returning a default.
            get { return row.access_deny; }
        }

        /// <summary>
        /// The action name for the rule.
        /// </summary>
        public string ActionName
        {
            get { return row.action_name; }
        }

        /// <summary>
        /// The namespaceidentifier of the rule.
        /// </summary>
        public Guid NamespaceId
        {
            get { return row.namespace_id; }
        }

        /// <summary>
        /// The object id of the rule (Camera id etc.).
        /// </summary>
        public string ObjectId
        {
            get { return row.object_id; }
        }

        /// <summary>
        /// The sid that the rule applies to.
        /// </summary>
        public string UserSid
        {
            get { return row.user_sid; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="row"></param>
        public SecurityGroupAccessEntry(SecurityDataSet.SecurityGroupAccessEntryRow row)
        {
            // Keeps a reference to the row rather than copying values, so this entry is only as
            // valid as the row it wraps.
            this.row = row;
        }
    }
}
