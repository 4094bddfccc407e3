namespace VideoOS.EventServer.GisMap.Extensions
{
    using System;
    using System.Data.SqlClient;
    using System.Linq;

    public static class SqlExceptionExtension
    {
        /// <summary>
        /// Matches SQL Server errors 2627 (unique constraint) and 2601 (unique index) at severity
        /// 14. An exception counts if any one of its errors matches.
        /// </summary>
        public static bool IsUniqueKeyViolation(this SqlException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // An exception can hold several errors, so every error is checked, not only the first.
            return exception.Errors.Cast<SqlError>().Any(e => e.Class == 14 && (e.Number == 2627 || e.Number == 2601));
        }

        /// <summary>
        /// Is this a sql exception that contains information detailing a problem with the generation of a map id?
        /// </summary>
        public static bool IsNonUniqueMapId(this SqlException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            return exception.Errors.Cast<SqlError>().Any(e => e.Class == 16 && e.Number == 140001);
        }

        /// <summary>
        /// Is this a sql exception that contains information detailing a problem with the generation of a building id?
        /// </summary>
        public static bool IsNonUniqueBuildingId(this SqlException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            return exception.Errors.Cast<SqlError>().Any(e => e.Class == 16 && e.Number == 140002);
        }

        /// <summary>
        /// Is this a sql exception that contains information detailing a problem with Create(A)Building procedure?
        /// </summary>
        public static bool IsOrderIdentityGapFound(this SqlException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            return exception.Errors.Cast<SqlError>().Any(e => e.Class == 16 && e.Number == 140003);
        }

        /// <summary>
        /// Is this a sql exception that may be transient and can be retried?
        /// </summary>
        public static bool CanBeRetried(this SqlException exception)
        {
            // Looks at every error in the exception, so one transient error makes the whole
            // exception retryable. The number 140000 counts only at severity 16, while the system
            // numbers count at any severity.
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            /*
                deadlock = 1205
                query timeout = 8628
                time out (when transaction locks the sql server resources) = 8645
             */
            return exception.Errors.Cast<SqlError>().Any(e => e.Number == 1205 ||
                                                            e.Number == 8628 ||
                                                            e.Number == 8645 ||
                                                            (e.Class == 16 && e.Number == 140000));
        }
    }
}
