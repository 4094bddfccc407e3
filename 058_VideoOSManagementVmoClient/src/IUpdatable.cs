/*
 * Declares a single parameterless Update method that returns nothing.
 */
namespace VideoOS.Management.VmoClient
{
    public interface IUpdatable
    {
        void Update();
    }
}
