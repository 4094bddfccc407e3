using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace VideoOS.IdentityServer.Repositories.Context
{
    /// <summary>
    /// Holds the request's EF context; its execution strategy retries as the context's provider
    /// is configured to.
    /// </summary>
    public class EfContextProvider<T> : IDbContextProvider<T> where T : DbContext
    {
        public EfContextProvider(T context)
        {
            Context = context;
        }

        public T Context { get; set; }

        public IExecutionStrategy CreateExecutionStrategy()
        {
            return Context.Database.CreateExecutionStrategy();
        }
    }
}
