using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.ConfigurationApi;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception raised when trying to access see <see cref="SystemSetting"/>
    /// when the specified system setting is not in the database.
    /// </summary>
    [Serializable]
    public class SystemSettingDoesNotExistException : AdministrationSubsystemException
    {
        /// <summary/>
        new public const int SqlErrorCode = (int)SystemErrorCode.SystemSettingDoesNotExist;

        ///<inheritdoc/>
        protected override int ErrorCodeDefault
        {
            // Returns the same code that the SqlError attribute maps from the database, so an
            // exception raised here and one built from a database error report an identical error
            // code.
            get { return SqlErrorCode; }
        }

        /// <log4net_exception>
        /// <summary>
        /// Initializes the exception with the specified name of a <see cref="SystemSetting"/>.
        /// </summary>
        /// <param name="name">Name of the system settings that is missing.</param>
        /// </log4net_exception>
        public SystemSettingDoesNotExistException(string name)
            : base(FormatMessage(name))
        {
            // The parameter is keyed by SystemMessages.Name, so it can be looked up by that id,
            // and also carries the setting name in raw form, separate from the formatted message
            // text.
            MessageParameters.Add((int)SystemMessages.Name, new MessageParameter((int)SystemMessages.Name, @"Name", name));
        }

        /// <log4net_exception>
        /// <summary>
        /// Initializes the exception with the specified name of a <see cref="SystemSetting"/> and inner exception.
        /// </summary>
        /// <param name="name">Name of the system settings that is missing.</param>
        /// <param name="inner">Inner exception detailing what caused the exception.</param>
        /// </log4net_exception>
        public SystemSettingDoesNotExistException(string name, Exception inner)
            : base(FormatMessage(name), inner)
        {
            // Same parameter as the single-argument constructor, so both paths expose the missing
            // setting name identically regardless of whether an inner exception is present.
            MessageParameters.Add((int)SystemMessages.Name, new MessageParameter((int)SystemMessages.Name, @"Name", name));
        }

        /// <summary>
        /// Constructor wrapping an underlying database exception.
        /// The name of the missing setting is extracted from the database error.
        /// </summary>
        /// <param name="ex">Old exception to copy values from</param>
        /// <param name="databaseError">Underlying exception</param>
        [SqlError(SqlErrorCode)]
        public SystemSettingDoesNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString(@"name"), ex)
        {
        }

        /// <log4net_exception>
        /// <summary>
        /// Base constructor for exception serialization,
        /// called by infrastructure when an exception is thrown in a web service.
        /// Required for the structured exceptions to work.
        /// </summary>
        /// <param name="info">Serialization info parameter</param>
        /// <param name="context">Serialization context</param>
        /// </log4net_exception>
        protected SystemSettingDoesNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        private static string FormatMessage(string name)
        {
            // Invariant culture keeps the substituted name formatted the same on every server
            // locale; the resource text supplies the surrounding wording and must contain a {0}
            // placeholder for the name.
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65008, name);
        }
    }
}
