using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Server.Admin
{
    /// <exclude/>
    [Serializable]
    public class DbUpdateException : Exception
    {
        /// <exclude/>
        public DbUpdateException()
        { }

        /// <exclude/>
        public DbUpdateException(string message) : base(message)
        {
        }

        /// <exclude/>
        public DbUpdateException(int exitCode, string output)
            :base(string.Format(CultureInfo.InvariantCulture, "DBUpdate failed. Exit code: {0}. Output: {1}", exitCode, output))
        {
        }

        /// <exclude/>
        public DbUpdateException(string message, Exception innerException) : base(message, innerException)
        {
        }
        
        /// <exclude/>
        protected DbUpdateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
