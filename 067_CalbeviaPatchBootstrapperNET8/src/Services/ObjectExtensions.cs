using System.Linq;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

internal static class ObjectExtensions
{
    /// <summary>
    /// The public properties of an object as "Name=Value" pairs, for the log.
    /// </summary>
    public static string GetObjectValues(this object value)
    {
        return value is null
            ? string.Empty
            : string.Join(", ", value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + p.GetValue(value)));
    }
}
