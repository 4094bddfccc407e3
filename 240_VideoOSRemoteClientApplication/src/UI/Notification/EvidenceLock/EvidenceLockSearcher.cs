using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    /// <summary>
    /// Performs a search for markerdata on each connected server where the evidence lock plugin is installed.
    /// </summary>
    internal class EvidenceLockSearcher
    {
		/// <summary>
		/// This event is raised when the search is complete
		/// </summary>
		public event EventHandler<EvidenceLockSearchResult> SearchCompleted = (a, b) => { };

        /// <summary>
        /// Searches for evidence locks based on parameters set in the main window
        /// </summary>
        /// <param name="searchText">The text to search in the Heading and Description fields</param>
        /// <param name="lockFromTime">Start of time interval evidence lock is for</param>
        /// <param name="lockToTime">End of time interval evidence lock is for</param>
		/// <param name="createdFromTime">Start of time interval evidence lock is created</param>
        /// <param name="createdToTime">End if time interval evidence lock is created</param>
		/// <param name="users">List of users who's evidence locks should be included in the search or an empty list to include ALL users</param>
		/// <param name="devices">List of devices who's evidence locks should be included in the search or an empty list to include ALL devices</param>
        /// <param name="sortOrderOption">Which field that should be sorted on</param>
        /// <param name="ascending">Ascending or descenidng</param>
        /// <param name="page">The current page</param>
        /// <param name="pageSize">The size of each page</param>
        /// <returns>A Guid representing the search id</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Guid Search(string searchText, 
			DateTime lockFromTime, DateTime lockToTime, 
			DateTime createdFromTime, DateTime createdToTime, 
            DateTime expireFromTime, DateTime expireToTime, 
            DateTime tagFromTime, DateTime tagToTime,
			List<string> users, List<Camera> devices,
            SortOrderOption sortOrderOption, bool ascending, int page, int pageSize)
        {
            Guid searchId = Guid.NewGuid();
            List<Guid> serverIds = new List<Guid>();
            // Only connected servers whose options enable evidence lock are queried;
            // serverIds.Count then decides between the single and multi-server paging modes.
            foreach (Guid serverId in Application.ControllerManager.ServerCommandController.ConnectedServerIds)
            {
                ServerOptions serverOptions = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(serverId);
                if (serverOptions.EvidenceLock)
                {
                    serverIds.Add(serverId);
                }
            }

            // If searching more than one server, we need to retireve all the corresponding records from each server
            // than that we need to sort and then send only the records on the current page to the client
            int pageToSend = serverIds.Count > 1 ? 0 : page;
            // With several servers each one returns everything up to the end of the wanted page,
            // since any server may hold the top rows. Example: page 2, pageSize 25 asks each
            // server for page 0 of size 75; the slice below then takes rows 50 to 74.
            int pageSizeToSend = serverIds.Count > 1 ? (pageSize + (page * pageSize)) : pageSize;

            // Search a async task on each server. This is because there is no a priori knowledge about which server
            // real data (as opposed to time periods) resides. By using async searches, each server searches in parallel
            // thus speeding things up.
            List<Task<IEnumerable<MarkedData>>> tasks = new List<Task<IEnumerable<MarkedData>>>();
            foreach (Guid serverId in serverIds)
            {
                // All time bounds are converted to UTC before being sent to the server.
                Task<IEnumerable<MarkedData>> task = Application.ControllerManager.ServerCommandController.MarkedDataSearchAsync(serverId, devices.Select(d => d.DeviceId), searchText, users, createdFromTime.ToUniversalTime(), createdToTime.ToUniversalTime(), lockFromTime.ToUniversalTime(), lockToTime.ToUniversalTime(), tagFromTime.ToUniversalTime(), tagToTime.ToUniversalTime(), expireFromTime.ToUniversalTime(), expireToTime.ToUniversalTime(), pageToSend, pageSizeToSend, sortOrderOption, ascending);
                tasks.Add(task);
            }

            if (tasks.Any())
            {
                // The continuation runs once every server task has finished, whatever its outcome,
                // and raises SearchCompleted on a pool thread rather than the caller's thread.
                Task.Factory.ContinueWhenAll(tasks.ToArray(), (tasks2) =>
				{
					bool searchErrorOccurred = false;   // Whether at least one error occurred trying to execute the search
					List<MarkedData> finalList = new List<MarkedData>();

					// First concatenate the results from each task
					foreach (Task<IEnumerable<MarkedData>> task in tasks2)
					{
						try
						{
							// Faulted or cancelled tasks are skipped rather than rethrown, so one
							// failing server still leaves results from the rest and only sets the
							// error flag.
							if (task.Status == TaskStatus.RanToCompletion)
							{
								finalList.AddRange(task.Result);
							}
							else
							{
								searchErrorOccurred = true;  // Set flag to indicate an error occurred so we can display it to the user
							}
						}
						catch (Exception)
						{
							searchErrorOccurred = true;   // Set flag to indicate an error occurred so we can display it to the user
						}
					}

                    // Now that we have all the data, we need to sort it
                    switch (sortOrderOption)
                    {
                        case SortOrderOption.Header:
                            // Text fields sort by ordinal comparison ignoring case, not
                            // culture-aware order.
                            finalList = finalList.OrderBy((markedData => markedData.Header), StringComparer.OrdinalIgnoreCase).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.Description:
                            finalList = finalList.OrderBy((markedData => markedData.Description), StringComparer.OrdinalIgnoreCase).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.StartTime:
                            finalList = finalList.OrderBy(markedData => markedData.StartTime).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.TagTime:
                            finalList = finalList.OrderBy(markedData => markedData.TagTime).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.EndTime:
                            finalList = finalList.OrderBy(markedData => markedData.EndTime).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        // Created is the tie-break for every other field, so this case needs no
                        // ThenBy.
                        case SortOrderOption.CreateTime:
                            finalList = finalList.OrderBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.RetentionExpireTime:
                            finalList = finalList.OrderBy(markedData => markedData.RetentionExpire).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.Size:
                            finalList = finalList.OrderBy(markedData => markedData.RetentionSize).ThenBy(markedData => markedData.Created).ToList();
                            break;
                        case SortOrderOption.UserName:
                            finalList = finalList.OrderBy(markedData => markedData.User, StringComparer.OrdinalIgnoreCase).ThenBy(markedData => markedData.Created).ToList();
                            break;
                    }
                    // Reversing after an ascending sort also reverses the Created tie-break, so
                    // equal keys come newest first when descending.
                    if (!ascending)
                    {
                        finalList.Reverse();
                    }

                    // Finally we need to pick out the subset of records we need for the current page
                    int startMarkedData = serverIds.Count > 1 ? Math.Min(page * pageSize, finalList.Count) : 0;
                    // Never negative, since startMarkedData is at most the count; a page past the
                    // end yields an empty list.
                    int noOfMarkedDataToGet = Math.Min(pageSize, finalList.Count - startMarkedData);

                    // Initialize result structure to send back to caller
                    EvidenceLockSearchResult searchResult = new EvidenceLockSearchResult();
                    searchResult.MarkedDatas = finalList.GetRange(startMarkedData, noOfMarkedDataToGet);
                    searchResult.SearchErrorOccurred = searchErrorOccurred;
                    searchResult.SearchId = searchId;

                    // Send the search results back to caller
                    SearchCompleted.Invoke(this, searchResult);
                });
            }
			else
			{
				// With no eligible server the event is still raised asynchronously, so callers
				// always receive the search id from the return value before the completion
				// arrives.
				Task.Factory.StartNew(() => 
				{
					EvidenceLockSearchResult searchResult = new EvidenceLockSearchResult();
                    searchResult.MarkedDatas = new List<MarkedData>();
					searchResult.SearchErrorOccurred = false;   
					searchResult.SearchId = searchId;
                    SearchCompleted.Invoke(this, searchResult);	
				});
			}

            // The id lets callers match a SearchCompleted event to this call when several searches
            // overlap.
            return searchId;
        }
    }
}
