/*
 * A read-only argument with a name, a description and a string value.
 */
namespace VideoOS.SoftwareManager.Core.Arguments.Interfaces
{
    public interface IArgument
    {
        string Name { get; }
        string Description { get; }
        string Value { get; }
    }
}
