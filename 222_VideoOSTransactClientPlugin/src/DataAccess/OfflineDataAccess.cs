/*
 * Gives historic transaction data for one fixed source by passing each request, with that source
 * id added, to an OfflineFileManager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.ClientPlugin.Export;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
    internal class OfflineDataAccess : ISingleSourceHistoricDataAccess
    {
        private Guid _sourceId;
        private OfflineFileManager _offlineFileManager;

        public OfflineDataAccess(OfflineFileManager offlineFileManager, Guid sourceId)
        {
            _sourceId = sourceId;
            _offlineFileManager = offlineFileManager;
        }

        /// <summary>
        /// Holds no resources of its own to release; the file manager comes from the caller.
        /// </summary>
        public void Close()
        {
        }

        public Guid SourceId => _sourceId;

        /// <summary>
        /// The source id is the one given to the constructor; the caller supplies only the time and
        /// the counts of lines before and after it.
        /// </summary>
        public async Task<IEnumerable<TransactionLine>> GetLinesAsync(DateTime timestamp, int preceding, int following, CancellationToken cancellationToken)
        {
            return await _offlineFileManager.GetLinesForSourceByTimeAsync(_sourceId, timestamp, preceding, following, cancellationToken);
        }

        public async Task<IEnumerable<TransactionInfo>> GetTransactionsInfoAsync(DateTime beginTime, DateTime endTime, CancellationToken cancellationToken)
        {
            return await _offlineFileManager.GetTransactionsInfoAsync(_sourceId, beginTime, endTime, cancellationToken);
        }
    }
}
