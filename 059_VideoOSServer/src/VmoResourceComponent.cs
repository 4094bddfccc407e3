/*
 * Bridges a SQL resource base class to the management server: it supplies the connection manager
 * and symmetric encryption, sends debug and warning output to the "SQL" logger, and turns database
 * errors into typed server exceptions. When the type initializes, it scans its own assembly for
 * constructors tagged with SqlErrorAttribute and keys them by error code. MapException then looks
 * up each database error number and throws the first match.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Crypto;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using VideoOS.Common.Integration;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server
{
    internal class VmoResourceComponent : SqlResourceComponent
    {
        /// <summary>
        /// Declared above _exceptionConstructors so that, as static initializers run in textual
        /// order, it is already set when RegisterExceptions may log a load failure.
        /// </summary>
        protected static readonly ILogger Logger = Server.DebugLoggerFactory.CreateLogger("SQL");

        /// <summary>Initializes a new instance of the <see cref="VmoResourceComponent"/> class.</summary>
        internal VmoResourceComponent() : this(Server.Instance.SqlConnectionManager, Server.Instance.CorporateEncryptionSymmetric) { }

        /// <summary>
        /// For the components that name their database by its connection string.
        /// </summary>
        internal VmoResourceComponent(string connectionString)
            : this(new SqlConnectionManager(new DatabaseConnectionInfo(connectionString)), Server.Instance.CorporateEncryptionSymmetric) { }

        /// <summary>
        /// The other constructors chain here; the encryption is kept only for subclasses through
        /// Encryption.
        /// </summary>
        internal VmoResourceComponent(ISqlConnectionManager sqlConnectionManager, ISymmetricEncryption encryption)
            : base(sqlConnectionManager, 0, 0)
        {
            _encryption = encryption;
        }

        #region internals

        /// <summary>The encryption used in the environment.</summary>
        protected ISymmetricEncryption Encryption => _encryption;

        /// <summary>Indicates whether debug output is enabled.</summary>
        protected override bool IsDebugEnabled => Logger.IsEnabled(LogLevel.Debug);

        /// <summary>Logs debug information.</summary>
        protected override void LogDebug(string entry)
        {
            Logger.LogDebug(entry);
        }

        /// <summary>Adds logging information for a lost database connection.</summary>
        protected override void AddLogEntryDatabaseConnectionLost()
        {
            ServerLogManager.Instance.AddLogEntry(LogEntryId.DatabaseConnectionLost);
        }

        protected override void LogWarning(string entryFormat, params object[] args)
        {
            Logger.LogWarning(entryFormat, args);
        }

        /// <summary>Maps a database exception to a management server exception.</summary>
        protected override void MapException(DatabaseException ex)
        {
            VmoServerException exception = TranslateException(ex);

            // Null means no error number matched, so nothing is thrown here and control returns to
            // the caller.
            if (exception != null)
            {
                throw exception;
            }
        }

        /// <summary>Translates a database exception to a management server exception.</summary>
        private static VmoServerException TranslateException(DatabaseException ex)
        {
            // Errors are checked in listed order and the first registered number wins; errors
            // 60012 then 60016 yield a SecurityObjectDoesNotExistException built from the 60012
            // error.
            foreach (DatabaseError message in ex.Errors)
            {
                if (_exceptionConstructors.TryGetValue(message.Number, out var ctor))
                {
                    // The constructor must take exactly a DatabaseException and a DatabaseError,
                    // in that order, as the attributed constructors do.
                    return (VmoServerException)ctor.Invoke(new object[] { ex, message });
                }
            }

            return null;
        }

        /// <summary>Registers exception constructors based on error attributes.</summary>
        private static Dictionary<int, ConstructorInfo> RegisterExceptions(Assembly assembly)
        {
            var dictionary = new Dictionary<int, ConstructorInfo>();

            try
            {
                foreach (Type type in assembly.GetTypes())
                {
                    // GetConstructors returns only public instance constructors, so an attribute
                    // on a non-public constructor is never registered.
                    foreach (ConstructorInfo ctorInfo in type.GetConstructors())
                    {
                        object[] attributes = ctorInfo.GetCustomAttributes(typeof(SqlErrorAttribute), false);

                        foreach (SqlErrorAttribute attribute in attributes)
                        {
                            // Each error code may be registered once; a second Add for the same
                            // code throws, and since this runs in a static initializer the type
                            // would fail to initialize.
                            dictionary.Add(attribute.ErrorCode, ctorInfo);
                        }
                    }
                }
            }
            catch (ReflectionTypeLoadException)
            {
                // GetTypes fails before any type is scanned, so the returned dictionary is empty
                // and no database error gets translated.
                Console.WriteLine("VmoResourceComponent: Unable to GetTypes() from " + assembly.FullName);
                Logger.LogError("VmoResourceComponent: Unable to GetTypes() from {Assembly}", assembly.FullName);
            }

            return dictionary;
        }

        /// <summary>
        /// Both Trace overrides discard their input.
        /// </summary>
        protected override void Trace(Exception ex)
        {
        }

        protected override void Trace(string entry)
        {
        }

        private readonly ISymmetricEncryption _encryption;
        /// <summary>
        /// Built once, the first time the type is used, and only read afterwards.
        /// </summary>
        private static readonly Dictionary<int, ConstructorInfo> _exceptionConstructors = RegisterExceptions(typeof(VmoResourceComponent).Assembly);
        #endregion internals
    }
}
