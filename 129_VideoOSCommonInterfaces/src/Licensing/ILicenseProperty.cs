/*
 * Declares a read-only licence entry made of three strings: type, name and value.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// ILicenseProperty
    /// </summary>
    public interface ILicenseProperty
    {
        string PropertyType { get; }
        string Name { get; }
        string Value { get; }
    }
}
