/*
 * Defines the exception for a search-template delete error, with error code 66051. That code is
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
    internal class SearchTemplateDeleteException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66051;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public SearchTemplateDeleteException() : base(VmoResources.VMO66051)
        {
        }

        [SqlErrorAttribute(SqlErrorCode)]
        public SearchTemplateDeleteException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        protected SearchTemplateDeleteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
