namespace VideoOS.Utilities.Telemetry;

using System.Resources;

/// <summary>
/// One named part of a localized log message, as the parameter function of
/// <see cref="ILocalizedLogger.Log"/> returns it. When a resource manager is given, the value is a
/// resource key (an enum value, for example) that the logger looks up in the logged culture.
/// </summary>
public class LogItem
{
    public LogItem(string name, object value)
        : this(name, value, null)
    {
    }

    public LogItem(string name, object value, ResourceManager resourceManager)
    {
        Name = name;
        Value = value;
        ResourceManager = resourceManager;
    }

    /// <summary>
    /// A value that is a composite format, filled in with <paramref name="args"/> (invariant culture)
    /// when there are any.
    /// </summary>
    public LogItem(string name, string format, object[] args)
        : this(name, args == null || args.Length == 0 || format == null ? format : string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args), (ResourceManager)null)
    {
    }

    public string Name { get; }

    public object Value { get; }

    public ResourceManager ResourceManager { get; }
}
