/*
 * Holds the system's users and groups as name/flag pairs, where true marks a super user and false
 * a standard user, and maps them to and from item properties keyed "UserTypesConfig." plus the
 * lowercased name. The name list is read from the role hierarchy of the surveillance configuration
 * when the view model is built, and it is merged again on each activation. The view's commands
 * flip single flags, FillContent loads flags from an item and UpdateItem writes them back. Every
 * flag change removes and re-inserts the immutable pair at the same index, which raises collection
 * notifications for the bound view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.TwoStepsVerification.Common;
using VideoOS.Platform;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand<object>;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.UserTypesFeature
{
    public class UserTypesUserControlViewModel : INotifyPropertyChanged, IUserControl
    {
        /// <summary>
        /// The view binds to this ordered list. Positions matter because every edit replaces an
        /// entry in place.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, bool>> _users = new ObservableCollection<KeyValuePair<string, bool>>();
        public ObservableCollection<KeyValuePair<string, bool>> Users => _users;

        public UserTypesUserControlViewModel(Mode mode)
        {
            // Every user starts as standard (false). Distinct protects ToDictionary, which would
            // throw on a repeated name, for example a user found under two roles.
            GetAddedToTheSystemUsers().Distinct().ToDictionary(u => u, u => false).ToList().ForEach(u => _users.Add(u));
        }

        private ICommand _changedToSuperUserCommand;
        /// <summary>
        /// Created once on first access and then cached. The parameter is a user name, and a
        /// matching entry gets its flag set to true in place. The change event is raised even when
        /// the parameter is not a string or no user matches.
        /// </summary>
        public ICommand ChangedToSuperUserCommand =>
            _changedToSuperUserCommand ?? (_changedToSuperUserCommand = new DelegateCommand(o =>
            {
                if (o is string)
                {
                    var userToChange = Users.Where(kvp => kvp.Key == (o as string)).FirstOrDefault();
                    // FirstOrDefault on this struct returns a pair with a null key and false when
                    // nothing matches, so comparing with default detects "not found".
                    if (!userToChange.Equals(default(KeyValuePair<string, bool>)))
                    {
                        var index = Users.IndexOf(userToChange);
                        Users.RemoveAt(index);
                        Users.Insert(index, new KeyValuePair<string, bool>(o as string, true));
                    }
                }

                RiseConfigurationChangedByUserEvent();
            }));

        private ICommand _changedToStandartUserCommand;
        /// <summary>
        /// Works like the super-user command but sets the matched flag to false.
        /// </summary>
        public ICommand ChangedToStandartUserCommand =>
            _changedToStandartUserCommand ?? (_changedToStandartUserCommand = new DelegateCommand(o =>
            {
                if (o is string)
                {
                    var userToChange = Users.Where(kvp => kvp.Key == (o as string)).FirstOrDefault();
                    if (!userToChange.Equals(default(KeyValuePair<string, bool>)))
                    {
                        var index = Users.IndexOf(userToChange);
                        Users.RemoveAt(index);
                        Users.Insert(index, new KeyValuePair<string, bool>(o as string, false));
                    }
                }
                
                RiseConfigurationChangedByUserEvent();
            }));


        /// <summary>
        /// Rises the configuration changed by user - event
        /// </summary>
        private void RiseConfigurationChangedByUserEvent()
        {
            // Sends null event args. UserTypesUserControl forwards this sender and these args
            // unchanged.
            ConfigurationChangedByUser?.Invoke(this, null);
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #region IUserControl

        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Resets every flag to false first, so users absent from the item end up standard. Only
        /// the property key is read, never its value. For example, key
        /// "UserTypesConfig.domain\alice" is stripped to "domain\alice". That matches a listed
        /// "DOMAIN\Alice" after lowercasing, and the entry is marked super user with its original
        /// casing kept.
        /// </summary>
        public void FillContent(Item item)
        {
            InitDefaultValues();

            foreach(var kvp in item.Properties.Where(kvp => kvp.Key.StartsWith("UserTypesConfig.")))
            {
                var currentUser = kvp.Key.Substring("UserTypesConfig.".Length);
                var userToChange = Users.Where(u => u.Key.ToLower() == currentUser).FirstOrDefault();
                if(!userToChange.Equals(default(KeyValuePair<string, bool>)))
                {
                    var index = Users.IndexOf(userToChange);
                    Users.RemoveAt(index);
                    Users.Insert(index, new KeyValuePair<string, bool>(userToChange.Key, true));
                }
            }
        }

        public void UpdateItem(Item item)
        {
            // Collects the keys into a list first, so nothing is removed while the properties are
            // still being enumerated. This drops keys left over for users who are no longer
            // flagged.
            item.Properties.Where(kvp => kvp.Key.StartsWith("UserTypesConfig.")).Select(kvp => kvp.Key).ToList().ForEach(k =>
                item.Properties.Remove(k)
            );
            // Only super users are stored. For example, "Alice" flagged true becomes key
            // "UserTypesConfig.alice" with value "True", and standard users get no key at all.
            foreach (var u in Users.Where(u => u.Value).Select(u => u.Key))
            {
                item.Properties.Add("UserTypesConfig." + u.ToLower(), true.ToString());
            }
        }

        public void ClearContent()
        {
            // Replaces each true entry with a false one at the same index, so order is kept and
            // the view is notified. Entries that are already false are left untouched.
            for(int i = 0; i < Users.Count; i++)
            {
                if (Users[i].Value)
                {
                    var user = Users[i].Key;
                    Users.RemoveAt(i);
                    Users.Insert(i, new KeyValuePair<string, bool>(user, false));
                }
            }
        }

        public void InitDefaultValues()
        {
            ClearContent();
        }

        public IServerParams ServerParams { get; set; }

        public IParentUserControl ParentUserControl { get; set; }

        /// <summary>
        /// Re-reads the system users and merges them without resetting existing flags. New names
        /// get false and are inserted in order, and names no longer present are removed.
        /// </summary>
        public void OnActivated()
        {
            if (Users != null)
            {
                var sortedUsers = new List<string>(GetAddedToTheSystemUsers());

                // The missing names are copied into a list before Users is modified, because
                // Except reads Users lazily.
                foreach (var u in new List<string>(sortedUsers.Except(Users.Select(u => u.Key))))
                {
                    int i = 0;
                    // A linear scan for the first entry that does not sort before the new name.
                    // For example, with [ann, carl] and new "bob" it stops at index 1, giving
                    // [ann, bob, carl].
                    while (i < Users.Count && string.Compare(Users[i].Key, u) < 0)
                    {
                        i++;
                    }
                    Users.Insert(i, new KeyValuePair<string, bool>(u, false));
                }

                var removableUsers = new List<string>(Users.Select(u => u.Key).Except(sortedUsers));
                removableUsers.ForEach(ru =>
                {
                    // Removes the first pair with that name, together with its flag.
                    Users.Remove(Users.Where(kvp => kvp.Key == ru).FirstOrDefault());
                });
            }
        }

        public void OnDeactivated()
        {
            return;
        }

        public void Deinit()
        {
            return;
        }

        public bool ValidateData()
        {
            return true;
        }

        /// <summary>
        /// Takes only items whose Type property is BasicUser or WindowsUser and ignores all others.
        /// Basic users are named by Name. Windows users are named by DomainAccountName when that
        /// property exists, otherwise by Name.
        /// </summary>
        private IEnumerable<string> GetAddedToTheSystemUsers()
        {
            List<string> users = new List<string>();
            // MeltaLio takes users from the children of each role in the system-defined Role
            // folder. Other code bases read the Role folder item and its first level of
            // subfolders.
            if (SurveillanceServer.Instance.CodeBase == SurveillanceCodeBase.MeltaLio)
            {
                // Get users and groups from the basic view node 'Roles'.
                List<Item> basicViewItems = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Role, ItemHierarchy.SystemDefined);
                // Uses only the first returned item, and only when its runtime type name is
                // RoleFolderItem.
                if ((basicViewItems != null) && (basicViewItems.Count > 0)
                    && (basicViewItems[0].GetType().Name == "RoleFolderItem"))
                {
                    // Each child here is a role, and the users are that role's children, so a user
                    // in several roles appears once per role until Distinct.
                    List<Item> itemArrayBasicView = basicViewItems[0].GetChildren();
                    if ((itemArrayBasicView != null) && (itemArrayBasicView.Count > 0))
                    {
                        users.AddRange(itemArrayBasicView
                            .Where(i => i.GetChildren() != null)
                            .SelectMany(i => i.GetChildren())
                            .Where(i => i.Properties != null && i.Properties.ContainsKey("Type") && (i.Properties["Type"] == "WindowsUser" || i.Properties["Type"] == "BasicUser"))
                            .Select(i => i.Properties["Type"] == "BasicUser" ? i.Name : i.Properties.ContainsKey("DomainAccountName") ? i.Properties["DomainAccountName"] : i.Name)
                            .Distinct()
                            );

                        users.RemoveAll(s => s.EndsWith("$") && s.Contains(@"\")); // NT Service accounts
                    }
                }
            }
            else
            {
                // Addresses the system-defined Role folder of the current server, built from the
                // server's FQID with an empty parent id.
                FQID roleFolderFqid = new FQID(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, Guid.Empty, VideoOS.Platform.Configuration.Instance.ServerFQID.ObjectId
                    , FolderType.SystemDefined, Kind.Role);
                Item roleFolderItem = VideoOS.Platform.Configuration.Instance.GetItem(roleFolderFqid);
                // Reads users only when the item's runtime type is RoleFolderItem and it has at
                // least one child.
                if ((roleFolderItem != null) && (roleFolderItem.GetType().Name == "RoleFolderItem")
                    && (roleFolderItem.GetChildren() != null) && (roleFolderItem.GetChildren().Count > 0))
                {
                    // Get the users just directly under the node 'Roles'...
                    List<Item> userItemArrayAdvancedView = new List<Item>(roleFolderItem.GetChildren().Where(
                        i => i != null
                        && ((i.GetType().Name == "NoChildItem")
                            && (i.Properties != null && i.Properties.ContainsKey("Type") && (i.Properties["Type"] == "BasicUser" || i.Properties["Type"] == "WindowsUser")))));
                    // Get the users under possible folders just under the node 'Roles'...
                    userItemArrayAdvancedView.AddRange(
                        roleFolderItem.GetChildren()
                            .Where(i => i != null && i.GetChildren() != null && (i.GetChildren().Count > 0))
                            .SelectMany(i => i.GetChildren())
                            .Where(i => i.GetType().Name == "NoChildItem" && i.Properties != null
                                            && i.Properties.ContainsKey("Type") && (i.Properties["Type"] == "BasicUser" || i.Properties["Type"] == "WindowsUser")));


                    users.AddRange(userItemArrayAdvancedView
                        .Select(i => i.Properties["Type"] == "BasicUser"
                                    ? i.Name
                                    : i.Properties.ContainsKey("DomainAccountName") ? i.Properties["DomainAccountName"] : i.Name));

                    users.RemoveAll(s => s.EndsWith("$") && s.Contains(@"\")); // NT Service accounts
                }
            }
            users.RemoveAll(s => s.EndsWith("$") && s.Contains(@"\")); // NT Service accounts
            // OrderBy is deferred: sorting happens when the caller enumerates the result, using
            // the default string comparer.
            return users.OrderBy(i => i);
        }

        #endregion IUserControl
    }
}
