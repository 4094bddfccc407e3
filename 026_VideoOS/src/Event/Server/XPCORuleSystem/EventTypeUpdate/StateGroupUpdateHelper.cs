/*
 * Synchronizes state group definitions into the current site's configuration. Each incoming group
 * is matched by ID against the groups under /StateGroupFolder, then updated in place if found or
 * created if not. An update is saved only when the name or the ordered list of states differs.
 * Save and create errors are logged and swallowed, so the remaining groups are still processed.
 * Creation runs as a server task, which is polled until its progress reaches 100.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using EventUpdateHelper = VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate.EventUpdateHelper;

// ReSharper disable once CheckNamespace -> Projectfile not updated
namespace VideoOS.Event.Server.XPCORuleSystem.EventTypeUpdate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    static class StateGroupUpdateHelper
    {
        internal static void AddOrUpdateStateGroups(IEnumerable<Platform.Data.StateGroup> stateGroups)
        {
            var stateGroupFolder = new StateGroupFolder(EnvironmentManager.Instance.CurrentSite.ServerId, "/StateGroupFolder");
            foreach (var stateGroup in stateGroups)
            {
                // Matching is by Guid only, so a renamed group is updated rather than added again.
                var existingStateGroup = stateGroupFolder.StateGroups.FirstOrDefault(x=> x.Guid == stateGroup.ID);
                if (existingStateGroup != null)
                {
                    UpdateStateGroup(existingStateGroup, stateGroup);
                }
                else
                {
                    AddStateGroup(stateGroupFolder, stateGroup);
                }
            }
        }

        private static void UpdateStateGroup(StateGroup existingStateGroup, Platform.Data.StateGroup stateGroup)
        {
            bool stateGroupUpdated = false;
            if (existingStateGroup.Name != stateGroup.Name)
            {
                existingStateGroup.Name = stateGroup.Name;
                stateGroupUpdated = true;
            }

            // SequenceEqual is order-sensitive, so the same states in another order count as a
            // change. The list is then rewritten in the incoming order.
            if (!existingStateGroup.States.SequenceEqual(stateGroup.States))
            {
                existingStateGroup.States.Clear();
                foreach (var state in stateGroup.States)
                {
                    existingStateGroup.States.Add(state);
                }

                stateGroupUpdated = true;
            }

            // When neither the name nor the states changed, Save is not called at all.
            if (stateGroupUpdated)
            {
                try
                {
                    existingStateGroup.Save();
                    // Log entries use the EventUpdateHelper name as their source, not this class's
                    // name.
                    Log.Info(nameof(EventUpdateHelper), $"Performed update on state group with Id {stateGroup.ID}");

                }
                catch (Exception e)
                {
                    Log.Error(nameof(EventUpdateHelper), $"Error updating state group with Id {stateGroup.ID}: {e}");
                }
            }
        }

        private static void AddStateGroup(StateGroupFolder stateGroupFolder, Platform.Data.StateGroup stateGroup)
        {
            // Call synchronous to wait for progress to end (add is asynchronous)
            var result = stateGroupFolder.AddStateGroup(stateGroup.ID.ToString(), stateGroup.Name, new Collection<string>(stateGroup.States.ToList()));
            // Polls every 200 ms, refreshing the task state each time, and blocks the caller until
            // Progress reaches 100. For example, a task that finishes in one second is polled
            // about five times.
            while (result.Progress < 100)
            {
                Thread.Sleep(200);
                result.UpdateState();
            }

            // Any end state other than Success is logged with the task's error text and is not
            // thrown.
            if (result.State == ServerTask.StateEnum.Success)
            {
                Log.Info(nameof(EventUpdateHelper), $"New state group created with Id {stateGroup.ID}");
            }
            else
            {
                Log.Error(nameof(EventUpdateHelper), $"Error creating state group with Id {stateGroup.ID}: {result.ErrorText}");
            }
        }
    }
}
