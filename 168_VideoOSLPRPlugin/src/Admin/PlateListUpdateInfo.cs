/*
 * Carries one paged, filtered plate-list refresh request along with its results: the constructor
 * fixes the request values, while Plates and MaxPlates stay unset until something assigns them
 * through their setters.
 */
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin
{
    public class PlateListUpdateInfo
    {
        private readonly int _id;
        private readonly Item _list;
        private readonly int _page;
        private readonly int _pageSize;
        /// <summary>
        /// Unlike the request values this is not readonly or set by the constructor, so it reads 0
        /// until MaxPlates is assigned.
        /// </summary>
        private int _maxPlates;
        private readonly string _searchFilter;
        private string[] _plates;
        private readonly bool _updateCount;

        public PlateListUpdateInfo(int updateId, Item list, int page, int pageSize, string searchFilter, bool updateCount)
        {
            _id = updateId;
            _list = list;
            _page = page;
            _pageSize = pageSize;
            _searchFilter = searchFilter;
            _updateCount = updateCount;
        }

        public int UpdateId
        {
            get { return _id; }
        }
        public Item List
        {
            get { return _list; }
        }
        public int Page
        {
            get { return _page; }
        }
        public int PageSize
        {
            get { return _pageSize; }
        }
        public string SearchFilter
        {
            get { return _searchFilter; }
        }

        /// <summary>
        /// Internal, so only code in this assembly can store the fetched plates; it is null until
        /// then.
        /// </summary>
        internal string[] Plates
        {
            get { return _plates; }
            set { _plates = value; }
        }

        public int MaxPlates
        {
            get { return _maxPlates; }
            set { _maxPlates = value; }
        }
        public bool UpdateCount
        {
            get { return _updateCount; }
        }
    }
}
