/*
 * Holds the criteria for an access control search: an id, grouping, ordering, the systems to
 * include, paging and a time window. The copy constructor carries every property over to the new
 * instance.
 */
using System;
using System.Collections.Generic;

using VideoOS.EventServer.Communication.AccessControl.Client;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
    internal class AccessControlFilter
    {
        public AccessControlFilter()
        {
            SearchId = new Guid();
        }

        /// <summary>
        /// Systems is copied as a reference, so both filters share the same sequence and see any
        /// change made to the underlying collection.
        /// </summary>
        public AccessControlFilter(AccessControlFilter accessControlFilter)
        {
            SearchId = accessControlFilter.SearchId;
            SearchGroup = accessControlFilter.SearchGroup;
            SearchOrders = accessControlFilter.SearchOrders;
            Systems = accessControlFilter.Systems;
            Page = accessControlFilter.Page;
            PageSize = accessControlFilter.PageSize;
            StartTime = accessControlFilter.StartTime;
            EndTime = accessControlFilter.EndTime;
        }

        public Guid SearchId { get; set; }
        public SearchGroup SearchGroup { get; set; }
        public SearchOrders SearchOrders { get; set; }
        public IEnumerable<Guid> Systems { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
