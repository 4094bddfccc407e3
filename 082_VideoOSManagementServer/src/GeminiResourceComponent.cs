using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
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

        // The parameter types below (lengths, XML forms) are this build's own: the procedures
        // that read them are not in the tree. Each follows the nearest type of 042's base.

        protected void BindShortNameType(string parameterName, string parameterValue, bool allowNull)
        {
            BindString(parameterName, parameterValue, 128, allowNull, SqlDbType.NVarChar);
        }

        /// <summary>
        /// A device's shortcut (a short name's length).
        /// </summary>
        protected void BindShortcutType(string parameterName, string parameterValue, bool allowNull)
        {
            BindShortNameType(parameterName, parameterValue, allowNull);
        }

        /// <summary>
        /// An internal id such as a device type's database string (an enum name's type).
        /// </summary>
        protected void BindInternalIdType(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 128, false, SqlDbType.VarChar);
        }

        /// <summary>
        /// An address of a long name's length.
        /// </summary>
        protected void BindUriTypeShort(string parameterName, string parameterValue, bool allowNull = false)
        {
            BindString(parameterName, parameterValue, 1024, allowNull, SqlDbType.NVarChar);
        }

        /// <summary>
        /// A description as nvarchar(max) that may be null.
        /// </summary>
        protected void BindDescription2(string parameterName, string parameterValue)
        {
            BindString(parameterName, parameterValue, 1073741823, true, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Ids as &lt;Ids&gt;&lt;Id&gt;..&lt;/Id&gt;&lt;/Ids&gt;, as VmoResourceComponent binds them; none binds NULL.
        /// </summary>
        protected void BindArrayAsXml(string parameterName, string[] idArray)
        {
            if (idArray == null || idArray.Length == 0)
                BindNullValue(parameterName, SqlDbType.Xml);
            else
                BindXml(parameterName, new XElement("Ids", idArray.Select(id => new XElement("Id", id))).ToString(SaveOptions.DisableFormatting), false);
        }

        /// <summary>
        /// Custom properties as &lt;CustomProperties&gt;&lt;CustomProperty name=".." value=".."/&gt;..&lt;/CustomProperties&gt;
        /// (name and value as get_custom_properties returns them); null binds NULL, an empty array an empty list.
        /// </summary>
        protected void BindCustomProperties(string parameterName, CustomProperty[] customProperties)
        {
            if (customProperties == null)
                BindNullValue(parameterName, SqlDbType.Xml);
            else
                BindXml(parameterName, new XElement("CustomProperties", customProperties.Select(p => new XElement("CustomProperty",
                    new XAttribute("name", p.Name ?? string.Empty), p.Value == null ? null : new XAttribute("value", p.Value)))).ToString(SaveOptions.DisableFormatting), false);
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
