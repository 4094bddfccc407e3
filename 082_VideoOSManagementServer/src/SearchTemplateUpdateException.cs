/*
 * Defines the exception for a search-template update error, with error code 66050. That code is
 * both its default code and the value in the SqlErrorAttribute on the database-error constructor.
 * That constructor ignores its arguments and chains to the parameterless one for the resource
 * message.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Server;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    [Serializable]
    internal class SearchTemplateUpdateException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66050;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public SearchTemplateUpdateException() : base(VmoResources.VMO66050)
        {
        }

        [SqlErrorAttribute(SqlErrorCode)]
        public SearchTemplateUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        protected SearchTemplateUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
