namespace VideoOS.Diagnostics.Logging.Configuration;

using System.Collections;

/// <summary>
/// Provides a strongly-typed collection of <see cref="Logger"/> objects.
/// </summary>
internal class LoggerCollection : DictionaryBase
{
    /// <summary>
    /// Initializes a new instance of <see cref="LoggerCollection"/>.  This instance is strongly-typed
    /// and can only contain objects of the type <see cref="Logger"/>.
    /// </summary>
    public LoggerCollection()
    {
    }

    /// <summary>
    /// Gets the element with the specified key.
    /// </summary>
    /// <returns>The element with the specified key.  If an element with the specified key is not found, null is returned.</returns>
    public Logger this[string key]
    {
        // A missing key returns null rather than throwing, because the indexer reads the
        // non-generic dictionary.
        get
        {
            return (Logger)Dictionary[key];
        }
        // Setting through the indexer replaces any existing entry with the same key, while Add
        // throws on a duplicate.
        set
        {
            Dictionary[key] = value;
        }
    }

    /// <summary>
    /// Adds an object to the <see cref="LoggerCollection"/>.
    /// </summary>
    /// <param name="key">The <see cref="string"/> representation of the key of the <see cref="Logger"/> to be added.</param>
    /// <param name="value">The <see cref="Logger"/> to be added to the <see cref="LoggerCollection"/>.</param>
    public void Add(string key, Logger value)
    {
        // synonym for dictionary.  If you add an object with a dupe key, an exception will be raised
        Dictionary.Add(key, value);
    }
}
