/*
 * Lets callers close any wrapper without knowing its client types.
 */
namespace VideoOS.PriteTia.Communication.Clients
{
    public interface IClientWrapper
    {
        void Close();
    }
}
