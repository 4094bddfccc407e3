/*
 * Supplies a settable Entity Framework Core context along with an execution strategy created from
 * it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace VideoOS.IdentityServer.Repositories.Context
{
    public interface IDbContextProvider<T> where T : DbContext
    {
        T Context { get; set; }

        /// <summary>
        /// An Entity Framework Core execution strategy runs a unit of database work as a whole and
        /// can retry it.
        /// </summary>
        IExecutionStrategy CreateExecutionStrategy();
    }
}
