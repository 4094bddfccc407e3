/*
 * Offers LPR match lists as a multi-select search filter under a fixed Id, with localized name and
 * description. The caller supplies the Guid-keyed lists, and each is shown by name apart from one
 * special list that gets a localized caption.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.LPR.Common.Communication;
using VideoOS.LPR.ClientResources;
using VideoOS.SearchAgents.LPR.Properties;

namespace VideoOS.SearchAgents.LPR.SearchFilters
{
	public class LicensePlateMatchListsFilter : MultiSelectionSearchFilter<ListModel>
	{
		private Guid _id = new Guid("AD0405AF-FB96-4307-8DC0-9CA00064DCCA");

		private LicensePlateMatchListsFilter()
		{
			Id = _id;
			Name = Strings.LicensePlateMatchListsSearchAttributeName;
			Description = Strings.LicensePlateMatchListsSearchAttributDescription;
		}

		///<summary>
		///License plate countries match lists
		///</summary>
		///<param name="licensePlateMatchLists">Match lists</param>
		public LicensePlateMatchListsFilter(IReadOnlyDictionary<Guid, ListModel> licensePlateMatchLists) : this()
		{
			this.SearchItems = licensePlateMatchLists;
		}

		protected override string GetSearchItemStringValue(ListModel searchItem)
		{
			// A single fixed list Id is shown with the localized ClientStrings.ListUnlisted text;
			// every other list shows its own ListName.
			return searchItem.ListId == new Guid("322B1E5F-7EE4-423E-8DF4-10E27BFD3036")
				? ClientStrings.ListUnlisted
				: searchItem.ListName;
		}
	}
}
