/*
 * Sorts results by trigger time, then title, id and camera id, ascending unless constructed
 * otherwise.
 */
using System;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Comparers
{
    internal class TriggerTimeComparer : ComparerBase
    {
        private readonly bool _ascending;

        public TriggerTimeComparer(bool ascending = true) : base(new Func<ISearchResultDataWrapper, IComparable>[]
        { TriggerTimeMemberAccessor, TitleMemberAccessor, IdMemberAccessor, CameraIdMemberAccessor }) =>
             _ascending = ascending;

        /// <summary>
        /// Descending order negates the whole base result, so null wrappers and null values then
        /// come first as well.
        /// </summary>
        public override int Compare(ISearchResultDataWrapper x, ISearchResultDataWrapper y) =>
             base.Compare(x, y) * (_ascending ? 1 : -1);
    }
}
