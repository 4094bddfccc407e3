using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging
{
    /// <summary>
    /// DtoPaging
    /// </summary>
    public class DtoPaging
    {
        /// <summary>
        /// DtoPaging
        /// </summary>
        public DtoPaging()
        {
            // Filters, FiltersType and Orders start as empty dictionaries, so callers can add
            // entries to a new instance without a null check. The public setters still let a
            // caller or deserializer replace them with null.
            Filters = new Dictionary<string, string>();
            FiltersType = new Dictionary<string, string>();
            Orders = new Dictionary<string, string>();
        }

        /// <summary>
        /// Page
        /// </summary>
        public int Page { get; set; }
        /// <summary>
        /// CountPerPage
        /// </summary>
        public int CountPerPage { get; set; }
        /// <summary>
        /// TotalPages
        /// </summary>
        public int TotalPages { get; set; }
        /// <summary>
        /// TotalCount
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// Filters
        /// </summary>
        public Dictionary<string, string> Filters { get; set; }

        /// <summary>
        /// FiltersType
        /// </summary>
        public Dictionary<string, string> FiltersType { get; set; }
        /// <summary>
        /// Orders
        /// </summary>
        public Dictionary<string, string> Orders { get; set; }
    }
}
