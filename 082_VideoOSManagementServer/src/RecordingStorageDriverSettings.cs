/*
 * Declares the exceptions for failed driver-setting updates, plus one for a missing hardware
 * definition. Five concrete classes derive from the abstract UpdateDriverSettingsException, which
 * can carry a hardware id, capability name, type reference id and message parameters. Each
 * concrete class returns a fixed code from ErrorCodeDefault. Each also has a constructor marked
 * with SqlError using that same code, which builds its message from a DatabaseError and then
 * copies the error's number into ErrorCode. Parameterless constructors take their text from the
 * VMO resource string with the matching number. HardwareDefinitionNotFoundException follows the
 * same pattern but derives directly from AdministrationSubsystemException.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// First of five sibling classes with the same constructor set; they differ only in their code
    /// and default resource message, so a change to one usually belongs in all five.
    /// </summary>
    [Serializable]
    public class UpdateDriverSettingsInvalidSettingNameException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Code 60193 here matches both the SqlError attribute below and the VMO60193 resource used
        /// by the parameterless constructor; keep the three in step.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60193; }
        }

        /// <summary>
        /// The chained this(...) call runs first, passing the text from
        /// databaseError.FormatMessage() and the DatabaseException as the inner exception to the
        /// (message, inner) overload; the body runs only after that.
        /// </summary>
        [SqlError(60193)]
        public UpdateDriverSettingsInvalidSettingNameException(DatabaseException ex, DatabaseError databaseError) :
            this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // Sets ErrorCode to the number reported in databaseError.
            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Hands the hardware id, capability name, type reference id and extra message parameters
        /// to the abstract base, which stores them for callers to read.
        /// </summary>
        public UpdateDriverSettingsInvalidSettingNameException(string message, string hwid, string capabilityName, Guid typeReferenceId, params MessageParameter[] parameters)
            : base(message, hwid, capabilityName, typeReferenceId, parameters)
        { }

        public UpdateDriverSettingsInvalidSettingNameException()
            : base(Properties.VmoResources.VMO60193)
        { }
        public UpdateDriverSettingsInvalidSettingNameException(string message)
            : base(message)
        { }
        public UpdateDriverSettingsInvalidSettingNameException(string message, Exception inner)
            : base(message, inner)
        { }
        protected UpdateDriverSettingsInvalidSettingNameException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    [Serializable]
    public class UpdateDriverSettingsSettingReadOnlyException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Code 60194, the same number used in this class's SqlError attribute and its VMO60194
        /// default message.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60194; }
        }

        [SqlError(60194)]
        public UpdateDriverSettingsSettingReadOnlyException(DatabaseException ex, DatabaseError databaseError) :
            this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // Same as in the sibling classes: ErrorCode takes the number reported by the database.
            ErrorCode = databaseError.Number;
        }

        public UpdateDriverSettingsSettingReadOnlyException(string message, string hwid, string capabilityName, Guid typeReferenceId, params MessageParameter[] parameters)
            : base(message, hwid, capabilityName, typeReferenceId, parameters)
        { }

        public UpdateDriverSettingsSettingReadOnlyException()
            : base(Properties.VmoResources.VMO60194)
        { }
        public UpdateDriverSettingsSettingReadOnlyException(string message)
            : base(message)
        { }
        public UpdateDriverSettingsSettingReadOnlyException(string message, Exception inner)
            : base(message, inner)
        { }
        protected UpdateDriverSettingsSettingReadOnlyException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    [Serializable]
    public class UpdateDriverSettingsNotSupportedException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Code 60195, the same number used in this class's SqlError attribute and its VMO60195
        /// default message.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60195; }
        }

        [SqlError(60195)]
        public UpdateDriverSettingsNotSupportedException(DatabaseException ex, DatabaseError databaseError) :
            this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            ErrorCode = databaseError.Number;
        }

        public UpdateDriverSettingsNotSupportedException(string message, string hwid, string capabilityName, Guid typeReferenceId, params MessageParameter[] parameters)
            : base(message, hwid, capabilityName, typeReferenceId, parameters)
        { }

        public UpdateDriverSettingsNotSupportedException()
            : base(Properties.VmoResources.VMO60195)
        { }
        public UpdateDriverSettingsNotSupportedException(string message)
            : base(message)
        { }
        public UpdateDriverSettingsNotSupportedException(string message, Exception inner)
            : base(message, inner)
        { }
        protected UpdateDriverSettingsNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    [Serializable]
    public class UpdateDriverSettingsValueOutOfRangeException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Code 60196; the abstract base's own parameterless constructor also uses the VMO60196
        /// message.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60196; }
        }

        [SqlError(60196)]
        public UpdateDriverSettingsValueOutOfRangeException(DatabaseException ex, DatabaseError databaseError) :
            this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            ErrorCode = databaseError.Number;
        }

        public UpdateDriverSettingsValueOutOfRangeException(string message, string hwid, string capabilityName, Guid typeReferenceId, params MessageParameter[] parameters)
            : base(message, hwid, capabilityName, typeReferenceId, parameters)
        { }

        public UpdateDriverSettingsValueOutOfRangeException()
            : base(Properties.VmoResources.VMO60196)
        { }
        public UpdateDriverSettingsValueOutOfRangeException(string message)
            : base(message)
        { }
        public UpdateDriverSettingsValueOutOfRangeException(string message, Exception inner)
            : base(message, inner)
        { }
        protected UpdateDriverSettingsValueOutOfRangeException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
    /// <summary>
    /// Uses code 60253, outside the 60193–60196 run of its siblings, with the same constructor
    /// layout.
    /// </summary>
    [Serializable]
    public class UpdateDriverSettingsValueNotLicensedException : UpdateDriverSettingsException
    {
        protected override int ErrorCodeDefault
        {
            get { return 60253; }
        }

        /// <summary>
        /// Tied to 60253 through the SqlError attribute and built from the DatabaseError in the
        /// same way as the other four classes.
        /// </summary>
        [SqlError(60253)]
        public UpdateDriverSettingsValueNotLicensedException(DatabaseException ex, DatabaseError databaseError) :
            this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            ErrorCode = databaseError.Number;
        }

        public UpdateDriverSettingsValueNotLicensedException(string message, string hwid, string capabilityName, Guid typeReferenceId, params MessageParameter[] parameters)
            : base(message, hwid, capabilityName, typeReferenceId, parameters)
        { }

        public UpdateDriverSettingsValueNotLicensedException()
            : base(Properties.VmoResources.VMO60253)
        { }
        public UpdateDriverSettingsValueNotLicensedException(string message)
            : base(message)
        { }
        public UpdateDriverSettingsValueNotLicensedException(string message, Exception inner)
            : base(message, inner)
        { }
        protected UpdateDriverSettingsValueNotLicensedException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Abstract base, so code can catch any of the five update failures with one catch clause and
    /// read which hardware and capability it concerned.
    /// </summary>
    [Serializable]
    public abstract class UpdateDriverSettingsException : AdministrationSubsystemException
    {
        public string Hwid { get; private set; }
        public string CapabilityName { get; private set; }
        public Guid TypeReferenceId { get; private set; }

        /// <summary>
        /// Only this overload sets Hwid, CapabilityName and TypeReferenceId; all the other
        /// constructors leave them at their defaults (null strings, Guid.Empty).
        /// </summary>
        protected UpdateDriverSettingsException(string message, string hwid, string capabilityName, Guid typeReferenceId, params MessageParameter[] parameters)
            : base(message)
        {
            // A null params array is skipped. Each parameter is added under its own Index value,
            // so a null element fails when p.Index is read.
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    MessageParameters.Add(p.Index, p);
                }
            }
            this.Hwid = hwid;
            this.CapabilityName = capabilityName;
            this.TypeReferenceId = typeReferenceId;
        }

        /// <summary>
        /// With no specific text, the base uses the VMO60196 resource message, which is also the
        /// out-of-range subclass's default.
        /// </summary>
        protected UpdateDriverSettingsException()
            : base(Properties.VmoResources.VMO60196)
        { }
        protected UpdateDriverSettingsException(string message)
            : base(message)
        { }
        protected UpdateDriverSettingsException(string message, Exception inner)
            : base(message, inner)
        { }
        /// <summary>
        /// Reads the Hwid and CapabilityName entries under the same key names that GetObjectData
        /// writes. SerializationInfo.GetString throws if a key is missing, so renaming a key on one
        /// side breaks deserialization.
        /// </summary>
        protected UpdateDriverSettingsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.Hwid = info.GetString("Hwid");
            this.CapabilityName = info.GetString("CapabilityName");
        }

        /// <summary>
        /// The base is called first so the standard exception data is written, then the two string
        /// properties are added under fixed keys.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Hwid", this.Hwid);
            info.AddValue("CapabilityName", this.CapabilityName);
        }
    }

    /// <summary>
    /// Uses code 60189 and the VMO60189 message. It derives from AdministrationSubsystemException
    /// directly, so it has no Hwid or CapabilityName properties.
    /// </summary>
    [Serializable]
    public class HardwareDefinitionNotFoundException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            get { return 60189; }
        }

        /// <summary>
        /// Like the driver-setting classes, this overload chains to (message, inner) with the
        /// formatted database text before its body runs.
        /// </summary>
        [SqlError(60189)]
        public HardwareDefinitionNotFoundException(DatabaseException ex, DatabaseError databaseError) :
            this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // ErrorCode takes the number reported in databaseError, as in the classes above.
            ErrorCode = databaseError.Number;
        }

        public HardwareDefinitionNotFoundException()
            : base(Properties.VmoResources.VMO60189)
        { }
        public HardwareDefinitionNotFoundException(string message)
            : base(message)
        { }
        public HardwareDefinitionNotFoundException(string message, Exception inner)
            : base(message, inner)
        { }
        protected HardwareDefinitionNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
