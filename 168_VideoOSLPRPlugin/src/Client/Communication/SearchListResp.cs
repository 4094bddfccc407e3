/*
 * Carries one page of plate numbers returned by a list search, with the site and list it came from
 * and the search id. The dialog view model uses that id to drop responses to searches it has since
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]    
    public class SearchListResp
    {
        public Guid SiteId { get; set; }
        public Guid ListId { get; set; }

        /// <summary>
        /// May be null; the view model then leaves the displayed plates unchanged.
        /// </summary>
        private IEnumerable<string> _plates;
        public IEnumerable<string> Plates
        {
            get
            {
                return _plates;
            }
            set
            {
                _plates = value;
            }
        }

        private Guid _searchId;
        public Guid SearchId
        {
            get
            {
                return _searchId;
            }
            set
            {
                _searchId = value;
            }
        }
    }
}
