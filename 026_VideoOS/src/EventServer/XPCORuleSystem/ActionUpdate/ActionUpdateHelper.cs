/*
 * Reconciles the management server's DRARIVELAction objects with the action definitions a provider
 * reports. UpdateVMOActions reduces the definitions to one per Id, then walks every server action.
 * Those owned by this provider are updated in place when a definition matches and are queued for
 * deletion when none does. Those owned by a plugin missing from providerIds are also queued.
 * Definitions left unmatched are created, and only then are queued actions deleted.
 * CleanupVMOActions deletes every action whose plugin is missing from providerIds, and kind lists
 * are compared as sets through DRARIVELKindComparer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.Util.Resources;

namespace VideoOS.EventServer.XPCORuleSystem.ActionUpdate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// A class for helping manage DRARIVELAction objects in VMO space
    /// </summary>
    internal class ActionUpdateHelper
    {
        /// <summary>
        /// Shared by all calls; it holds no state.
        /// </summary>
        private static ActionDefinitionComparer _actionComaparer = new ActionDefinitionComparer();

        /// <summary>
        /// Used by SetCompare when comparing kind lists; it holds no state.
        /// </summary>
        private static DRARIVELKindComparer _drarivelKindComparer = new DRARIVELKindComparer();

        /// <summary>
        /// Update all VMO actions.  Add a VMO action if one hasn't already been added,
        /// delete or add VMO actions if the set of actions in the provider changes, and
        /// update VMO actions if the definition of the action has changed.
        /// </summary>
        internal static void UpdateVMOActions(IVmoClient vmoClient, IActionProvider provider,
            IEnumerable<ActionDefinitionData> actions, HashSet<Guid> providerIds)
        {
            // This dictionary is consumed during the walk: each matched entry is removed, so what
            // remains afterwards is exactly what must be created. Example: definitions A, B, C and
            // server actions A, D for this provider give an update of A, creation of B and C, and
            // deletion of D.
            Dictionary<Guid, ActionDefinitionData> prunedActions = GetPrunedActions(actions);

            // Deletion is deferred until the walk over the server's actions has finished.
            var vmoActionsToDelete = new List<DRARIVELAction>();
            // The server returns actions from every plugin on the site, not just this provider.
            foreach (var vmoAction in vmoClient.ManagementServer.DRARIVELActions)
            {
                // The VMO server contains all VMOs in the site.
                // We only want to update actions belonging to this provider.
                if (!vmoAction.DefiningPluginId.Equals(provider.Id))
                {
                    //if the action is defined neither by provider we are updating nor any plugin currently present in the system
                    //it should be deleted.

                    if (!providerIds.Contains(vmoAction.DefiningPluginId))
                        vmoActionsToDelete.Add(vmoAction);

                    // Actions of other plugins that are still present are left untouched.
                    continue;
                }

                // Server action and definition are matched by action Id.
                if (prunedActions.TryGetValue(vmoAction.Id, out var drarivelAction))
                {
                    UpdateAction(vmoAction, drarivelAction);
                    // Removing the entry marks the definition as handled so it is not created
                    // again below.
                    prunedActions.Remove(vmoAction.Id);
                }
                else
                {
                    // This provider no longer defines an action with this Id.
                    vmoActionsToDelete.Add(vmoAction);
                }
            }

            foreach (var prunedAction in prunedActions)
            {
                // Additions run before deletions. An exception from Create is not caught, so it
                // skips the remaining additions and every queued deletion.
                AddVMOAction(prunedAction.Value, provider, vmoClient.ManagementServer);
            }

            foreach (var vmoAction in vmoActionsToDelete)
            {
                DeleteVMOAction(vmoAction);
            }
        }

        /// <summary>
        /// Cleanup all leftover VMO actions, i.e. the actions defined by plugins that aren't currently present in the system.
        /// </summary>
        internal static void CleanupVMOActions(IVmoClient vmoClient, HashSet<Guid> providerIds)
        {
            var vmoActionsToDelete = new List<DRARIVELAction>();
            // With an empty providerIds set, every action on the server is selected for deletion.
            foreach (var vmoAction in vmoClient.ManagementServer.DRARIVELActions
                .Where(vmoAction => !providerIds.Contains(vmoAction.DefiningPluginId)))
            {
                vmoActionsToDelete.Add(vmoAction);
            }

            foreach (var vmoAction in vmoActionsToDelete)
            {
                DeleteVMOAction(vmoAction);
            }
        }

        /// <summary>
        /// The new action keeps the definition's Id and is owned by the provider's Id and Name. A
        /// missing first or second kind gives an empty picker text and an empty kinds object.
        /// </summary>
        private static void AddVMOAction(ActionDefinitionData drarivelAction, IActionProvider provider,
            ManagementServer server)
        {
            var actionToCreate = new DRARIVELAction(server, drarivelAction.Id)
            {
                DefiningPluginId = provider.Id,
                DefiningPluginName = provider.Name,
                DescriptionText = drarivelAction.DescriptionText,
                SelectionText = drarivelAction.SelectionText,
                Name = drarivelAction.Name,
                PickerDefaultText = drarivelAction.ActionItemKind != null ? drarivelAction.ActionItemKind.DefaultText : "",
                DRARIVELKinds = CreateDRARIVELKinds(drarivelAction),
                PickerDefaultText2 = drarivelAction.ActionItemKind2 != null ? drarivelAction.ActionItemKind2.DefaultText : "",
                DRARIVELKinds2 = CreateDRARIVELKinds2(drarivelAction)
            };

            Log.Debug(nameof(ActionUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Creating action: {0}", actionToCreate.Name));
            actionToCreate.Create();
        }

        private static void DeleteVMOAction(DRARIVELAction vmoAction)
        {
            // A DRARIVELActionNotFoundException means the action is already gone, so it is only
            // logged; any other exception propagates to the caller.
            try
            {
                Log.Debug(nameof(ActionUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Deleting action: {0}", vmoAction.Name));
                vmoAction.Delete();
            }
            catch (DRARIVELActionNotFoundException ex)
            {
                Log.Debug(nameof(ActionUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Failed to delete action: {0}", vmoAction.Name), ex);
            }
        }

        /// <summary>
        /// Compares description, selection text, both picker texts and both kind lists against the
        /// definition. Only fields that differ are assigned, and Update is sent once, only when at
        /// least one changed.
        /// </summary>
        private static void UpdateAction(DRARIVELAction vmoAction, ActionDefinitionData drarivelAction)
        {
            var updated = false;

            if (vmoAction.DescriptionText != drarivelAction.DescriptionText)
            {
                vmoAction.DescriptionText = drarivelAction.DescriptionText;
                updated = true;
            }

            if (vmoAction.SelectionText != drarivelAction.SelectionText)
            {
                vmoAction.SelectionText = drarivelAction.SelectionText;
                updated = true;
            }

            // Without a kind, the picker text must be empty; null and "" both already count as
            // empty here.
            if (drarivelAction.ActionItemKind == null && !string.IsNullOrEmpty(vmoAction.PickerDefaultText))
            {
                vmoAction.PickerDefaultText = "";
                updated = true;
            }

            // With a kind, plain string inequality is used, so a null on one side and "" on the
            // other still counts as a change.
            if (drarivelAction.ActionItemKind != null && vmoAction.PickerDefaultText != drarivelAction.ActionItemKind.DefaultText)
            {
                vmoAction.PickerDefaultText = drarivelAction.ActionItemKind.DefaultText;
                updated = true;
            }

            if (!CompareActionKinds(vmoAction, drarivelAction))
            {
                vmoAction.DRARIVELKinds = CreateDRARIVELKinds(drarivelAction);
                updated = true;
            }

            if (drarivelAction.ActionItemKind2 == null && !string.IsNullOrEmpty(vmoAction.PickerDefaultText2))
            {
                vmoAction.PickerDefaultText2 = "";
                updated = true;
            }

            if (drarivelAction.ActionItemKind2 != null && vmoAction.PickerDefaultText2 != drarivelAction.ActionItemKind2.DefaultText)
            {
                vmoAction.PickerDefaultText2 = drarivelAction.ActionItemKind2.DefaultText;
                updated = true;
            }

            if (!CompareActionKinds2(vmoAction, drarivelAction))
            {
                vmoAction.DRARIVELKinds2 = CreateDRARIVELKinds2(drarivelAction);
                updated = true;
            }

            // As with deletion, a DRARIVELActionNotFoundException on Update is logged and
            // swallowed.
            if (updated)
            {
                try
                {
                    Log.Debug(nameof(ActionUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Updating action: {0}", vmoAction.Name));
                    vmoAction.Update();
                }
                catch (DRARIVELActionNotFoundException ex)
                {
                    Log.Debug(nameof(ActionUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Failed to update action: {0}", vmoAction.Name), ex);
                }
            }
        }

        /// <summary>
        /// Returns true when the server kinds already match the definition. Both sides null match,
        /// and exactly one null does not. A null or empty server list matches null SubFilterKinds,
        /// and one remaining null side does not match. Otherwise the counts must agree and the
        /// lists must pass SetCompare. Example: a server list of length 0 against an empty
        /// SubFilterKinds list reaches the final check with 0 == 0.
        /// </summary>
        private static bool CompareActionKinds(DRARIVELAction vmoAction, ActionDefinitionData drarivelAction)
        {
            if (vmoAction.DRARIVELKinds == null || drarivelAction.ActionItemKind == null)
            {
                return vmoAction.DRARIVELKinds == null && drarivelAction.ActionItemKind == null;
            }

            if (vmoAction.DRARIVELKinds.DRARIVELKindList == null && drarivelAction.ActionItemKind.SubFilterKinds == null)
            {
                return true;
            }

            if (vmoAction.DRARIVELKinds.DRARIVELKindList?.Length == 0 && drarivelAction.ActionItemKind.SubFilterKinds == null)
            {
                return true;
            }

            if (vmoAction.DRARIVELKinds.DRARIVELKindList == null || drarivelAction.ActionItemKind.SubFilterKinds == null)
            {
                return false;
            }

            // Builds DRARIVELKind objects from the definition so both sides are the same type for
            // DRARIVELKindComparer.
            var drarivelKinds = CreateDRARIVELKinds(drarivelAction);
            // The length check runs first, so SetCompare only runs on lists of equal size.
            return vmoAction.DRARIVELKinds.DRARIVELKindList.Length == drarivelAction.ActionItemKind.SubFilterKinds.Count &&
                   vmoAction.DRARIVELKinds.DRARIVELKindList.SetCompare(drarivelKinds.DRARIVELKindList, _drarivelKindComparer);
        }

        /// <summary>
        /// Same rules as CompareActionKinds, applied to the second kind pair.
        /// </summary>
        private static bool CompareActionKinds2(DRARIVELAction vmoAction, ActionDefinitionData drarivelAction)
        {
            if (vmoAction.DRARIVELKinds2 == null || drarivelAction.ActionItemKind2 == null)
            {
                return vmoAction.DRARIVELKinds2 == null && drarivelAction.ActionItemKind2 == null;
            }

            if (vmoAction.DRARIVELKinds2.DRARIVELKindList == null && drarivelAction.ActionItemKind2.SubFilterKinds == null)
            {
                return true;
            }

            if (vmoAction.DRARIVELKinds2.DRARIVELKindList?.Length == 0 && drarivelAction.ActionItemKind2.SubFilterKinds == null)
            {
                return true;
            }

            if (vmoAction.DRARIVELKinds2.DRARIVELKindList == null || drarivelAction.ActionItemKind2.SubFilterKinds == null)
            {
                return false;
            }

            var drarivelKinds = CreateDRARIVELKinds2(drarivelAction);
            return vmoAction.DRARIVELKinds2.DRARIVELKindList.Length == drarivelAction.ActionItemKind2.SubFilterKinds.Count &&
                   vmoAction.DRARIVELKinds2.DRARIVELKindList.SetCompare(drarivelKinds.DRARIVELKindList, _drarivelKindComparer);
        }

        /// <summary>
        /// Each sub filter becomes one DRARIVELKind, and a null SubFilter becomes an empty Guid
        /// array. A null ActionItemKind yields an empty kinds object rather than null.
        /// </summary>
        private static DRARIVELKinds CreateDRARIVELKinds(ActionDefinitionData drarivelAction)
        {
            var tmpKinds = new List<DRARIVELKind>();
            if (drarivelAction.ActionItemKind != null)
            {
                foreach (var subFilter in drarivelAction.ActionItemKind.SubFilterKinds)
                {
                    if (subFilter.SubFilter != null)
                        tmpKinds.Add(new DRARIVELKind(subFilter.Kind, subFilter.SubFilter.ToArray()));
                    else
                        tmpKinds.Add(new DRARIVELKind(subFilter.Kind, Array.Empty<Guid>()));
                }
            }
            return new DRARIVELKinds(tmpKinds.ToArray());
        }

        /// <summary>
        /// Same construction as CreateDRARIVELKinds, for ActionItemKind2.
        /// </summary>
        private static DRARIVELKinds CreateDRARIVELKinds2(ActionDefinitionData drarivelAction)
        {
            var tmpKinds = new List<DRARIVELKind>();
            if (drarivelAction.ActionItemKind2 != null)
            {
                foreach (var subFilter in drarivelAction.ActionItemKind2.SubFilterKinds)
                {
                    if (subFilter.SubFilter != null)
                        tmpKinds.Add(new DRARIVELKind(subFilter.Kind, subFilter.SubFilter.ToArray()));
                    else
                        tmpKinds.Add(new DRARIVELKind(subFilter.Kind, Array.Empty<Guid>()));
                }
            }
            return new DRARIVELKinds(tmpKinds.ToArray());
        }

        private static Dictionary<Guid, ActionDefinitionData> GetPrunedActions(IEnumerable<ActionDefinitionData> actions)
        {
            // Distinct keeps the first definition for each Id, so ToDictionary cannot meet a
            // duplicate key. Example: A(v1), A(v2), B gives {A: v1, B}.
            return actions.Distinct(_actionComaparer).ToDictionary(a => a.Id);
        }
    }
}
