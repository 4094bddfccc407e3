/*
 * Entity Framework Core context that answers admin checks by calling the IsAdmin stored procedure
 * with a security identifier.
 */
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Repositories.Context
{
    public class SecurityDbContext : DbContext, ISecurityDbContext
    {
        public SecurityDbContext(DbContextOptions<SecurityDbContext> options)
    : base(options)
        {
        }

        public async Task<bool> IsAdmin(string sid)
        {
            SqlParameter paramResult = new SqlParameter("@Result", SqlDbType.Int);
            paramResult.Direction = ParameterDirection.Output;
            SqlParameter paramSid = new SqlParameter("@Sid", SqlDbType.NVarChar);
            paramSid.Value = sid;
            // The procedure's return value lands in @Result; the method returns true only when
            // that comes back as the integer 1, so null or any other number means not admin.
            await Database.ExecuteSqlCommandAsync("EXEC @Result = IsAdmin @Sid", paramResult, paramSid).IgnoreContext();
            return paramResult.Value is int result && result == 1;
        }
    }
}
