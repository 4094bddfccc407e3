/*
 * Marks objects that are removed through one parameterless Delete call.
 */
namespace VideoOS.Management.VmoClient
{
    public interface IDeletable
    {
        void Delete();
    }
}
