using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization
{
    /// <summary>
    /// Represents an error that has occurred during deserialization.
    /// </summary>
    public class SerializerError
    {
        /// <summary>
        /// Gets whether this error is considered critical.
        /// </summary>
        /// <remarks>Critical errors will prevent the <see cref="CentralizedSearchSetup.ProcessSerializerErrors"/> method from returning <c>true</c>.</remarks>
        public bool IsCritical { get; }

        /// <summary>
        /// Subclasses fix criticality per error kind; only critical errors block a successful
        /// result from processing the errors.
        /// </summary>
        public SerializerError(bool isCritical)
        {
            IsCritical = isCritical;
        }
    }

    /// <summary>
    /// Indicates that data provided to the <see cref="CentralizedSearchSetup.ParseData"/> does not match the schema expected by the deserializer.
    /// </summary>
    public class InvalidDataSerializerError : SerializerError
    {
        public Exception Exception { get; }

        /// <summary>
        /// Schema mismatches are always critical, because nothing further can be read from the
        /// data.
        /// </summary>
        public InvalidDataSerializerError(Exception exception) : base(true)
        {
            Exception = exception;
        }
    }

    /// <summary>
    /// Indicates a problem occurring while parsing the <see cref="SearchResultCombineType"/> from the configuration.
    /// </summary>
    public class CombineTypeSerializerError : SerializerError
    {
        /// <summary>
        /// Indicates the cause of the <see cref="CombineTypeSerializerError"/>.
        /// </summary>
        public enum CombineTypeErrors
        {
            /// <summary>
            /// The element containing the search result combine type could not be found.
            /// </summary>
            Missing,
            /// <summary>
            /// The specified search result combine type is invalid.
            /// </summary>
            /// <remarks>Valid search result combine types are <em>And</em> and <em>Or</em>.</remarks>
            Invalid
        }

        /// <summary>
        /// Gets the cause of the error.
        /// </summary>
        public CombineTypeErrors Cause { get; }

        /// <summary>
        /// A missing or invalid combine type is never critical, so the rest of the setup can still
        /// be used.
        /// </summary>
        public CombineTypeSerializerError(CombineTypeErrors cause) : base(false)
        {
            Cause = cause;
        }
    }

    /// <summary>
    /// Represents an error that occurred during the serialization or deserialization of scopes.
    /// </summary>
    public class ScopeSerializerError : SerializerError
    {
        /// <summary>
        /// Indicates the cause of the <see cref="ScopeSerializerError"/>.
        /// </summary>
        public enum ScopeErrors
        {
            /// <summary>
            /// The element containing the scopes could not be found.
            /// </summary>
            ScopeSectionIsMissing,
            /// <summary>
            /// The element containing the scope items could not be found. 
            /// </summary>
            ItemsSectionIsMissing,
            /// <summary>
            /// The scope duration type (<c>type</c> attribute) could not be found.
            /// </summary>
            ScopeDurationTypeIsMissing,
            /// <summary>
            /// The <see cref="SearchScope.From"/> could not be parsed from the SCOPE section.
            /// </summary>
            FromIsMissing,
            /// <summary>
            /// The <see cref="SearchScope.To"/> could not be parsed from the SCOPE section.
            /// </summary>
            ToIsMissing,
            /// <summary>
            /// The id for a scope item could not be parsed as a <see cref="Guid"/>.
            /// </summary>
            ItemIdIsMissing,
            /// <summary>
            /// The <see cref="Guid"/> identifier in the scopes item section is invalid.
            /// </summary>
            UnknownItem
        }

        /// <summary>
        /// Gets the cause of the error.
        /// </summary>
        public ScopeErrors Cause { get; }

        /// <summary>
        /// Gets the identifier of the scope that caused the error.
        /// </summary>
        public Guid Id { get; } = Guid.Empty;

        /// <summary>
        /// Gets the hint of the scope that caused the error.
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// Scope errors are never critical; Id stays Guid.Empty and Hint stays null unless the
        /// three-argument constructor is used.
        /// </summary>
        public ScopeSerializerError(ScopeErrors cause) : base(false)
        {
            Cause = cause;
        }

        public ScopeSerializerError(ScopeErrors cause, Guid id, string hint) : this(cause)
        {
            Id = id;
            Hint = hint;
        }
    }

    /// <summary>
    /// Describes an error that has occurred when trying to deserialize <see cref="SearchDefinition"/>s.
    /// </summary>
    public class DefinitionSerializerError : SerializerError
    {
        /// <summary>
        /// Describes the error cause of the <see cref="DefinitionSerializerError"/>.
        /// </summary>
        public enum DefinitionErrors
        {
            /// <summary>
            /// The elements containing the search agents could not be found. 
            /// </summary>
            DefinitionsSectionIsMissing,
            /// <summary>
            /// The <see cref="SearchDefinition.SearchAgentPluginId"/> could not be parsed as a <see cref="Guid"/>.
            /// </summary>
            PluginIdInvalidOrMissing,
            /// <summary>
            /// The <see cref="FilterCategory"/> could not be found.
            /// </summary>
            UnknownFilterCategory,
            /// <summary>
            /// The <see cref="SearchDefinition.FilterId"/> could not be parsed as a <see cref="Guid"/>.
            /// </summary>
            FilterIdInvalidOrMissing
        }

        /// <summary>
        /// Gets the cause of the error.
        /// </summary>
        public DefinitionErrors Cause { get; }

        /// <summary>
        /// Gets the <see cref="Guid"/> of the <see cref="SearchDefinition"/> that could not be deserialized.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Defaults to critical; use the two-argument overload to report a definition problem that
        /// should not block loading.
        /// </summary>
        public DefinitionSerializerError(DefinitionErrors cause) : base(true)
        {
            Cause = cause;
        }

        public DefinitionSerializerError(DefinitionErrors cause, bool isCritical) : base(isCritical)
        {
            Cause = cause;
        }

        /// <summary>
        /// Chains to the critical constructor, so errors tied to a specific definition id are
        /// always critical.
        /// </summary>
        public DefinitionSerializerError(DefinitionErrors cause, Guid id) : this(cause)
        {
            Id = id;
        }
    }
}
