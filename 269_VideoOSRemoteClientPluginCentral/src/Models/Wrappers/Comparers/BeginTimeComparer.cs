using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Comparers
{
    internal class BeginTimeComparer : IComparer<ISearchResultDataWrapper>
    {
        private readonly bool _ascending;

        public BeginTimeComparer(bool ascending = true)
        {
            _ascending = ascending;
        }

        /// <summary>
        /// Null sorts after non-null when ascending. Equal times are ordered by item object id, so
        /// the order is stable. Descending negates the whole result, which also moves nulls to the
        /// front.
        /// </summary>
        public int Compare(ISearchResultDataWrapper x, ISearchResultDataWrapper y)
        {
            var res = 0;

            if (x != null && y == null)
            {
                res = -1;
            }
            else if (x == null && y != null)
            {
                res = 1;
            }
            else if (x != null)
            {
                res = x.BeginTime.CompareTo(y.BeginTime);
                if (res == 0)
                {
                    //if the time is the same order by item id to always get the same order for elements with same time
                    res = x.Item.FQID.ObjectId.CompareTo(y.Item.FQID.ObjectId);
                }
            }

            return res * (_ascending ? 1 : -1);
        }
    }
}
