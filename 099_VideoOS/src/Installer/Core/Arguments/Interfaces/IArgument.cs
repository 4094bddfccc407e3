/*
 * A single installer argument: a name, an optional description and a value.
 */
namespace VideoOS.Installer.Core.Arguments.Interfaces
{
    public interface IArgument
    {
        string Name { get; }
        string Description { get; }
        string Value { get; }
    }
}
