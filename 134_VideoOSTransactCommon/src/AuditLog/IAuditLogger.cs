/*
 * Contract for recording Transact audit events. Each event comes as a pair of overloads, one
 * without and one with a token string, and every call returns a Task that the caller awaits.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Transact.Common.AuditLog
{
    public interface IAuditLogger
    {
        Task TransactionSourceAdded(string transactSourceName);

        Task TransactionSourceAdded(string transactSourceName, string token);

        Task TransactionSourceRemoved(string transactSourceName);

        Task TransactionSourceRemoved(string transactSourceName, string token);

        /// <summary>
        /// Records that a search with these arguments was made; it returns no transaction lines.
        /// </summary>
        Task GetTransactionLines(string searchText, DateTime utcFrom, DateTime utcTo, string[] sourcesNames, int lines);

        Task GetTransactionLines(string searchText, DateTime utcFrom, DateTime utcTo, string[] sourcesNames, int lines, string token);

        Task TransactionDefinitionSaved(string definitionName);

        Task TransactionDefinitionSaved(string definitionName, string token);

        Task TransactionDefinitionRemoved(string definitionName);

        Task TransactionDefinitionRemoved(string definitionName, string token);
    }
}
