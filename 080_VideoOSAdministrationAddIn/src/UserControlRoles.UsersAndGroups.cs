/*
 * Maintains the member list of the selected role. It adds Windows accounts chosen in a picker or
 * basic users chosen in a dialog, and removes the selected list rows from the role. Both add paths
 * build Identity objects and pass them to AddMemberProgressDialog. Afterwards only the identities
 * the dialog reports as added, and that no row already holds by SID, become list rows. The remove
 * path asks for confirmation, removes each selected member on the server, and only then deletes
 * the rows. For an administrative role it first refuses to remove every row, the service account
 * or the logged-on user. A row whose Tag is null is treated as a basic user, and its Key holds the
 * SID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;

using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using Win32Api = VideoOS.Utilities.Security.Win32Api;

using DirectoryObject = VideoOS.Common.Controls.DirectoryObject;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
    {
        /// <summary>
        /// Handler for adding Windows accounts. If the picker throws a COMException or returns
        /// nothing, the method leaves before the wait cursor is set, so there is nothing to
        /// restore.
        /// </summary>
        private void AddWindowsUser(object sender, EventArgs e)
        {
            // 110's picker: a user of this computer or its domain; null when none was picked. Names
            // are resolved on the management server's computer.
            string targetComputer = StaticApp.App.VmoClient.ManagementServer.ComputerName;
            DirectoryObject[] selectedObjects;
            try
            {
                selectedObjects = ObjectPickerEx.ShowUserObjectPicker(this);
                if (selectedObjects == null || selectedObjects.Length == 0)
                {
                    return;
                }
            }
            catch (COMException)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddIn.Properties.Forms.InvalidIdentities, this);
                return;
            }

            try
            {
                // The wait cursor covers the SID lookups and the progress dialog, and the finally
                // block restores it even after an exception.
                Cursor = Cursors.WaitCursor;
                var identitiesToAdd = new List<Identity>();
                foreach (DirectoryObject obj in selectedObjects)
                {
                    // An object whose name resolves to no SID is reported on its own and skipped,
                    // and the rest of the selection is still added.
                    byte[] binarySid = LookupAccount(targetComputer, obj.Name, out string domain, out Win32Api.SID_NAME_USE accountType);
                    if (binarySid == null)
                    {
                        string nameErrorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Forms.InvalidIdentity, obj.Name);
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, nameErrorMessage, this);
                    }
                    else
                    {
                        var identity = new Identity();
                        // Only the class name "group", in any letter case, gives a WindowsGroup
                        // identity. Every other class, computers included, is stored as a
                        // WindowsUser.
                        if (obj.ClassName.Equals("group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsGroup;
                        }
                        else
                        {
                            identity.Type = IdentityType.WindowsUser;
                        }
                        // The account name stored is the name the picker returned, not a name
                        // produced by the lookup.
                        string name = obj.Name;
                        // A well-known group keeps no Sid and gets the fixed domain "NT
                        // AUTHORITY". Any other account gets its binary SID converted to the
                        // textual "S-1-..." form, which later serves as the list row's Key.
                        if (accountType == Win32Api.SID_NAME_USE.SidTypeWellKnownGroup)
                        {
                            domain = "NT AUTHORITY";
                        }
                        else
                        {
                            identity.Sid = new SecurityIdentifier(binarySid, 0).Value;
                        }

                        identity.Domain = domain;
                        identity.AccountName = name;
                        identitiesToAdd.Add(identity);
                    }
                }
                // The progress dialog adds the identities to SelectedRole. Only its
                // IdentitiesAdded list produces rows, and one warning covers however many
                // identities stayed unresolved.
                using ( var progressDialog = new AddMemberProgressDialog())
                {
                    progressDialog.Initialize(SelectedRole, identitiesToAdd.ToArray());
                    progressDialog.ShowDialog();
                    AddAbsentIdentities(progressDialog.IdentitiesAdded.ToArray());
                    if(progressDialog.IdentitiesUnresolved.Count > 0)
                    {
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.InvalidIdentities, this);
                    }
                }


            }
            catch (Exception)
            {
                // Any exception from the lookups, the dialog or the row building ends with one
                // generic error, and no further identities are processed.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.InvalidIdentities, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handler for adding basic users. The dialog is given the role's current direct members.
        /// Cancel, or a null or empty selection, leaves the role untouched and the cursor
        /// unchanged.
        /// </summary>
        private void AddBasicUser(object sender, EventArgs e)
        {
            using (AddBasicUserDialog frm = new AddBasicUserDialog())
            {
                var currentUsers = SelectedRole.EnumMembers(QueryMembership.Direct, false);
                frm.Initialize(currentUsers);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.SelectedBasicUsers == null)
                    {
                        return;
                    }
                    if (frm.SelectedBasicUsers.Count == 0)
                    {
                        return;
                    }
                    try
                    {
                        Cursor = Cursors.WaitCursor;


                        var identitiesToAdd = new List<Identity>();
                        foreach (var basicUser in frm.SelectedBasicUsers)
                        {
                            var identity = new Identity();
                            identity.Type = IdentityType.BasicUser;
                            // The "[BASIC]" domain is the same prefix that FormatBasicUser adds
                            // and that the logged-in-user check strips from the logon name. The
                            // Sid comes from the selected basic user record.
                            identity.Domain = "[BASIC]";
                            identity.AccountName = basicUser.Name;
                            identity.Sid = basicUser.Sid;
                            identitiesToAdd.Add(identity);
                        }

                        
                        using (var progressDialog = new AddMemberProgressDialog())
                        {
                            progressDialog.Initialize(SelectedRole, identitiesToAdd.ToArray());
                            progressDialog.ShowDialog();
                            AddAbsentIdentities(progressDialog.IdentitiesAdded.ToArray());
                            if (progressDialog.IdentitiesUnresolved.Count > 0)
                            {
                                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.InvalidIdentities, this);
                            }
                        }


                    }
                    catch
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.InvalidIdentities, this);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }


        /// <summary>
        /// Handler for the remove button. It needs a role, at least one selected list row and a
        /// selected row in the roles grid. An administrative role goes through the guarded path.
        /// Any other role gets a Yes/No question with No as the default button. The message of any
        /// exception is shown as an error.
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedRole == null)
                {
                    return;
                }

                if ((listUserGroups.SelectedItems.Count > 0) && (GridRoles.Selected.Rows.Count > 0))
                {
                    // RemoveUsersFromAdministratorsRole does its own checks and confirmation and
                    // then calls RemoveSelectedUsers itself.
                    if (SelectedRole.RoleType == Management.Common.RoleType.Adminstrative)
                    {
                        RemoveUsersFromAdministratorsRole();
                    }
                    else
                    {
                        string messageText = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            Properties.AddInResources.MsgBoxRemoveNonAdminUser, SelectedRole.Name);

                        DialogResult buttonClicked = Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName,
                            messageText, MessageBoxDefaultButton.Button2, this);
                        RemoveSelectedUsers(buttonClicked);
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
            }
        }

        /// <summary>
        /// Only Yes acts. Server removals run first and fill removeIndices while SelectedItems is
        /// still intact, so removing rows cannot shift the selection that is being read.
        /// </summary>
        private void RemoveSelectedUsers(DialogResult buttonClicked)
        {
            if (buttonClicked == DialogResult.Yes)
            {
                using (new WaitCursor())
                {
                    var removeIndices = new int[listUserGroups.SelectedItems.Count];
                    for (int i = 0; i < listUserGroups.SelectedItems.Count; ++i)
                    {
                        RemoveUser(removeIndices, i);
                    }

                    // The rows are deleted only after every selected member has been handled on
                    // the server.
                    RemoveFromUserGroupList(removeIndices);
                }
            }
        }

        /// <summary>
        /// Removes one selected row's member from the role and records that row's list index at
        /// position currentIndex of removeIndices. A row with an empty Value is neither removed nor
        /// recorded.
        /// </summary>
        private void RemoveUser(int[] removeIndices, int currentIndex)
        {
            var currentUser = listUserGroups.SelectedItems[currentIndex];
            var userName = currentUser.Value.ToString();
            if (!string.IsNullOrEmpty(userName))
            {
                try
                {
                    // A basic user row is resolved to its BasicUser record through the row Key. A
                    // Key that parses as a GUID is matched against Id, and any other Key against
                    // Sid. When no record matches, nothing is removed on the server, but the index
                    // is still recorded.
                    if (IsBasicUser(currentUser))
                    {
                        Guid parsedGuid;
                        BasicUser basicUser = null;
                        if (Guid.TryParse(currentUser.Key, out parsedGuid))
                        {
                            basicUser = StaticApp.App.VmoClient.ManagementServer.SecuritySection.BasicUsers.FirstOrDefault(f => f.Id.Equals(parsedGuid));
                            
                        }
                        else
                        {
                            basicUser = StaticApp.App.VmoClient.ManagementServer.SecuritySection.BasicUsers.FirstOrDefault(f => f.Sid.Equals(currentUser.Key));
                        }

                        if (basicUser != null)
                        {
                            SelectedRole.RemoveMember(basicUser);
                        }

                    }
                    else
                    {
                        // A Windows member is removed by the row's Value text, for example
                        // "DOMAIN\name", not by its SID.
                        SelectedRole.RemoveMember(userName);
                    }
                }
                catch (RemoveRoleMemberNotMemberException)
                {
                    //Vms thinks we already removed the selected user. Doesn't matter for us, so continue business as usual
                }
                // This is reached after a removal or after the not-member exception, so the row
                // also leaves the list when the server no longer had it as a member.
                removeIndices[currentIndex] = listUserGroups.SelectedItems[currentIndex].Index;
            }
        }
        
        /// <summary>
        /// Guarded removal for the administrative role. Selecting every row is refused outright.
        /// After that, ShowMessageIfRemovingUser may block the removal for the service account or
        /// the current user. Otherwise a two-button dialog is shown, and only button index 0 (the
        /// Yes text) removes. Any other result, closing the dialog included, maps to Cancel.
        /// </summary>
        private void RemoveUsersFromAdministratorsRole()
        {
            string[] buttons =
            {
                Properties.AddInResources.MsgBoxRemoveYesButtonText,
                Properties.AddInResources.MsgBoxRemoveNoButtonText
            };
            string messageText = string.Format(
                System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxRemoveIdentityText,
                OemResources.Instance.App.ProductName);
            if (listUserGroups.SelectedItems.Count == listUserGroups.Items.Count)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxRemoveAllUsers, this);
                return;
            }
            // A true result means an error was already shown and nothing may be removed.
            if (ShowMessageIfRemovingUser()) return;
            var selectedButton = Utils.ShowMessage(OemResources.Instance.Manager.ApplicationName,
                messageText,
                buttons, ExceptionDialogDefaultButton.Button2, MessageBoxIcon.Exclamation, this);
            RemoveSelectedUsers(selectedButton == 0 ? DialogResult.Yes : DialogResult.Cancel);
        }


        /// <summary>
        /// The binary SID, domain and account type of an account name as the given computer resolves
        /// it (105's LookupAccountName); null when it resolves none.
        /// </summary>
        private static byte[] LookupAccount(string computerName, string accountName, out string domain, out Win32Api.SID_NAME_USE accountType)
        {
            // The first call passes null buffers so that only the required SID and domain sizes
            // are filled in. Its return value is ignored. When sidSize stays 0, no account was
            // found, the second call is skipped and null is returned.
            uint sidSize = 0, domainSize = 0;
            Win32Api.LookupAccountName(computerName, accountName, null, ref sidSize, null, ref domainSize, out accountType);
            var sid = new byte[sidSize];
            var domainName = new StringBuilder((int)domainSize);
            bool found = sidSize != 0 && Win32Api.LookupAccountName(computerName, accountName, sid, ref sidSize, domainName, ref domainSize, out accountType);
            domain = found ? domainName.ToString() : null;
            return found ? sid : null;
        }

        /// <summary>
        /// Returns true when a blocking message was shown. The service account check runs first,
        /// and because of || the logged-in user check runs only when that one passes.
        /// </summary>
        private bool ShowMessageIfRemovingUser()
        {
            // Expanded membership is used so that nested groups are included. Only group
            // identities are kept, and a null role gives null.
            var identities = SelectedRole?.EnumMembers(QueryMembership.Expanded);

            var groupIdentities = identities?.Where(i => i != null && i.Type == IdentityType.WindowsGroup).ToArray();

            // The rows left unselected are exactly the rows that would remain after the removal.
            var notSelectedItems = GetNotSelectedItems();
            return (ShowMessageIfRemovingServiceUser(groupIdentities, notSelectedItems) ||
                    ShowMessageIfRemovingLoggedInUser(groupIdentities, notSelectedItems));
        }

        /// <summary>
        /// Removal is allowed when the logon name is still covered by a row that stays, directly or
        /// through a group. It is also allowed when no selected row covers the name. Otherwise the
        /// error names either the covering group row or the user.
        /// </summary>
        private bool ShowMessageIfRemovingLoggedInUser(Identity[] groupIdentities, List<UltraListViewItem> notSelectedUsers)
        {
            var domainUserName = StaticApp.App.VmoClient.ServerConnection.LogOnName;
            // Only strips the basic prefix for display. For example "[BASIC]\op1" becomes "op1",
            // while "DOMAIN\op1" stays unchanged.
            var noDomainUserName = domainUserName.ToUpperInvariant().Contains("[BASIC]\\") ? domainUserName.Replace("[BASIC]\\", "") : domainUserName;

            if (UserPresentInItemsOrGroups(domainUserName, groupIdentities, notSelectedUsers)) return false;

            // Only selected rows are searched here. The unselected rows were already ruled out by
            // the check above.
            var containingItem = GetUserOrGroupContainingUser(domainUserName, groupIdentities, listUserGroups.SelectedItems);
            if (containingItem == null) return false;
            string message;
            // The group wording is chosen only when the covering row's Key equals the SID of a
            // group from the expanded membership.
            if (IsUserGroup(groupIdentities, containingItem))
            {
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxRemoveCurrentUserGroup, noDomainUserName, containingItem.Text);
            }
            else
            {
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxRemoveSelfAdminUser, noDomainUserName);
            }

            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            return true;
        }

        /// <summary>
        /// A row matches by name when its text equals the account name, or equals the name in the
        /// ExternalSuffix format, or when its Key equals the name. All three comparisons ignore
        /// letter case. Basic rows are compared as "[BASIC]\" plus their text, so a row "op1"
        /// matches the logon name "[BASIC]\op1".
        /// </summary>
        private static UltraListViewItem GetUserOrGroupContainingUser(string containedUserName, Identity[] groupIdentities, IEnumerable<UltraListViewItem> users)
        {
            var directUser = users.FirstOrDefault(user =>
                string.Equals(IsBasicUser(user) ? FormatBasicUser(user.Text) : user.Text, containedUserName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(IsBasicUser(user) ? FormatBasicUser(user.Text) : user.Text, string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.AddInResources.ExternalSuffix, containedUserName), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(user.Key, containedUserName, StringComparison.OrdinalIgnoreCase));

            // A direct match wins. Only when none exists are the same rows searched as groups
            // containing the account, which costs a server query.
            if (directUser != null) return directUser;
            return GetGroupWithAccountAsMember(containedUserName, groupIdentities, users);
        }

        /// <summary>
        /// Same pattern as the logged-in user check, applied to the management server's service
        /// account. The message names the selected row that covers the account, the account itself
        /// and the server application.
        /// </summary>
        private bool ShowMessageIfRemovingServiceUser(Identity[] groupIdentities, IEnumerable<UltraListViewItem> notSelectedItems)
        {
            var serviceAccount = StaticApp.App.VmoClient.ManagementServer.ServiceAccount;
            if (UserPresentInItemsOrGroups(serviceAccount, groupIdentities, notSelectedItems)) return false;

            var itemContainingUser = GetUserOrGroupContainingUser(serviceAccount, groupIdentities, listUserGroups.SelectedItems);
            if (itemContainingUser == null) return false;

            var message = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Properties.AddInResources.MsgBoxRemoveServicesUser, itemContainingUser.Text, serviceAccount, OemResources.Instance.Server.ApplicationNameSimple);
            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            return true;
        }

        /// <summary>
        /// Scans every row and keeps those not selected, in list order.
        /// </summary>
        private List<UltraListViewItem> GetNotSelectedItems()
        {
            var notSelectedItems = new List<UltraListViewItem>();
            foreach (UltraListViewItem item in listUserGroups.Items)
            {
                if (!item.IsSelected)
                {
                    notSelectedItems.Add(item);
                }
            }
            return notSelectedItems;
        }
        
        /// <summary>
        /// True when any of the given rows matches the name directly or is a group that lists the
        /// account as a direct member.
        /// </summary>
        private static bool UserPresentInItemsOrGroups(string domainUserName, Identity[] groupIdentities, IEnumerable<UltraListViewItem> displayedUsers)
        {
            return GetUserOrGroupContainingUser(domainUserName, groupIdentities, displayedUsers) != null;
        }

        /// <summary>
        /// Relies on CreateBasicUserRowFromIdentity leaving Tag null. Windows user rows get their
        /// Key as Tag, and group rows get their member list.
        /// </summary>
        private static bool IsBasicUser(UltraListViewItem listItem)
        {
            return listItem.Tag == null;
        }

        /// <summary>
        /// Produces the same "[BASIC]\name" form that basic user logon names are compared in.
        /// </summary>
        private static string FormatBasicUser(string basicUsername)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[BASIC]\\{0}", basicUsername);
        }

        /// <summary>
        /// Returns false for a null or empty group array. Otherwise it checks whether the row Key
        /// equals the Sid of any group.
        /// </summary>
        private static bool IsUserGroup(Identity[] groupIdentities, UltraListViewItem item)
        {
            return groupIdentities != null && groupIdentities.Any() && groupIdentities.Count(groupIdentity => item.Key == groupIdentity.Sid) > 0;
        }

        /// <summary>
        /// Each call asks the server once for the account's identity by name. It then checks the
        /// group identities in order, and within each group the given rows in order, and returns
        /// the first row whose Key is the group's Sid and whose group lists the account's Sid as a
        /// member, ignoring letter case.
        /// </summary>
        private static UltraListViewItem GetGroupWithAccountAsMember(string domainAccountName, Identity[] groupIdentities, IEnumerable<UltraListViewItem> items)
        {
            var userIdentity =
                StaticApp.App.VmoClient.ManagementServer.Repositories.ServerCommunication.ReadIdentity(
                    SearchFactor.AccountName, domainAccountName,
                    QueryMembership.Direct);

            // An account name the server does not know cannot be inside any group, so no row
            // covers it.
            if (userIdentity == null) return null;

            foreach (var identity in groupIdentities)
            {
                foreach (var item in items)
                {
                    // Groups without members, and rows that are not this group's row, are skipped.
                    if (identity.Members.Length == 0 || identity.Sid != item.Key) continue;
                    if (identity.Members.Any(groupMemberId =>
                        userIdentity.Sid.Equals(groupMemberId, StringComparison.OrdinalIgnoreCase))) return item;}
            }
            return null;
        }

        /// <summary>
        /// Sorting ascending and removing from the end keeps the indexes still pending valid. For
        /// example, {4, 1} is sorted to {1, 4}, row 4 is removed and then row 1.
        /// </summary>
        private void RemoveFromUserGroupList(int[] removeIndices)
        {
            Array.Sort(removeIndices);
            for (int i = removeIndices.Length - 1; i >= 0; --i)
            {
                listUserGroups.Items.RemoveAt(removeIndices[i]);
            }
        }
        
        /// <summary>
        /// Builds a basic user row. A failed record lookup is shown as an error but does not stop
        /// the row. The row then shows the identity's AccountName and an empty description column.
        /// </summary>
        private UltraListViewItem CreateBasicUserRowFromIdentity(Identity identity)
        {
            BasicUser theUser = null;
            try
            {
                theUser = GetBasicUser(identity);
            }
            catch (VmoException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
            }

            string description;
            Image image;
            // An external basic user is shown with the ExternalSuffix text format and its own
            // icon, which is the same format the name matching above accepts.
            if (theUser != null && theUser.IsExternal)
            {
                description = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.ExternalSuffix, theUser.UserName);
                image = ImageList.Images[IconIdBasicUserExternal];
            }
            else
            {
                description = theUser?.UserName ?? identity.AccountName;
                image = ImageList.Images[IconIdBasicUser];
            }
            // The second column holds the basic user's description. It is null when no record was
            // found.
            var listItem = new UltraListViewItem(description, new object[] { theUser?.Description });
            listItem.Key = identity.Sid;
            // A null Tag is what IsBasicUser later reads as the marker of a basic row.
            listItem.Tag = null;
            listItem.Appearance.Image = image;
            return listItem;
        }


        /// <summary>
        /// Turns identities into list rows and adds all of them in one AddRange call at the end.
        /// </summary>
        private void AddAbsentIdentities(Identity[] identityArray)
        {
            var newItems = new List<UltraListViewItem>();
            foreach (var roleIdentity in identityArray)
            {
                // The Sid is the row Key, so an identity whose Sid is already listed is not added
                // a second time.
                if (listUserGroups.Items.Exists(roleIdentity.Sid))
                {
                    continue;
                }

                UltraListViewItem listItem = null;
                if (roleIdentity.Type == IdentityType.WindowsUser)
                {
                    listItem = new UltraListViewItem($"{roleIdentity.Domain}\\{roleIdentity.AccountName}", new object[] { roleIdentity.Description });
                    listItem.Key = roleIdentity.Sid;

                    // A display name ending in "$", such as "HOST01$", gets the computer icon
                    // instead of the user icon.
                    if (roleIdentity.DisplayName.EndsWith("$", StringComparison.Ordinal))
                    {
                        listItem.Appearance.Image = ImageList.Images[IconIdComputer];
                    }
                    else
                    {
                        listItem.Appearance.Image = ImageList.Images[IconIdWindowsUser];
                    }
                    // A non-null Tag keeps Windows user rows apart from basic rows in IsBasicUser.
                    listItem.Tag = listItem.Key;
                }
                else if (roleIdentity.Type == IdentityType.WindowsGroup)
                {
                    listItem = new UltraListViewItem($"{roleIdentity.Domain}\\{roleIdentity.AccountName}", new object[] { roleIdentity.Description });
                    listItem.Key = roleIdentity.Sid;
                    listItem.Appearance.Image = ImageList.Images[IconIdWindowsUserGroup];
                    // A group row carries its member list in Tag.
                    listItem.Tag = roleIdentity.Members;
                }
                else if (roleIdentity.Type == IdentityType.BasicUser)
                {
                    listItem = CreateBasicUserRowFromIdentity(roleIdentity);
                }


                newItems.Add(listItem);
            }
            listUserGroups.Items.AddRange(newItems.ToArray());
        }

        /// <summary>
        /// Selection is cleared when focus leaves the list, unless focus went to the remove button,
        /// so clicking Remove still sees the selected rows.
        /// </summary>
        private void listUserGroups_LostFocus(object sender, EventArgs e)
        {
            if (!cmdRemove.Focused)
                listUserGroups.SelectedItems.Clear();
        }
        /// <summary>
        /// A click below the bottom edge of the last row clears the selection. Any other click with
        /// a last row present is passed to this control's own OnMouseClick. An empty list ignores
        /// the click.
        /// </summary>
        private void DeselectAllElements(MouseEventArgs e, UltraListView view)
        {
            if (view.Items.Count == 0)
            {
                return;
            }

            var lastItem = view.Items[view.Items.Count - 1];
            if (lastItem != null)
            {
                if (lastItem.UIElement != null)
                {
                    // When the last row has no UI element, this test is skipped and the click is
                    // passed on.
                    if (lastItem.UIElement.Rect.Bottom < e.Y)
                    {
                        view.SelectedItems.Clear();
                        return;
                    }
                }
                base.OnMouseClick(e);
            }
        }
        private void listUserGroups_MouseClick(object sender, MouseEventArgs e)
        {
            DeselectAllElements(e, listUserGroups);
        }

        /// <summary>
        /// The remove button is enabled exactly when at least one row is selected. A null selection
        /// collection disables it.
        /// </summary>
        private void listUserGroups_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (listUserGroups.SelectedItems != null)
            {
                cmdRemove.Enabled = listUserGroups.SelectedItems.Count > 0;
            }
            else
            {
                cmdRemove.Enabled = false;
            }
        }
    }
}
