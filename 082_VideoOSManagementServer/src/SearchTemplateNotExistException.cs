/*
 * Defines the exception for a missing search template, with error code 66052. That code is both
 * its default code and the value in the SqlErrorAttribute on the database-error constructor. That
 * constructor ignores its arguments and chains to the parameterless one for the resource message.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Server;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    [Serializable]
    internal class SearchTemplateNotExistException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66052;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public SearchTemplateNotExistException() : base(VmoResources.VMO66052)
        {
        }

        [SqlErrorAttribute(SqlErrorCode)]
        public SearchTemplateNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        protected SearchTemplateNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
