using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Connector.Property
{
    /// <summary>
    /// A connector property definition without a value type - only used to reference the property definition
    /// </summary>
    public abstract class ConnectorPropertyDefinition
    {
        /// <summary>
        /// The unique key of the property. Sets can be differentiated case-sensitively.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The display name of the property.
        /// The server will display the "DisplayName" to the end user in a list of discoverable properties for the given Connector type.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Tooltip of the property, optional. If supplied it must not be empty.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Internal so only the sealed definition types in this assembly can derive, limiting the
        /// property kinds to those listed here.
        /// </summary>
        internal ConnectorPropertyDefinition(string key, string displayName, string toolTip)
        {
            // Null checks run before the whitespace checks so each argument reports
            // ArgumentNullException when null.
            if (key == null) throw new ArgumentNullException("key");
            if (displayName == null) throw new ArgumentNullException("displayName");
            // Only construction is checked; the public setters let Key and DisplayName be set to
            // empty or null later without any error.
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("parameter cannot be null or empty", "key");
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("parameter cannot be null or empty", "displayName");

            Key = key;
            DisplayName = displayName;
            // ToolTip is not checked, although the doc says it must not be empty when supplied.
            ToolTip = toolTip;
        }
    }

    /// <summary>
    /// A connector property with a the definition specific to the type.
    /// The type can be one of the <see cref="ConnectorPropertyDefinition"/> that are supported by the server.
    /// </summary>
    /// <typeparam name="T">The specific type of the property definitions's value.</typeparam>
    public abstract class ConnectorPropertyDefinition<T> : ConnectorPropertyDefinition
    {
        /// <summary>
        /// The default value of the property value. This default will be used initially and when a user clears a property in the settings UI.
        /// </summary>
        public T DefaultValue { get; set; }

        internal ConnectorPropertyDefinition(string key, string displayName, T defaultValue, string toolTip) : base(key, displayName, toolTip)
        {
            // The default is not checked against the range, length or options set by the derived
            // definition.
            DefaultValue = defaultValue;
        }
    }

    /// <summary>
    /// Connector property boolean definition
    /// </summary>
    public sealed class ConnectorBooleanPropertyDefinition : ConnectorPropertyDefinition<bool>
    {
        /// <summary>
        /// Creates new connector property boolean definition
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="displayName">The name of the property to be presented to the end user.</param>
        /// <param name="defaultValue">The default value of the property. </param>
        /// <param name="toolTip">The property description.</param>
        /// <exception cref="System.ArgumentNullException">If the key or the displayName is null.</exception>
        /// <exception cref="System.ArgumentException">If the key or the displayName is empty.</exception>
        public ConnectorBooleanPropertyDefinition(string key, string displayName, bool defaultValue, string toolTip) : base(key, displayName, defaultValue, toolTip)
        {
        }
    }

    /// <summary>
    /// Connector property integer definition
    /// </summary>
    public sealed class ConnectorIntegerPropertyDefinition : ConnectorPropertyDefinition<int>
    {
        /// <summary>
        /// Minimum allowed value of this property.
        /// </summary>
        public int MinValue { get; set; }

        /// <summary>
        /// Maximum allowed value of this property.
        /// </summary>
        public int MaxValue { get; set; }

        /// <summary>
        /// Constructs new connector property integer definition. The <see cref="MinValue"/> and <see cref="MaxValue"/> are defaulted to the full range of <see cref="int"/>.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="displayName">The name of the property to be presented to the end user.</param>
        /// <param name="defaultValue">The default value of the property.</param>
        /// <param name="toolTip">The property description.</param>
        /// <exception cref="System.ArgumentNullException">If the key or the displayName is null.</exception>
        /// <exception cref="System.ArgumentException">If the key or the displayName is empty.</exception>
        public ConnectorIntegerPropertyDefinition(string key, string displayName, int defaultValue, string toolTip) : base(key, displayName, defaultValue, toolTip)
        {
            // The bounds cover every int until a caller narrows them; nothing keeps MinValue at or
            // below MaxValue, or the default inside the range.
            MinValue = int.MinValue;
            MaxValue = int.MaxValue;
        }
    }

    /// <summary>
    /// Connector property string definition
    /// </summary>
    public sealed class ConnectorStringPropertyDefinition : ConnectorPropertyDefinition<string>
    {
        /// <summary>
        /// Minimum number of characters allowed as the value of this property.
        /// </summary>
        public int MinLength { get; set; }

        /// <summary>
        /// Maximum number of characters allowed as the value of this property.
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// Constructs new connector property string definition. The <see cref="MinLength"/> and <see cref="MaxLength"/> are defaulted to 0 and 256 characters respectively.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="displayName">The name of the property to be presented to the end user.</param>
        /// <param name="defaultValue">The default value of the property.</param>
        /// <param name="toolTip">The property description.</param>
        /// <exception cref="System.ArgumentNullException">If the key or the displayName is null.</exception>
        /// <exception cref="System.ArgumentException">If the key or the displayName is empty.</exception>
        public ConnectorStringPropertyDefinition(string key, string displayName, string defaultValue, string toolTip) : base(key, displayName, defaultValue, toolTip)
        {
            // Limits of 0 to 256 characters apply unless changed after construction; the default
            // value is not checked against them.
            MinLength = 0;
            MaxLength = 256;
        }
    }

    /// <summary>
    /// Connector property definition for a password property.
    /// An an end user, the contents of the password will not be typically visible.
    /// </summary>
    public sealed class ConnectorPasswordPropertyDefinition : ConnectorPropertyDefinition<string>
    {
        /// <summary>
        /// Minimum number of characters allowed as the value of this property.
        /// </summary>
        public int MinLength { get; set; }

        /// <summary>
        /// Maximum number of characters allowed as the value of this property.
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// Constructs new connector password property definition. The <see cref="MinLength"/> and <see cref="MaxLength"/> are defaulted to 0 and 256 characters respectively.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="displayName">The name of the property to be presented to the end user.</param>
        /// <param name="defaultValue">The default value of the property.</param>
        /// <param name="toolTip">The property description.</param>
        /// <exception cref="System.ArgumentNullException">If the key or the displayName is null.</exception>
        /// <exception cref="System.ArgumentException">If the key or the displayName is empty.</exception>
        public ConnectorPasswordPropertyDefinition(string key, string displayName, string defaultValue, string toolTip) : base(key, displayName, defaultValue, toolTip)
        {
            // Same 0 to 256 character limits as the string definition; the default password is not
            // checked against them.
            MinLength = 0;
            MaxLength = 256;
        }
    }

    /// <summary>
    /// Connector property definition for a connector property that a set of possible values.
    /// </summary>
    public sealed class ConnectorOptionsPropertyDefinition : ConnectorPropertyDefinition<string>
    {
        /// <summary>
        /// All the options of this definition, name and value, which will be shown to the end user.
        /// </summary>
        public IEnumerable<ConnectorPropertyValueOption> ValueOptions { get; set; }

        /// <summary>
        /// Constructs new connector property options definition. The <see cref="ValueOptions"/> are set explicitly since there are no default options.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="displayName">The name of the property to be presented to the end user.</param>
        /// <param name="defaultValue">The default value of the property.</param>
        /// <param name="toolTip">The property description.</param>
        /// <param name="valueOptions">The list of possible value options.</param>
        /// <exception cref="System.ArgumentNullException">If the valueOptions, the key or the displayName is null.</exception>
        /// <exception cref="System.ArgumentException">If the key or the displayName is empty.</exception>
        /// <exception cref="System.ArgumentException">If the valueOptions is empty, if the keys of the options are not unique or if the display names of the options are not unique.</exception>
        public ConnectorOptionsPropertyDefinition(string key, string displayName, string defaultValue, string toolTip,
            IEnumerable<ConnectorPropertyValueOption> valueOptions) : base(key, displayName, defaultValue, toolTip)
        {
            // A null list is rejected before enumeration, so the ArgumentNullException names
            // valueOptions.
            if (valueOptions == null) throw new ArgumentNullException("valueOptions");

            // The options are copied into a list once, so a lazy sequence is enumerated only one
            // time and later changes to the source do not affect the definition.
            var list = valueOptions.ToList();

            // An options property needs at least one choice; an empty sequence is rejected.
            if (!list.Any()) throw new ArgumentException("There must be at least one option", "valueOptions");
            // Keys are compared with the default string equality, so "A" and "a" count as
            // different options. For example, keys A, a, A give 2 distinct against 3 entries and
            // throw.
            if (list.Select(option => option.Key).Distinct().Count() != list.Count) throw new ArgumentException("The option keys must be unique", "valueOptions");
            // Display names must also be unique so the user can tell the options apart; the
            // default value is not checked against the option keys.
            if (list.Select(option => option.DisplayName).Distinct().Count() != list.Count) throw new ArgumentException("The option display names must be unique", "valueOptions");

            // The stored list is the validated copy, but the public setter can replace it later
            // without these checks.
            ValueOptions = list;
        }
    }

    /// <summary>
    /// Result of a connector property set validation
    /// </summary>
    public class ConnectorPropertyValidationResult
    {
        /// <summary>
        /// True if the property set is validated successfully
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// If the validataion result is not successful, this is the key of the invalid property
        /// </summary>
        public string InvalidPropertyKey { get; private set; }

        /// <summary>
        /// If the validataion result is not successful, this is the error text that will be shown
        /// </summary>
        public string ErrorText { get; private set; }

        /// <summary>
        /// Private so results come only from ValidResult or CreateInvalidResult, and the properties
        /// are read-only after construction.
        /// </summary>
        private ConnectorPropertyValidationResult(bool isValid, string invalidPropertyKey, string errorText)
        {
            IsValid = isValid;
            InvalidPropertyKey = invalidPropertyKey;
            ErrorText = errorText;
        }

        /// <summary>
        /// Static factory method to create a result signifying a failed validation
        /// </summary>
        /// <param name="invalidPropertyKey">The key of the property with an invalid value.</param>
        /// <param name="errorText">The error text to show to the user.</param>
        /// <returns>The validation result.</returns>
        public static ConnectorPropertyValidationResult CreateInvalidResult(string invalidPropertyKey, string errorText)
        {
            // Neither argument is checked; the connector contract expects at least the key or the
            // text to be set.
            return new ConnectorPropertyValidationResult(false, invalidPropertyKey, errorText);
        }

        /// <summary>
        /// Static value for a validation result representing a valid set of properties.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "ConnectorPropertyValidationResult is immutable")]
        public static readonly ConnectorPropertyValidationResult ValidResult = new ConnectorPropertyValidationResult(true, null, null);
    }

    /// <summary>
    /// Connector option type in the connector property option definition
    /// </summary>
    public sealed class ConnectorPropertyValueOption
    {
        /// <summary>
        /// The value that will be stored as the value when this option is selected.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// The name that will be shown to the end user in the option list.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Constructs new connector property option value item.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="displayName">The name of the property to be presented to the end user.</param>
        /// <exception cref="System.ArgumentNullException">If the key or the displayName is null.</exception>
        /// <exception cref="System.ArgumentException">If the key or the displayName is empty.</exception>
        public ConnectorPropertyValueOption(string key, string displayName)
        {
            // Option keys become the stored property value, so null, empty and whitespace-only
            // keys are rejected here before any uniqueness check.
            if (key == null) throw new ArgumentNullException("key");
            if (displayName == null) throw new ArgumentNullException("displayName");
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("parameter cannot be null or empty", "key");
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("parameter cannot be null or empty", "displayName");

            // Key and DisplayName have private setters, so an option can't change after the
            // definition has checked it for uniqueness.
            Key = key;
            DisplayName = displayName;
        }
    }
}
