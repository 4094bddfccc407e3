/*
 * Sorts search result wrappers by padded begin time, with title, id and camera id passed to the
 * base as later accessors, and flips the sign of the base result when descending.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Comparers
{
    internal class BeginTimeWithPaddingComparer : ComparerBase
    {
        private readonly bool _ascending;

        // We want to show older results first
        public BeginTimeWithPaddingComparer(bool ascending = true) :
            base(new[] { BeginTimeWithPaddingMemberAccessor, TitleMemberAccessor, IdMemberAccessor, CameraIdMemberAccessor })
            => _ascending = ascending;


        public override int Compare(ISearchResultDataWrapper x, ISearchResultDataWrapper y) => base.Compare(x, y) * (_ascending ? 1 : -1);
    }
}
