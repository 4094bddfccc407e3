/*
 * Classifies a DatabaseException by scanning its Errors collection for a matching Class and Number
 * pair, so callers can branch on specific database failures without parsing messages. Each check
 * is true if any single error in the collection matches. Each one throws ArgumentNullException on
 * a null exception.
 */
using System;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.Extensions
{
    public static class DatabaseExceptionExtension
    {
        public static bool IsUniqueKeyViolation(this DatabaseException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // Matches Class 14 with Number 2601 or 2627; an error with the right number but
            // another class does not count.
            return exception.Errors.Any(e => e.Class == 14 && (e.Number == 2601 || e.Number == 2627));// http://msdn.microsoft.com/en-US/library/cc645611.aspx
        }

        public static bool IsNonUniqueMapId(this DatabaseException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // This check and the two below each match Class 16 with exactly one Number: 140001,
            // 140002 and 140003.
            return exception.Errors.Any(e => e.Class == 16 && e.Number == 140001);
        }

        public static bool IsNonUniqueBuildingId(this DatabaseException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            return exception.Errors.Any(e => e.Class == 16 && e.Number == 140002);
        }

        public static bool IsOrderIdentityGapFound(this DatabaseException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            return exception.Errors.Any(e => e.Class == 16 && e.Number == 140003);
        }
    }
}
