/*
 * Each call builds a fresh list holding one new EventOptimizationMigration, which is everything
 * the executer will run.
 */
using System.Collections.Generic;

namespace VideoOS.Event.Server.DB
{
    public class DbMigrationFactory: IDbMigrationFactory
    {
        public IEnumerable<IDbMigration> CreateMigrations()
        {
            return new List<IDbMigration>
            {
                new EventOptimizationMigration()
            };
        }
    }
}
