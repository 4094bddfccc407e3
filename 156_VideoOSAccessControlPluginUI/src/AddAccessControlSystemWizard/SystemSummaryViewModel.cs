/*
 * Builds a summary of how an access control configuration changed, comparing old and new elements
 * by Id. Elements only in the new configuration count as added, those in both but unequal as
 * modified, and those only in the old as removed. Each of the three lists is split into titled
 * groups by element kind. Only non-empty groups and categories are kept, in the order added,
 * modified, removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.TypeCategories;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    public class SystemSummaryViewModel : ViewModelBase
    {
        public IList<SystemSummaryCategoryViewModel> SummaryCategories { get; }

        /// <summary>
        /// True when at least one category was kept, that is, some element was added, modified or
        /// removed.
        /// </summary>
        public bool HasChanged => SummaryCategories?.Count > 0;

        public SystemSummaryViewModel(
            ACConfiguration oldAcConfiguration,
            ACConfiguration newAcConfiguration)
        {
            // A null configuration counts as empty, so comparing null with a configuration lists
            // every element of the other as added or removed.
            IEnumerable<ACElement> newPluginElements = newAcConfiguration?.ACElements ?? Enumerable.Empty<ACElement>();
            IEnumerable<ACElement> oldPluginElements = oldAcConfiguration?.ACElements ?? Enumerable.Empty<ACElement>();

            // ToDictionary throws if one configuration holds two elements with the same Id.
            Dictionary<string, ACElement> newElementsById = newPluginElements.ToDictionary(e => e.Id);
            Dictionary<string, ACElement> oldElementsById = oldPluginElements.ToDictionary(e => e.Id);

            List<ACElement> removedElements = oldPluginElements.Where(e => !newElementsById.ContainsKey(e.Id)).ToList();

            List<ACElement> addedElements = newPluginElements.Where(e => !oldElementsById.ContainsKey(e.Id)).ToList();
            // Modified means the same Id in both but ACElement.Equals returns false. For example,
            // an element with Id "a" in old and new that is not equal goes here.
            List<ACElement> updatedElements = newPluginElements.Where(e => oldElementsById.TryGetValue(e.Id, out var outElm) && !e.Equals(outElm)).ToList();

            // Both configurations together, so door detection can find a unit's type even when
            // that type itself did not change.
            List<ACElement> allItems = oldPluginElements.Concat(newPluginElements).ToList();

            var cat = new List<SystemSummaryCategoryViewModel>();

            List<SystemSummaryElementsViewModel> rm = SplitSummaryInCategories(addedElements, allItems);
            if (rm.Count > 0)
            {
                cat.Add(new SystemSummaryCategoryViewModel(Resources.Strings.StringResources.BuildSystemSummary_AddedAccessControlElements,
                    rm));
            }

            List<SystemSummaryElementsViewModel> add = SplitSummaryInCategories(updatedElements, allItems);
            if (add.Count > 0)
            {
                cat.Add(new SystemSummaryCategoryViewModel(Resources.Strings.StringResources.BuildSystemSummary_ModifiedAccessControlElements,
                    add));
            }

            List<SystemSummaryElementsViewModel> u = SplitSummaryInCategories(removedElements, allItems);
            if (u.Count > 0)
            {
                cat.Add(new SystemSummaryCategoryViewModel(Resources.Strings.StringResources.BuildSystemSummary_RemovedAccessControlElements,
                    u));
            }

            SummaryCategories = cat;
        }

        /// <summary>
        /// Groups the given elements in the order doors, other units, servers, event types, command
        /// types, state types, skipping empty groups. Elements of any other kind, such as unit
        /// types, are left out of the result.
        /// </summary>
        private List<SystemSummaryElementsViewModel> SplitSummaryInCategories(List<ACElement> elements, IEnumerable<ACElement> allElements)
        {
            var allServers = elements.OfType<ACServer>().ToList();
            var allEventTypes = elements.OfType<ACEventType>().ToList();
            var allCommandTypes = elements.OfType<ACCommandType>().ToList();
            var allStateTypes = elements.OfType<ACStateType>().ToList();

            var allUnits = elements.OfType<ACUnit>().ToList();

            // if unit is of a type that the current type (unit type) has "Door" in the categoryId collection
            var doorUnitTypeIds = new HashSet<string>(allElements.OfType<ACUnitType>()
                   .Where(unit => unit.Categories.Contains(ACBuiltInUnitTypeCategories.Door))
                   .Select(unit => unit.Id));

            // A unit type from either configuration can mark a unit as a door. For example, a unit
            // with InstanceTypeId "t1" goes under Doors if unit type "t1" has the Door category.
            var doorUnits = allUnits.Where(unit => doorUnitTypeIds.Contains(unit.InstanceTypeId)).ToList();
            // Except also drops repeated units, as LINQ set operations do.
            var units = allUnits.Except(doorUnits).ToList();

            var viewsmodels = new List<SystemSummaryElementsViewModel>();
            if (doorUnits.Count > 0)
            {
                viewsmodels.Add(new SystemSummaryElementsViewModel(Resources.Strings.StringResources.BuildSystemSummary_Doors,
                    doorUnits));
            }

            if (units.Count > 0)
            {
                viewsmodels.Add(new SystemSummaryElementsViewModel(Resources.Strings.StringResources.BuildSystemSummary_Units,
                    units));
            }

            if (allServers?.Count > 0)
            {
                viewsmodels.Add(new SystemSummaryElementsViewModel(Resources.Strings.StringResources.BuildSystemSummary_Servers,
                    allServers));
            }
            if (allEventTypes?.Count > 0)
            {
                viewsmodels.Add(new SystemSummaryElementsViewModel(Resources.Strings.StringResources.BuildSystemSummary_Events,
                    allEventTypes));
            }
            if (allCommandTypes?.Count > 0)
            {
                viewsmodels.Add(new SystemSummaryElementsViewModel(Resources.Strings.StringResources.BuildSystemSummary_Commands,
                    allCommandTypes));
            }
            if (allStateTypes?.Count > 0)
            {
                viewsmodels.Add(new SystemSummaryElementsViewModel(Resources.Strings.StringResources.BuildSystemSummary_States,
                    allStateTypes));
            }

            return viewsmodels;
        }
    }
}
