using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Actions
{
    public static class ActionGroupManager
    {
        /// <summary>
        /// A plain Dictionary used by static members, with no locking; group keys are full dotted
        /// names.
        /// </summary>
        private static Dictionary<string, IActionGroup> _groups;

        static ResourceManager _stringResourceManager;

        static ActionGroupManager()
        {
            _groups = new Dictionary<string, IActionGroup>();
            // Group strings come from the same Actions string resource as ActionBase.
            _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources.Strings", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Return the Application <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup ApplicationGroup => GetGroup("Application");

        /// <summary>
        /// Return the Ptz <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup PtzGroup => GetGroup("Ptz");

        /// <summary>
        /// Return the Views <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup ViewsGroup => GetGroup("Views");

        /// <summary>
        /// Return the Live <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup LiveGroup => GetGroup("Live");

        /// <summary>
        /// Return the Events <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup EventsGroup => GetGroup("Events");

        /// <summary>
        /// Return the Outputs <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup OutputsGroup => GetGroup("Outputs");

        /// <summary>
        /// Return the Browse <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup BrowseGroup => GetGroup("Browse");

        /// <summary>
        /// Return the MultiWindow <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup MultiWindowGroup => GetGroup("MultiWindow");

        /// <summary>
        /// Return the Camera <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup CameraGroup => GetGroup("Camera");

        /// <summary>
        /// Return the General <see cref="IActionGroup"/>. 
        /// </summary>
        public static IActionGroup GeneralGroup => GetGroup("General");

        /// <summary>
        /// Return the Keyboard <see cref="IActionGroup"/>.
        /// </summary>
        public static IActionGroup KeyboardGroup => GetGroup("Keyboard");

        /// <summary>
        /// Return the Diagnostic (developer) <see cref="IActionGroup"/>.
        /// </summary>
        public static IActionGroup DiagnosticsGroup => GetGroup("Diagnostics");


        /// <summary>
        /// Returns a group by name. 
        /// </summary>
        /// <param name="name">A group name</param>
        /// <returns>If a group with the name exists, that group is return. If not a new group is created and returned</returns>
        public static IActionGroup GetGroup(string name)
        {
            IActionGroup group;

            // A missing name creates the group along with any missing parent levels, so this never
            // returns null.
            if (!_groups.TryGetValue(name, out group))
            {
                group = AddGroup(name);
            }
            return group;
        }

        /// <summary>
        /// Get all groups
        /// </summary>
        public static Dictionary<string, IActionGroup>.ValueCollection AllGruops => _groups.Values;

        /// <summary>
        /// Add multi level group
        /// </summary>
        /// <param name="names">List of names for each group level</param>
        public static IActionGroup AddGroup(List<string> names, List<string> displayNames, List<VideoOSIconSourceBase> icons)
        {
            IActionGroup group = null;
            IActionGroup parent = null;
            string fullName = "";
            // names, displayNames and icons are indexed together; the last two must have at least
            // as many entries as names.
            for (int i = 0; i < names.Count; i++)
            {
                string name = names[i];
                if (fullName.Length > 0)
                    fullName += ".";
                fullName += name;

                // An existing level is reused as it is; its display name and icon are not
                // replaced.
                if (!_groups.TryGetValue(fullName, out group))
                {
                    group = new ActionGroup(name, displayNames[i], "", icons[i], parent);
                }

                // Overwrite existing one if exist
                _groups[group.FullName] = group;

                parent = group;
            }

            return group;
        }

        /// <summary>
        /// Add a multi level group
        /// </summary>
        /// <param name="name">Group names seperated with "." separator</param>
        public static IActionGroup AddGroup(string name)
        {
            IActionGroup group = null;
            IActionGroup parent = null;
            // "Camera.Ptz" registers "Camera" and then "Camera.Ptz" with "Camera" as parent, and
            // returns the deepest one. An empty segment becomes a group with an empty name.
            string[] names = name.Split('.');
            string fullName = "";
            foreach (string n in names)
            {
                if (fullName.Length > 0)
                    fullName += ".";
                fullName += n;

                if (!_groups.TryGetValue(fullName, out group))
                {
                    // Keys are the full name plus "Group" or "Heading". Null results are handled
                    // by the DisplayName and Heading getters.
                    string displayName = _stringResourceManager.GetString(fullName + "Group", System.Globalization.CultureInfo.CurrentUICulture);
                    string heading = _stringResourceManager.GetString(fullName + "Heading", System.Globalization.CultureInfo.CurrentUICulture);
                    group = new ActionGroup(n, displayName, heading, null, parent);
                }

                // Overwrite existing one if exist
                _groups[group.FullName] = group;

                parent = group;
            }

            return group;
        }


        /// <summary>
        /// Remove all existing groups
        /// </summary>
        public static void ClearAllGroups()
        {
            // Groups already held by actions remain usable but are no longer registered; the next
            // GetGroup makes new instances.
            _groups.Clear();
        }

        private class ActionGroup : IActionGroup
        {
            private string _name;
            private string _displayName;
            private string _heading;
            private VideoOSIconSourceBase _icon;
            private IActionGroup _parentGroup;

            public ActionGroup(string name, string displayName, string heading, VideoOSIconSourceBase icon, IActionGroup parentGroup)
            {
                _name = name;
                _displayName = displayName;
                _parentGroup = parentGroup;
                _heading = heading;
                _icon = icon;
            }

            public string Name
            {
                get => _name;
                set => _name = value;
            }

            public string DisplayName
            {
                get
                {
                    // Falls back to the internal name when no localized text exists.
                    if (_displayName != null)
                        return _displayName;
                    return Name;
                }
                set => _displayName = value;
            }

            public string Heading
            {
                get
                {
                    if (_heading != null)
                        return _heading;
                    return "";
                }
                set => _heading = value;
            }

            public VideoOSIconSourceBase Icon
            {
                get => _icon;
                set => _icon = value;
            }

            public IActionGroup ParentGroup
            {
                get => _parentGroup;
                set => _parentGroup = value;
            }

            public IActionGroup RootGroup
            {
                get
                {
                    IActionGroup group = this;
                    while (group.ParentGroup != null)
                        group = group.ParentGroup;
                    return group;
                }
            }

            public string FullName
            {
                get
                {
                    string name = Name;

                    for (IActionGroup parentGroup = ParentGroup; parentGroup != null; parentGroup = parentGroup.ParentGroup)
                    {
                        // Built from the root down, e.g. "Application.Camera.Blur".
                        name = parentGroup.Name + "." + name;
                    }

                    return name;
                }
            }

            public string FullDisplayName
            {
                get
                {
                    string name = DisplayName;

                    for (IActionGroup parentGroup = ParentGroup; parentGroup != null; parentGroup = parentGroup.ParentGroup)
                    {
                        name = parentGroup.DisplayName + "." + name;
                    }

                    return name;
                }
            }

            /// <summary>
            /// Full display name without the top node. 
            /// </summary>
            /// <remarks>
            /// Useful if the part of the string that has "Application" should not be shown.
            /// </remarks>
            public string FullDisplayNameWithoutRootGroup
            {
                get
                {
                    // Use the full display name and remove everything before the first "."
                    string name = FullDisplayName;
                    // Removes only the root segment: "App.Cam.Ptz" gives "Cam.Ptz", and a root
                    // group gives "". A dot inside a localized display name would also be cut at.
                    int n = name.IndexOf(".", StringComparison.InvariantCulture);
                    if (n >= 0)
                        name = name.Substring(n + 1);
                    else
                        name = string.Empty;
                    return name;
                }
            }
        }
    }
}
