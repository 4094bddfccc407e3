using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The base of the management server's database components: a SqlResourceComponent whose
    /// connection comes from the request's database settings, and whose database errors become
    /// the exceptions marked with SqlErrorAttribute.
    /// </summary>
    internal abstract class GeminiResourceComponent : SqlResourceComponent
    {
        private static readonly ILog Logger = LogManager.GetLogger("SQLLog");

        private static readonly Dictionary<int, ConstructorInfo> ExceptionConstructors = RegisterExceptions(typeof(GeminiResourceComponent).Assembly);

        private DatabaseTransaction _transaction;

        /// <summary>
        /// A component that GeminiResourceManagerService creates; Initialize gives it its request.
        /// </summary>
        protected GeminiResourceComponent()
        {
        }

        /// <summary>
        /// A component on the connection manager given.
        /// </summary>
        protected GeminiResourceComponent(ISqlConnectionManager sqlConnectionManager)
            : base(sqlConnectionManager, 0, 0)
        {
        }

        /// <summary>
        /// The request this component works for.
        /// </summary>
        protected IGeminiRequestContext RequestContext { get; private set; }

        internal void Initialize(IGeminiRequestContext requestContext)
        {
            RequestContext = requestContext;
            if (Connection == null)
            {
                Connection = requestContext.GetDatabaseSettings().GetSqlConnectionManager().GetSqlConnection();
            }
        }

        protected TService GetService<TService>() where TService : class, IGeminiServerService
        {
            return RequestContext.GetService<TService>();
        }

        /// <summary>
        /// A new id as a string.
        /// </summary>
        internal static string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The id given in the form of a Guid string, or a new id when none is given.
        /// </summary>
        internal static string GetGuid(string id)
        {
            return String.IsNullOrEmpty(id) ? GetGuid() : new Guid(id).ToString();
        }

        /// <summary>
        /// A string parameter of the procedures' nvarchar type (null sent as an empty string unless allowed).
        /// </summary>
        protected DatabaseParameter BindString(string parameterName, string parameterValue, int maxLength, bool allowNull = false)
        {
            return BindString(parameterName, parameterValue, maxLength, allowNull, SqlDbType.NVarChar);
        }

        protected void BeginTransaction(IsolationLevel isolationLevel)
        {
            _transaction = Connection.BeginTransaction(isolationLevel);
        }

        protected void CommitTransaction()
        {
            _transaction.Commit();
            _transaction = null;
        }

        protected void RollbackTransaction()
        {
            if (_transaction != null)
            {
                _transaction.Rollback();
                _transaction = null;
            }
        }

        protected override bool IsDebugEnabled => Logger.IsDebugEnabled;

        protected override void LogDebug(string entry)
        {
            Logger.LogDebug(entry);
        }

        protected override void LogWarning(string entryFormat, params object[] args)
        {
            Logger.LogWarning(entryFormat, args);
        }

        protected override void AddLogEntryDatabaseConnectionLost()
        {
            Logger.LogError("Database connection lost");
        }

        protected override void Trace(string entry)
        {
        }

        protected override void Trace(Exception ex)
        {
        }

        protected override void MapException(DatabaseException ex)
        {
            foreach (DatabaseError error in ex.Errors)
            {
                if (ExceptionConstructors.TryGetValue(error.Number, out ConstructorInfo constructor))
                {
                    throw (VmoServerException)constructor.Invoke(new object[] { ex, error });
                }
            }
        }

        private static Dictionary<int, ConstructorInfo> RegisterExceptions(Assembly assembly)
        {
            var constructors = new Dictionary<int, ConstructorInfo>();
            foreach (Type type in assembly.GetTypes())
            {
                foreach (ConstructorInfo constructor in type.GetConstructors())
                {
                    foreach (SqlErrorAttribute attribute in constructor.GetCustomAttributes(typeof(SqlErrorAttribute), false))
                    {
                        constructors.Add(attribute.ErrorCode, constructor);
                    }
                }
            }
            return constructors;
        }
    }
}
