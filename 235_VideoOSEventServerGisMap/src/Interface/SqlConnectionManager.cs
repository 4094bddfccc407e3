/*
 * Abstract provider of a SqlConnection for the database code. One shared implementation is held in
 * Instance and is set by a subclass.
 */
using System.Data.SqlClient;

namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class SqlConnectionManager
    {
        private static SqlConnectionManager _instance;

        public abstract SqlConnection SqlConnection { get; }

        public static SqlConnectionManager Instance { get => _instance; protected set => _instance = value; }
    }
}
