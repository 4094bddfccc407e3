using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Log
{
    /// <summary>
    /// A dictionary containing all the Log Messages (resource strings) that one given application or resource can provide to the Log Message system
    /// </summary>
    public class LogMessageDictionary
    {
        /// <summary>
        /// A new Guid is drawn for each instance, so two dictionaries with equal culture, version,
        /// application and component still keep distinct InstanceId values.
        /// </summary>
        private readonly Guid _instanceId = Guid.NewGuid();

        /// <summary>
        /// Initializes a new instance of the <see cref="LogMessageDictionary"/> class.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        /// <param name="application">The application.</param>
        /// <param name="component">The component.</param>
        /// <param name="logMessages">The log messages.</param>
        /// <param name="resourceType">Type of the resource.</param>
        public LogMessageDictionary(string culture, string version, string application, string component, Dictionary<string, LogMessage> logMessages, string resourceType)
        {
            // The values are stored as given, with no check for null or for the two character
            // culture format.
            Culture = culture;
            Version = version;
            Application = application;
            Component = component;
            // The caller's dictionary is kept by reference, so later changes to it show through
            // LogMessages.
            LogMessages = logMessages;
            ResourceType = resourceType;
        }

        /// <summary>
        /// Initializes a new instance with the application's display name beside its identifier.
        /// </summary>
        public LogMessageDictionary(string culture, string version, string application, string applicationName, string component, Dictionary<string, LogMessage> logMessages, string resourceType)
            : this(culture, version, application, component, logMessages, resourceType)
        {
            ApplicationName = applicationName;
        }

        /// <summary>
        ///     Constructor. Instance the dictionary with the given properties.
        /// </summary>
        /// <param name="culture">Two character culture identifier, i.e. da, nl, en, ua. See environment ISO language identification, ISO 639-1.</param>
        /// <param name="version">Identifier for this version of the resource messages</param>
        /// <param name="application">Specific activity type in this product (Surveillance, Operation, System).</param>
        /// <param name="component">The component that the issue occurred in.</param>
        public LogMessageDictionary(string culture, string version, string application, string component, string resourceType)
        {
            // This overload never assigns LogMessages, which keeps its default of null, and the
            // private setter means it can only be set by this class.
            Culture = culture;
            Version = version;
            Application = application;
            Component = component;
            // ResourceType is required here even though the doc comment lists only four
            // parameters.
            ResourceType = resourceType;
        }

        /// <summary>
        /// Unique identifier of this dictionary instance.
        /// </summary>
        /// <returns>
        /// The instance guid.
        /// </returns>
        public Guid InstanceId
        {
            // Read-only and fixed at construction, so it stays stable for the whole life of the
            // instance.
            get { return _instanceId; }
        }

        /// <summary>
        ///     Two character culture identifier, i.e. da, nl, en, ua. See environment ISO language identification, ISO 639-1.
        /// </summary>
        public string Culture { get; set; }

        /// <summary>
        ///     Identifier for this version of the resource messages
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///     Specific activity type in this product (Surveillance, Operation, System).
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        ///     The application's display name.
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        ///     The component that the issue occurred in.
        /// </summary>
        public string Component { get; set; }

        /// <summary>
        ///     The dictionary of messages for the dictionary.
        /// </summary>
        public virtual Dictionary<string, LogMessage> LogMessages { get; private set; }

        /// <summary>
        ///     Gets or sets the type of the resource.
        /// </summary>
        /// <value>
        ///     The type of the resource.
        /// </value>
        public string ResourceType { get; set; }
    }

    /// <summary>
    ///     An entry in the Log Message resource file.
    /// </summary>
    public class LogMessage
    {
        /// <summary>
        ///     Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; set; }

        /// <summary>
        ///     Gets or sets the related object kind.
        /// </summary>
        /// <value>The related object kind.</value>
        public Guid RelatedObjectKind { get; set; }

        /// <summary>
        ///     Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        public string Group { get; set; }

        /// <summary>
        ///     Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category { get; set; }

        /// <summary>
        ///     Gets or sets the category's display name.
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        ///     Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status { get; set; }

        /// <summary>
        ///     Gets or sets the severity.
        /// </summary>
        /// <value>The severity.</value>
        public string Severity { get; set; }

        /// <summary>
        ///     Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
