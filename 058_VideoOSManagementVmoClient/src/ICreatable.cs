/*
 * Marks objects that are created through one parameterless Create call.
 */
namespace VideoOS.Management.VmoClient
{
    public interface ICreatable
    {
        void Create();
    }
}
