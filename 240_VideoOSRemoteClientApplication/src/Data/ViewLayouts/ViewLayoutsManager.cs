/*
 * Keeps a process-wide static registry of view layouts and their groups, filled from the server's
 * system information and queried by id, by cell rectangles or by the number of view items to show.
 * Load empties both collections. Then, for each server layout, it adds the layout's group if
 * missing, creates the layout object by reflection from its type name, copies the icon of a
 * built-in layout with the same shape, and stores the object marked as coming from the server.
 * GetAvailableViewLayout picks a layout for a new view and prefers a fixed set of well-known grid
 * names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Common.CommandApi;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts;

public class ViewLayoutsManager
{
    protected static IList _viewLayouts = null;
    protected static Dictionary<Guid, ViewLayoutGroup> _viewLayoutGroups = new Dictionary<Guid, ViewLayoutGroup>();
    /// <summary>
    /// Maps a layout display name to its number of cells, for example "2 x 3" to 6 and "1 + 2" to
    /// 3. Only GetAvailableViewLayout uses it, to prefer these names.
    /// </summary>
    private static Dictionary<string, int> _viewLayoutPositiveList;

    static ViewLayoutsManager()
    {
        _viewLayoutPositiveList = new()
        {
            { "1 x 1", 1 },
            { "1 x 2", 2 },
            { "2 x 1", 2 },
            { "1 + 2", 3 },
            { "1 + 2*", 3 },
            { "2 x 2", 4 },
            { "2 x 3", 6 },
            { "3 x 2", 6 },
            { "3 x 3", 9 },
            { "4 x 4", 16 },
            { "6 x 3", 18 },
            { "4 x 6", 24 },
            { "5 x 5", 25 },
            { "6 x 6", 36 },
            { "7 x 7", 49 },
            { "8 x 8", 64 },
            { "12 x 6", 72 },
            { "10 x 10", 100 },
        };
        _viewLayouts = new ArrayList();
    }

    public static void Add(ViewLayoutBase layout)
    {
        _viewLayouts.Add(layout);
    }

    public static void AddRange(List<ViewLayoutBase> layouts)
    {
        foreach (var layout in layouts)
            _viewLayouts.Add(layout);
    }

    public static void Clear()
    {
        _viewLayouts.Clear();
    }

    public static void AddLayoutGroup(ViewLayoutGroup layoutGroup)
    {
        // Dictionary.Add throws on a duplicate id, so code that may see a group twice goes through
        // UpdateLayoutGroup, which checks first.
        _viewLayoutGroups.Add(layoutGroup.Id, layoutGroup);
    }

    public static void ClearLayoutGroups()
    {
        _viewLayoutGroups.Clear();
    }

    public static IList ViewLayouts => _viewLayouts;

    public static Dictionary<Guid, ViewLayoutGroup> ViewLayoutGroups => _viewLayoutGroups;

    public static void UpdateLayoutGroup(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup group)
    {
        ViewLayoutGroup viewLayoutGroup = null;
        // An existing group is left as it is and never renamed. For a new id, the name comes from
        // the predefined group table when the id is listed there, and otherwise from the name sent
        // with the group.
        if (!ViewLayoutGroups.ContainsKey(group.Id))
        {
            if (ViewLayoutGroupConstants.PredefinedLayoutGroups.ContainsKey(group.Id))
                viewLayoutGroup = new ViewLayoutGroup(group.Id, ViewLayoutGroupConstants.PredefinedLayoutGroups[group.Id]);
            else
                viewLayoutGroup = new ViewLayoutGroup(group.Id, group.Name);

            AddLayoutGroup(viewLayoutGroup);
        }
    }

    internal static List<Guid> GetDisabledViewLayoutIds()
    {
        // prepare.....
        List<Guid> disabledViewLayoutIds = new List<Guid>();

        // read saved DisabledViewLayoutIds 
        IOptionManager optionManager = Application.ControllerManager.ApplicationController.OptionManager;
        VideoOS.RemoteClient.Application.Data.Options.StringOption disabledViewLayoutsOptions = optionManager.GetOption(OptionId.DisabledViewLayotuds) as VideoOS.RemoteClient.Application.Data.Options.StringOption;

        if (disabledViewLayoutsOptions != null && !string.IsNullOrEmpty(disabledViewLayoutsOptions.Value))
        {
            // The option holds ids joined by ';'. Empty pieces, such as one after a trailing ';',
            // are skipped, and a repeated id is kept once. Text that is not a valid Guid makes the
            // Guid constructor throw out of this method.
            string[] enabledViewManagerGUIDSplit = disabledViewLayoutsOptions.Value.Split(new char[] { ';' });

            foreach (string layoutId in enabledViewManagerGUIDSplit)
            {
                if (!string.IsNullOrEmpty(layoutId))
                {
                    Guid guid = new Guid(layoutId);
                    if (!disabledViewLayoutIds.Contains(guid))
                        disabledViewLayoutIds.Add(guid);
                }
            }
        }

        return disabledViewLayoutIds;
    }

    internal static void Load(ISystemInformation systemInformation)
    {
        // Both collections are emptied first, so a reload replaces what an earlier call loaded
        // instead of adding to it. The built-in layouts serve only as icon templates and are never
        // added.
        ClearLayoutGroups();
        Clear();

        var layoutsFromServer = systemInformation.ViewLayoutData;
        var builtInLayouts = ViewLayoutHelper.CreatePredefinedViewLayoutData();

        // Add default layouts sent from server
        if (layoutsFromServer != null)
        {
            foreach (var layout in layoutsFromServer)
            {
                // add group if missing
                UpdateLayoutGroup(layout.Group);

                // load layout
                var layoutType = Type.GetType(layout.Layout.ViewLayoutType);
                // The type name from the server must name a ViewLayoutBase subtype. Any other type
                // is rejected with InvalidCastException before an instance is created.
                if (layoutType != null && !typeof(ViewLayoutBase).IsAssignableFrom(layoutType))
                    throw new InvalidCastException();
                var layoutInstance = (ViewLayoutBase)Activator.CreateInstance(layoutType);

                // find matching built-in layout
                var template = FindMatchingViewLayoutData(builtInLayouts, layout);
                // A server layout takes the icon of the built-in layout with the same item
                // positions and sizes, when one exists and has an icon; otherwise it keeps its own
                // icon.
                if (template != null && template.Layout.Icon != null)
                    layout.Layout.Icon = template.Layout.Icon;

                layoutInstance.SetLayoutProperties(layout);
                // GetAvailableViewLayout only considers layouts whose Source is Server.
                layoutInstance.Source = ViewLayoutBase.ViewLayoutSource.Server;

                Add(layoutInstance);
            }
        }
    }

    public static bool TryGetViewLayout(Guid id, out ViewLayoutBase viewLayout)
    {
        foreach (ViewLayoutBase theViewLayoutData in _viewLayouts)
        {
            if (theViewLayoutData.CustomId == id)
            {
                viewLayout = theViewLayoutData;
                return true;
            }
        }
        viewLayout = null;
        return false;
    }

    public static ViewLayoutBase FindMatchingViewLayout(Rectangle[] viewLayoutArray)
    {
        foreach (ViewLayoutBase viewLayoutData in _viewLayouts)
        {
            // A match needs arrays of the same length and equal rectangles at each index, so the
            // same cells in another order do not match. The length check also keeps the index
            // within both arrays.
            if (viewLayoutData.ViewLayoutArray.Length == viewLayoutArray.Length)
            {
                bool bMatch = true;
                for (int i = 0; i < viewLayoutData.ViewLayoutArray.Length; i++)
                {
                    if (viewLayoutArray[i] != viewLayoutData.ViewLayoutArray[i])
                    {
                        bMatch = false;
                        break;
                    }
                }
                if (bMatch)
                    return viewLayoutData;
            }
        }
        return null;
    }

    // match layouts by comparing viewitem positions and sizes
    private static ViewLayoutData FindMatchingViewLayoutData(List<ViewLayoutData> source, ViewLayoutData data)
    {
        if (data.Layout is null || data.Layout.ViewItems is null)
            return null;

        foreach (var layout in source)
        {
            if (layout.Layout is null || layout.Layout.ViewItems is null)
                continue;

            // viewitem counts must match, if not move to next comparison
            if (layout.Layout.ViewItems.Count != data.Layout.ViewItems.Count)
                continue;

            // check size and position for each viewitem
            bool isMatch = true;
            // View items are compared pairwise by index, on Position and Size only. The first
            // source layout whose items all agree is returned, and layouts without view items
            // never match.
            for (int i = 0; i < layout.Layout.ViewItems.Count; i++)
            {
                if (layout.Layout.ViewItems[i].Position != data.Layout.ViewItems[i].Position ||
                    layout.Layout.ViewItems[i].Size != data.Layout.ViewItems[i].Size)
                {
                    isMatch = false;
                    break;
                }
            }

            if (isMatch)
                return layout;
        }

        return null;
    }

    /// <summary>
    /// Gets the available viewlayout based on viewItemCount.
    /// </summary>
    ///
    /// <param name="viewItemCount">
    /// The view item count.
    /// </param>
    ///
    /// <returns>
    /// The available view layout.
    /// </returns>
    public static ViewLayoutBase GetAvailableViewLayout(int viewItemCount)
    {
        // Get list of viewlayouts from server controlled by admin
        var layouts = Application.ControllerManager.ApplicationController.ViewLayouts
            .OfType<ViewLayoutBase>()
            .Where(x =>
                x.Source == ViewLayoutBase.ViewLayoutSource.Server &&
                x.IsAllowedForNewViews)
            .OrderBy(x => x.Size).ToList();

        // Return first positiveList item that have enough elements.
        foreach (var positiveListItem in _viewLayoutPositiveList)
        {
            // Example: for 5 view items, "2 x 2" (4 cells) is passed over, while "2 x 3" (6) and
            // larger entries qualify. A qualifying name is used only if an allowed server layout
            // has exactly that display name, and the smallest such layout is taken.
            if (positiveListItem.Value >= viewItemCount)
            {
                ViewLayoutBase viewLayoutBase = layouts.Where(x => x.DisplayName == positiveListItem.Key).FirstOrDefault();
                if (viewLayoutBase is not null)
                {
                    return viewLayoutBase;
                }
            }
        }

        // Return first Layout that have enough elements.
        foreach (var x in layouts)
        {
            // When no well-known name fits, the list is already sorted by ascending Size, so this
            // returns the smallest allowed layout with at least enough cells.
            if (x.Size >= viewItemCount)
                return x;
        }

        // If not return the biggest Layout.
        var biggestLayout = layouts.Where(x => x.Size < viewItemCount).OrderByDescending(x => x.Size).FirstOrDefault();
        // Reaching this point means every allowed layout is smaller than needed, so the largest
        // one is returned. With no allowed server layouts at all, the result is null.
        if (biggestLayout is null)
            return null;
        return biggestLayout;
    }
}
