/*
 * Holds the state of one search: free text, the interval picker's cached state, filters by country
 * code, video source and list, the sort column and direction, the page and the selected item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{     
    internal class SearchSettings
    {
        internal string Text
        {
            get; set;
        }

        internal SelectIntervalComboBoxControl.CacheState SelectIntervalState
        {
            get; set;
        }

        internal List<string> CountryCodes
        {
            get; set;
        }

        internal List<Guid> VideoSources
        {
            get; set;
        }

        internal List<Guid> Lists
        {
            get; set;
        }

        internal string SortMemberPath
        {
            get; set;
        }

        internal ListSortDirection ListSortDirection
        {
            get; set;
        }

        internal int Page
        {
            get; set;
        }

        internal Guid SelectedItemId
        {
            get; set;
        }

        /// <summary>
        /// Defaults: empty text and filters, no interval state, sorted by Timestamp with the newest
        /// first, page 0, and Guid.Empty for the selected item.
        /// </summary>
        public SearchSettings()
        {
            Text = string.Empty;
            SelectIntervalState = null;
            CountryCodes = new List<string>();
            VideoSources = new List<Guid>();
            Lists = new List<Guid>();
            SortMemberPath = "Timestamp";
            ListSortDirection = ListSortDirection.Descending;
            Page = 0;
            SelectedItemId = Guid.Empty;
        }

    }
}
