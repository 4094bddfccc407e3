using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Util
{
    // Internal class containing all the code pertaining to recursive searching of Configuration Item structures for items with
    // access to the Descriptor property containing the string to search for.
    internal class ItemSearch
    {
        // Synchronous search method
        internal static SearchResult Search(string tx, int max, int maxSeconds, out List<Item> found, List<Item> topItems)
        {
            found = new List<Item>();
            // Both limits are checked only in SearchChildren, so when no top item has children the
            // whole top list is scanned with no count or time limit.
            DateTime endTime = DateTime.UtcNow + TimeSpan.FromSeconds(maxSeconds);

            foreach (Item item in topItems)
            {
                // Matching top items are added without a count check, so found can grow past max
                // before any child is looked at.
                if (item.Contains(tx))
                    found.Add(item);

                // The first non-OK result stops the walk at once, and found keeps the matches
                // gathered so far.
                SearchResult result = SearchChildren(item, tx, max, endTime, ref found);
                if (result != SearchResult.OK)
                    return result;
            }

            return SearchResult.OK;
        }

        // Recursive method of searching child items until counter is exceeded
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        static SearchResult SearchChildren(Item item, string tx, int max, DateTime endTime, ref List<Item> found)
        {
            // Poll the Item Configuration Manager for the children of this item, if any
            if (item.HasChildren != HasChildren.No)
            {
                // Any value other than HasChildren.No, including an undetermined one, leads to
                // fetching the children.
                List<Item> children = item.GetChildren();
                if (children != null)
                {
                    foreach (Item child in children)
                    {
                        if (child.Contains(tx))
                            found.Add(child);

                        // The check is strictly greater than, so the search stops once max + 1
                        // items are found and the list holds max + 1. For example, max 10 ends
                        // with 11 items.
                        if (found.Count > max)
                            return SearchResult.CountExceeded;

                        // The time check runs after each child is compared, so at least one child
                        // is always examined even after the deadline has passed.
                        if (DateTime.UtcNow > endTime)
                            return SearchResult.TimeExceeded;

                        try
                        {
                            // A failure in one subtree is logged and skipped, and the search goes
                            // on with the next sibling.
                            SearchResult result = SearchChildren(child, tx, max, endTime, ref found);
                            if (result != SearchResult.OK)
                                return result;
                        }
                        catch (Exception e)
                        {
                            EnvironmentManager.Instance.Log(false, "SearchChildren", e.Message);
                        }
                    }
                }
            }

            return SearchResult.OK;
        }

        /// <summary>
        /// A value type is passed through the object parameter of Thread.Start, so it is boxed and
        /// each thread gets its own copy.
        /// </summary>
        struct SearchParams
        {
            internal string searchText;
            internal int maxCount;
            internal int maxSeconds;
            internal AsyncItemsSearchHandler asyncItemsHandler;
            internal Control control;
            internal List<Item> topItems;
            internal object callerReference;
        }

        // Asynchronous search method
        internal static void SearchAsync(string tx, int max, int maxSeconds, AsyncItemsSearchHandler asyncItemsHandler, Control control, List<Item> topItems, object callerReference)
        {
            // The thread is created with default settings, so it is a foreground thread and can
            // keep the process alive until the search ends.
            Thread searchThread = new Thread(SearchThread);
            ItemSearch.SearchParams searchParams = new SearchParams();
            searchParams.searchText = tx;
            searchParams.maxCount = max;
            searchParams.maxSeconds = maxSeconds;
            searchParams.asyncItemsHandler = asyncItemsHandler;
            searchParams.control = control;
            searchParams.topItems = topItems;
            searchParams.callerReference = callerReference;
            searchThread.Name = "DRARIVEL Async Search";
            searchThread.Start(searchParams);
        }

        /// <summary>
        /// Thread function for an asynchronous search
        /// </summary>
        /// <param name="parms">arguments to run the search</param>
        static void SearchThread(object parms)
        {
            // Convert the object parameter into a SearchParams for easier access
            SearchParams searchParams = (SearchParams)parms;


            // Results from the search
            SearchResult result = SearchResult.OK;
            List<Item> outputList = new List<Item>();

            // The top items to search from
            List<Item> searchTopItems = searchParams.topItems;


            // Run the search
            try
            {
                // When Search throws, the out parameter is never assigned, so outputList stays the
                // empty list created above and the handler gets an empty list with Error.
                result = Search(searchParams.searchText, searchParams.maxCount, searchParams.maxSeconds, out outputList, searchTopItems);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("ItemSearchASync", e);
                // The handler is still called after an exception, so callers always receive a
                // callback.
                result = SearchResult.Error;
            }

            // Transmit the results back on the supplied handler
            try
            {
                // Send the results to the supplied object using its message pump
                if (searchParams.control != null)
                    searchParams.control.BeginInvoke(searchParams.asyncItemsHandler, new object[] { outputList, searchParams.callerReference, result });
                else
                    searchParams.asyncItemsHandler(outputList, searchParams.callerReference, result);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("SearchThread", e);
            }
        }
    }

}
