/*
 * Reads and writes the counter stored in the Sequences table under the name IdpEventLogIdSequence.
 * Both methods use inline SQL run through Connection.ExecuteRetryable.
 */
using System;
using System.Globalization;

namespace VideoOS.Server.DataComponents
{
    internal sealed class SequencesComponent : VmoResourceComponent, ISequencesComponent
    {
        internal SequencesComponent()
        {
        }

        public long LatestIdpEventLogId()
        {
            string sql = 
@"SELECT [Sequence] FROM [Sequences] WHERE [Name] = 'IdpEventLogIdSequence'";
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                var result = ExecuteScalar();
                // Convert.ToInt64 with invariant formatting accepts numbers or numeric text. A
                // null scalar, as when no row matches, converts to 0.
                return Convert.ToInt64(result, CultureInfo.InvariantCulture.NumberFormat);
            });
        }

        public void UpdateIdpEventLogId(long newId)
        {
            string sql =
@"UPDATE [Sequences] SET [Sequence] = @latestId WHERE [Name] = 'IdpEventLogIdSequence'";
            Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                // The stored value is set to newId as given, without comparing it to the current
                // value.
                BindLong("@latestId", newId);
                ExecuteScalar();
            });        
        }
    }
}
