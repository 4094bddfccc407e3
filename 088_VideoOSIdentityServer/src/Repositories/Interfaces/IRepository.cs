/*
 * Base for the repository interfaces, giving them one shared asynchronous save.
 */
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Repositories.Interfaces
{
    public interface IRepository
    {
        Task SaveChangesAsync();
    }
}
