using System;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Connector.Property
{
    /// <summary>
    /// A connector property without a value type - only used to reference the property.
    /// </summary>
    public abstract class ConnectorProperty
    {
        /// <summary>
        /// The unique key of the property. Sets can be differentiated case-sensitively.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ConnectorPropery class.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <exception cref="System.ArgumentNullException">If the key is null.</exception>
        /// <exception cref="System.ArgumentException">If the key is empty.</exception>
        protected ConnectorProperty(string key)
        {
            // The null check comes first so a null key raises ArgumentNullException, not the
            // ArgumentException below.
            if (key == null) throw new ArgumentNullException("key");
            // Whitespace-only keys such as "  " are rejected as well as empty ones; the key is
            // stored unchanged, without trimming.
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("parameter cannot be null or empty", "key");

            // The key can't change after construction, so it is a stable handle for matching
            // properties against definitions.
            Key = key;
        }
    }

    /// <summary>
    /// A connector property with a specific value of a specific type.
    /// </summary>
    /// <typeparam name="T">The specific type of the property's value.</typeparam>
    public abstract class ConnectorProperty<T> : ConnectorProperty
    {
        /// <summary>
        /// The value of the property.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ConnectorPropery class.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="value">The value of the property.</param>
        /// <exception cref="System.ArgumentNullException">If the key is null.</exception>
        /// <exception cref="System.ArgumentException">If the key is empty.</exception>
        protected ConnectorProperty(string key, T value) : base(key)
        {
            // The value is not checked here; a null string value or an out-of-range integer is
            // accepted and left to connector validation.
            Value = value;
        }
    }

    /// <summary>
    /// A connector property for a bool value.
    /// </summary>
    public sealed class ConnectorBooleanProperty : ConnectorProperty<bool>
    {
        /// <summary>
        /// Initializes a new instance of the ConnectorBooleanPropery class.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="value">The value of the property.</param> 
        /// <exception cref="System.ArgumentNullException">If the key is null.</exception>
        /// <exception cref="System.ArgumentException">If the key is empty.</exception>
        public ConnectorBooleanProperty(string key, bool value) : base(key, value)
        {
        }
    }

    /// <summary>
    /// A connector property for an int value.
    /// </summary>
    public sealed class ConnectorIntegerProperty : ConnectorProperty<int>
    {
        /// <summary>
        /// Initializes a new instance of the ConnectorIntegerPropery class.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="value">The value of the property.</param> 
        /// <exception cref="System.ArgumentNullException">If the key is null.</exception>
        /// <exception cref="System.ArgumentException">If the key is empty.</exception>
        public ConnectorIntegerProperty(string key, int value) : base(key, value)
        {
        }
    }

    /// <summary>
    /// A connector property for a string value.
    /// </summary>
    public sealed class ConnectorStringProperty : ConnectorProperty<string>
    {
        /// <summary>
        /// Initializes a new instance of the ConnectorStringPropery class.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="value">The value of the property.</param> 
        /// <exception cref="System.ArgumentNullException">If the key is null.</exception>
        /// <exception cref="System.ArgumentException">If the key is empty.</exception>
        public ConnectorStringProperty(string key, string value) : base(key, value)
        {
        }
    }

    /// <summary>
    /// A connector property for a password value.
    /// Used for password entry.
    /// </summary>
    public sealed class ConnectorPasswordProperty : ConnectorProperty<string>
    {
        /// <summary>
        /// Initializes a new instance of the ConnectorPasswordProperty class.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="value">The value of the property.</param> 
        /// <exception cref="System.ArgumentNullException">If the key is null.</exception>
        /// <exception cref="System.ArgumentException">If the key is empty.</exception>
        public ConnectorPasswordProperty(string key, string value) : base(key, value)
        {
        }
    }

    /// <summary>
    /// A connector property with a exclusive set of valid options.
    /// Used for selecting an option from a list.
    /// </summary>
    public sealed class ConnectorOptionProperty : ConnectorProperty<string>
    {
        /// <summary>
        /// Initializes a new instance of the ConnectorOptionsProperty class.
        /// </summary>
        /// <param name="key">The unique key of the property. Sets can be differentiated case-sensitively.</param>
        /// <param name="value">The value of the property.</param>
        /// <exception cref="System.ArgumentNullException">If the key is null.</exception>
        /// <exception cref="System.ArgumentException">If the key is empty.</exception>
        public ConnectorOptionProperty(string key, string value) : base(key, value)
        {
        }
    }
}
