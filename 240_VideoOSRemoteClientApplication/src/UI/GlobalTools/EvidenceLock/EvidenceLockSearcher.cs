/*
 * Runs one evidence lock search across every connected server that has the EvidenceLock option
 * enabled, and reports the merged result through the SearchCompleted event rather than a return
 * value. Search starts one asynchronous marked-data query per qualifying server and returns a new
 * search id at once. A continuation later gathers the replies, sorts them, cuts out the requested
 * page and raises the event with the same id. A failed server query does not stop the search; it
 * only sets the error flag on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    // This is an EvidenceLock search class which can run a search operation for evidence.
    internal class EvidenceLockSearcher
    {
        //Search completed event handling
        public event EventHandler<EvidenceLockSearchResult> SearchCompleted = delegate { };

        // This method runs an EvidenceLock search
        // The return value is a searchId
        // As the search is performed asynchronously the results of the search are delivered via the
        // registered search complete event in the form of a search id and a list of markedData items
        public Guid Search(string searchText, DateTime lockFromTime, DateTime lockToTime, DateTime createdFromTime, DateTime createdToTime, DateTime expireFromTime, DateTime expireToTime, DateTime tagFromTime, DateTime tagToTime, List<string> users, List<Camera> devices, SortOrderOption sortOrderOption, bool ascending, int page, int pageSize)
        {
            // This id is returned now and copied into the result later, so a handler can tell
            // which request an event answers.
            var searchId = Guid.NewGuid();
            var serverIds = new List<Guid>();

            // Only connected servers whose options report EvidenceLock are queried; if none
            // qualify, the empty-result branch below still raises the event.
            foreach (var serverId in Application.ControllerManager.ServerCommandController.ConnectedServerIds)
            {
                var options = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(serverId);
                if (options.EvidenceLock)
                {
                    serverIds.Add(serverId);
                }
            }

            // With several servers, the global order is only known after merging, so each server
            // is asked for page 0 holding every row up to the end of the wanted page. Example:
            // page 2, pageSize 10, two servers: each returns up to 30 rows, at most 60 are merged,
            // and rows 20 to 29 are kept. With one server, the server pages directly and
            // startIndex below is 0.
            int serverPage = (serverIds.Count > 1) ? 0 : page;
            int serverPageSize = (serverIds.Count > 1) ? pageSize + (page * pageSize) : pageSize;

            var tasks = new List<Task<IEnumerable<MarkedData>>>();
            foreach (var serverId in serverIds)
            {
                Task<IEnumerable<MarkedData>> markedDataTask = Application.ControllerManager.ServerCommandController.MarkedDataSearchAsync(serverId, devices.Select(d => d.DeviceId), searchText, users, createdFromTime, createdToTime,
                    lockFromTime, lockToTime, tagFromTime.ToUniversalTime(), tagToTime.ToUniversalTime(), expireFromTime, expireToTime, serverPage, serverPageSize, sortOrderOption, ascending);

                tasks.Add(markedDataTask);
            }


            if (tasks.Any())
            {
                // Runs once every server task has finished in any state (completed, faulted or
                // cancelled), so one slow server delays the whole result.
                Task.Factory.ContinueWhenAll(tasks.ToArray(), (Task<IEnumerable<MarkedData>>[] tasks2) =>
                {
                    var searchErrorOccured = false;
                    var allData = new List<MarkedData>();
                    foreach (var task in tasks2)
                    {
                        try
                        {
                            // Only tasks that ran to completion contribute rows; faulted or
                            // cancelled ones just set the error flag, and the catch covers an
                            // exception thrown while reading Result.
                            if (task.Status == TaskStatus.RanToCompletion)
                            {
                                allData.AddRange(task.Result);
                            }
                            else
                            {
                                searchErrorOccured = true;
                            }
                        }
                        catch (Exception)
                        {
                            searchErrorOccured = true;
                        }
                    }

                    // Sorting is redone here because each server sorted only its own rows. Ties
                    // are broken by Created, and any option not listed leaves the rows in
                    // server-list order.
                    switch (sortOrderOption)
                    {
                        case SortOrderOption.TagTime:
                            allData = allData.OrderBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.CaseNumber:
                            allData = allData.OrderBy(markedData => markedData.Description, StringComparer.OrdinalIgnoreCase).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.LockReason:
                            allData = allData.OrderBy(markedData => markedData.Header, StringComparer.OrdinalIgnoreCase).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.From:
                            allData = allData.OrderBy(markedData => markedData.StartTime).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.To:
                            allData = allData.OrderBy(markedData => markedData.TagTime).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.MarkedUntil:
                            allData = allData.OrderBy(markedData => markedData.EndTime).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.ExpireTime:
                            allData = allData.OrderBy(markedData => markedData.RetentionExpire).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.RetentionFrom:
                            allData = allData.OrderBy(markedData => markedData.RetentionSize).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.User:
                            allData = allData.OrderBy(markedData => markedData.User, StringComparer.OrdinalIgnoreCase).ThenBy(markedData => markedData.Created).ToList();
                            break;
                    }

                    // Descending order comes from reversing the ascending list, which also
                    // reverses the Created tie-break.
                    if (!ascending)
                    {
                        allData.Reverse();
                    }

                    // Math.Min keeps startIndex inside the list, so count is never negative.
                    // Example: 25 merged rows, page 2 and pageSize 10 give startIndex 20 and count
                    // 5; page 3 gives 25 and 0, an empty page.
                    int startIndex = (serverIds.Count > 1) ? Math.Min(page * pageSize, allData.Count) : 0;
                    int count = Math.Min(pageSize, allData.Count - startIndex);
                    EvidenceLockSearchResult searchResult = new EvidenceLockSearchResult();
                    searchResult.MarkedDatas = allData.GetRange(startIndex, count);
                    searchResult.SearchErrorOccurred = searchErrorOccured;
                    searchResult.SearchId = searchId;
                    SearchCompleted(this, searchResult);
                });
            }
            else
            {
                // With no qualifying server the event is still raised from a task, with an empty
                // list and no error, matching the asynchronous completion of a real search.
                Task.Factory.StartNew(() =>
                {
                    EvidenceLockSearchResult searchResult = new EvidenceLockSearchResult();
                    searchResult.MarkedDatas = new List<MarkedData>();
                    searchResult.SearchErrorOccurred = false;
                    searchResult.SearchId = searchId;
                    SearchCompleted(this, searchResult);
                });
            }
            return searchId;
        }
    }
}
