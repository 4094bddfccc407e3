/*
 * Contract for producing the sequence of migrations for an executer to run.
 */
using System.Collections.Generic;

namespace VideoOS.Event.Server.DB
{
    public interface IDbMigrationFactory
    {
        IEnumerable<IDbMigration> CreateMigrations();
    }
}
