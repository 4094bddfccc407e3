/*
 * Moves a role's permission edits between a tree of check boxes and editor controls, a pending
 * change buffer, and the management objects that store the permissions. RenderCheckMarks sets
 * tri-state check marks from the security permissions dataset for a set of matrix views. The
 * local-buffer methods record a PermissionChanges per object and permission key inside a
 * VmoPermissionChanges, with time profile data kept as a nullable id plus a default flag.
 * SaveVmoPermissions later walks that buffer, calls Allow, Revoke and the time-based security
 * setters, and empties it. Site read access follows a separate path: _changedSitesPermission
 * collects changed site ids, and SaveSitesPermissions walks the site tree recursively and then
 * clears that set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
	{
        /// <summary>
        /// For each security item node, counts the permission rows for this role and attribute that
        /// belong to one of the given matrix views, then sets the node's check state from that
        /// count. Example: with three matrix views and rows matching two of them, the count is 2
        /// and the node becomes Indeterminate; with matches for all three it becomes Checked. A
        /// null list leaves the count at 0, so every node is Unchecked. An empty list with no rows
        /// gives 0 == 0, and the first branch makes the node Checked.
        /// </summary>
        private void RenderCheckMarks(List<MatrixView> matrixViews, Guid roleId)
		{
			// One DataView is reused for every item; only its RowFilter changes per key.
			DataView dataView = new DataView(SecurityManagerByRole.DataSet.SecurityPermissionsMatrix);
			foreach (DictionaryEntry item in _activeMatrixSecurityItems)
			{
				string key = (string)item.Key;
				UltraTreeNode node = (UltraTreeNode)item.Value;
				// The filter is formatted with the invariant culture, and both values are quoted
				// so the Guid and the string key are compared as text.
				dataView.RowFilter = string.Format(CultureInfo.InvariantCulture, "IDRole='{0}' AND SecurityAttributeID='{1}'", roleId, key);
				int matchCount = 0;
				foreach (DataRowView permissionRow in dataView)
				{
					if (matrixViews != null)
					{
						foreach (MatrixView matrixView in matrixViews)
						{
							// IDMatrix is stored as text in the row and is parsed for each
							// comparison; a row adds one to the count for every view in the list
							// whose id equals it.
							if (matrixView.IDMatrix == new Guid(permissionRow["IDMatrix"].ToString()))
							{
								matchCount++;
							}
						}
					}
				}
				// The full-match test comes first, so a Checked result wins over Unchecked when
				// both counts are zero.
				if (matrixViews != null && matrixViews.Count == matchCount)
				{
					node.CheckedState = CheckState.Checked;
				}
				else if (matchCount == 0)
				{
					node.CheckedState = CheckState.Unchecked;
				}
				else
				{
					// _machineChecking is true only while the Indeterminate state is assigned and
					// is reset right after, so code that reads the flag during the check-state
					// change sees it only for this case.
					_machineChecking = true;
					node.CheckedState = CheckState.Indeterminate;
					_machineChecking = false;
				}
				// Runs for every item whatever state was chosen, so the overall security display
				// follows each node's new check state.
				SetOverallSecurity(node, key);
			}
		}

        /// <summary>
        /// Reads the values of the editor controls stored in the Tag of the node's children into
        /// the ref outputs, and sets the matching has flag for each kind found. Untagged children
        /// that have children of their own are searched recursively, so editors nested under
        /// grouping nodes are found too. When enabled is false nothing is read and the method
        /// returns true at once; when enabled is true it returns true only if at least one editor
        /// was found. A later editor of the same kind overwrites an earlier value.
        /// securityAttributeName is only passed on to the recursive call.
        /// </summary>
        private bool GetGenericComboNumericValue(bool enabled, UltraTreeNode node, string securityAttributeName, ref bool hasTimeProfile, ref string dbTimeProfileId, ref bool isDefaultTimeProfile, 
            ref bool hasTimeBackward, ref int timeBackward, ref bool hasPtzPriority, ref int ptzPriority, ref bool hasSpeakPriority, ref int speakPriority)
        {
            bool hasChanges = !enabled;
            if (enabled)
            {
                foreach (UltraTreeNode childNode in node.Nodes)
                {
                    if (childNode.Tag is TimeProfileComboBox)
                    {
                        // The combo box value is unboxed as a Guid, so a value of any other type
                        // throws InvalidCastException.
                        var timeProfileId = (Guid)(childNode.Tag as TimeProfileComboBox).GetValue(null);
                        // The Default and Always choices both store a null id and differ only in
                        // isDefaultTimeProfile; any other Guid is stored as its string form.
                        // SetVmoTimeBasedPermissionToLocalBuffer uses the same mapping, and
                        // UpdateTimeBasedNodes maps it back for display.
                        if (timeProfileId == DefaultTimeProfileId)
                        {
                            dbTimeProfileId = null;
                            isDefaultTimeProfile = true;
                        }
                        else if (timeProfileId == AlwaysTimeProfileId)
                        {
                            dbTimeProfileId = null;
                            isDefaultTimeProfile = false;
                        }
                        else
                        {
                            dbTimeProfileId = timeProfileId.ToString();
                            isDefaultTimeProfile = false;
                        }

                        hasTimeProfile = true;

                        hasChanges = true;
                    }                    
                    else if (childNode.Tag is TimeBackwardComboBox)
                    {
                        var box = (childNode.Tag as TimeBackwardComboBox);
                        // The selected Guid is turned into minutes by ConvertTimeBackwardIdToInt;
                        // an unknown id gives 0.
                        timeBackward = ConvertTimeBackwardIdToInt((Guid)box.GetValue(null));
                        hasTimeBackward = true;

                        hasChanges = true;
                    }
                    else if (childNode.Tag is PtzPriorityTextBox)
                    {
                        var box = (childNode.Tag as PtzPriorityTextBox);
                        // A typed value outside the box's limits is replaced by the box default.
                        // Example: with limits 1 to 10, a typed 0 or 11 is replaced by the default
                        // value.
                        ptzPriority = box.GetPartialValue();
                        if (ptzPriority < box.GetMinValue() || ptzPriority > box.GetMaxValue())
                            ptzPriority = box.GetDefaultValue();
                        hasPtzPriority = true;

                        hasChanges = true;
                    }
                    else if (childNode.Tag is SpeakPriorityComboBox)
                    {
                        var box = (childNode.Tag as SpeakPriorityComboBox);
                        // The selected Guid is turned into a numeric priority by
                        // ConvertSpeakPriorityIdToInt; an unknown id gives DefaultSpeakPriority.
                        speakPriority = ConvertSpeakPriorityIdToInt((Guid)box.GetValue(null));
                        hasSpeakPriority = true;

                        hasChanges = true;
                    }
                    else if (childNode.Tag == null && childNode.Nodes.Count > 0)
                    {
                        if (GetGenericComboNumericValue(enabled, childNode, securityAttributeName, ref hasTimeProfile, ref dbTimeProfileId, ref isDefaultTimeProfile,
                            ref hasTimeBackward, ref timeBackward, ref hasPtzPriority, ref ptzPriority, ref hasSpeakPriority, ref speakPriority))
                            hasChanges = true;
                    }
                }
            }
            return hasChanges;
        }

        /// <summary>
        /// Save the time profile setting in unsaved buffer
        /// </summary>
        /// <param name="vmoObject">The vmo object</param>
        /// <param name="unsavedPermissionData">Unsaved data with VMO updates</param>
        /// <param name="permissionKey">The permisison key</param>
        /// <param name="timeProfileId">Empty if using the default profile or the selected time profile id</param>
        /// <param name="isDefaultTimeProfile">use default time profile</param>
        private void SaveTimeProfileSecurityToLocalBuffer(VmoObject vmoObject, VmoPermissionChanges unsavedPermissionData, string permissionKey, string timeProfileId, bool isDefaultTimeProfile)
        {
            VmoObjectPermissionChanges vmoObjectPermissionChanges = null;
            // Creates the per-object entry on first use, so the lookup below always finds one.
            if (!unsavedPermissionData.ObjectChanges.ContainsKey(vmoObject))
            {
                unsavedPermissionData.ObjectChanges.Add(vmoObject, new VmoObjectPermissionChanges(vmoObject));
            }

            vmoObjectPermissionChanges = unsavedPermissionData.ObjectChanges[vmoObject];
            // Whether an action exists or not, the key ends up holding an Allow action with the
            // new time profile, so any earlier state for that key is replaced.
            if (vmoObjectPermissionChanges.Actions.ContainsKey(permissionKey))
            {
                // Note: In the current implementation we can not change the permission state here 
                // to the previous state since the timeProfile is shown to the user directly even
                // for disabled channels.
                vmoObjectPermissionChanges.Actions[permissionKey] = new PermissionChanges(PermissionState.Allow, new TimeBasedSecurityChanges(timeProfileId, isDefaultTimeProfile));
            }
            else
            {
                vmoObjectPermissionChanges.Actions.Add(permissionKey, new PermissionChanges(PermissionState.Allow, new TimeBasedSecurityChanges(timeProfileId, isDefaultTimeProfile)));
            }
            // Marks the control as having unsaved edits once the buffer has been updated.
            SetDirty();
        }

        /// <summary>
        /// Save the permission setting in unsaved buffer
        /// </summary>
        /// <param name="vmoObject">The vmo object</param>
        /// <param name="unsavedPermissionData">Unsaved data with VMO updates</param>
        /// <param name="permissionNode">The permission node</param>
        private void SaveChangesToLocalBuffer(VmoObject vmoObject, VmoPermissionChanges unsavedPermissionData, UltraTreeNode permissionNode)
        {
            // Time profile data is attached only for the Operate and Playback keys on a video wall
            // and for the Trigger key; every other key gets a plain Allow or Deny.
            bool isTimeProfileRelevant = false;
            TimeProfilePermissionInfo timeProfilePermissionInfo = null;
            VmoObjectPermissionChanges vmoObjectPermissionChanges = null;
            bool checkedInDatabase = false;

            if (!unsavedPermissionData.ObjectChanges.ContainsKey(vmoObject))
            {
                unsavedPermissionData.ObjectChanges.Add(vmoObject, new VmoObjectPermissionChanges(vmoObject));
            }
            vmoObjectPermissionChanges = unsavedPermissionData.ObjectChanges[vmoObject];

            // For Operate and Playback, objects that are not video walls leave
            // isTimeProfileRelevant false, so their actions carry no time data.
            if (permissionNode.Key == "Operate" || permissionNode.Key == "Playback")
            {
                var videoWall = vmoObject as VideoWall;
                if (videoWall != null)
                {
                    isTimeProfileRelevant = true;

                    // The stored time profile is queried only when the node is checked, the
                    // time-controlled access rights feature is licensed, and the permission was
                    // already granted in the database.
                    if (permissionNode.CheckedState == CheckState.Checked && StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
                    {
                        // _permissionCheckedInDatabase is keyed by the tuple of object id,
                        // permission key and role account name, so the same key on another object
                        // or role does not match.
                        checkedInDatabase = _permissionCheckedInDatabase.Contains((videoWall.Id, permissionNode.Key, this.SelectedRole.DomainAccountName));
                        if (checkedInDatabase)
                            timeProfilePermissionInfo = videoWall.QueryTimeBasedSecurity(this.SelectedRole.Id.ToString(), GetVideoWallPermissionFor(permissionNode.Key));
                    }
                }
            }
            else if (permissionNode.Key == "Trigger")
            {
                // Trigger is marked time-relevant for any object type, but the stored profile is
                // queried only for a user-defined event.
                isTimeProfileRelevant = true;

                var userDefinedEvent = vmoObject as UserDefinedEvent;
                if (userDefinedEvent != null && permissionNode.CheckedState == CheckState.Checked && userDefinedEvent != null && StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
                {
                    checkedInDatabase = _permissionCheckedInDatabase.Contains((userDefinedEvent.Id, permissionNode.Key, this.SelectedRole.DomainAccountName));
                    if (checkedInDatabase)
                        timeProfilePermissionInfo = userDefinedEvent.QueryTimebasedSecurity(this.SelectedRole.Id.ToString(), UserDefinedEventPermission.Trigger);
                }
            }

            // Resolves the id and default flag from the query result. Example: no query result and
            // not granted in the database gives a null id with the default flag set; granted in
            // the database but no query result gives a null id without the flag, which the combo
            // box shows as Always.
            GetTimeProfileInformation(timeProfilePermissionInfo, out var dbTimeProfileId, out var isDefaultTimeProfile, checkedInDatabase);

            // Only a fully Checked node becomes Allow; Unchecked and Indeterminate both become
            // Deny.
            if (permissionNode.CheckedState == CheckState.Checked)
            {
                PermissionChanges permissionChanges;
                if (isTimeProfileRelevant)
                {
                    // The resolved time profile travels with the Allow action, so
                    // SaveVmoPermissions can write it next to the permission itself.
                    permissionChanges = new PermissionChanges(PermissionState.Allow, new TimeBasedSecurityChanges(dbTimeProfileId, isDefaultTimeProfile));
                }
                else
                {
                    permissionChanges = new PermissionChanges(PermissionState.Allow);
                }
                
                if (vmoObjectPermissionChanges.Actions.ContainsKey(permissionNode.Key))
                {
                    vmoObjectPermissionChanges.Actions[permissionNode.Key] = permissionChanges;
                }
                else
                {
                    vmoObjectPermissionChanges.Actions.Add(permissionNode.Key, permissionChanges);
                }
            }
            else
            {
                // The Deny action is built without time data and replaces any existing action for
                // the key, including its time profile.
                if (vmoObjectPermissionChanges.Actions.ContainsKey(permissionNode.Key))
                {
                    vmoObjectPermissionChanges.Actions[permissionNode.Key] = new PermissionChanges(PermissionState.Deny);
                }
                else
                {
                    vmoObjectPermissionChanges.Actions.Add(permissionNode.Key, new PermissionChanges(PermissionState.Deny));
                }
            }

            // Runs for both checked and cleared nodes, so the combo box shows the stored profile
            // when checked and Default or Always when cleared.
            if (isTimeProfileRelevant)
            {
                // Update the time profile information on the time profile combo box
                UpdateTimeBasedNodes(permissionNode, dbTimeProfileId, isDefaultTimeProfile);
            }

            // Marks the control dirty after every call, even if the resulting action equals the
            // one that was already buffered.
            SetDirty();
        }


        /// <summary>
        /// Set the time based permissions for the VMO objects as lokal changes. These will be saved together with
        /// all other changes in this dialog.
        /// </summary>
        /// <param name="vmoObject">The vmo object</param>
        /// <param name="unsavedPermissionData">Unsaved data with VMO updates</param>
        /// <param name="permissionNode">The permission node</param>
        /// <param name="guiTimeProfileId">The time profile</param>
        private static void SetVmoTimeBasedPermissionToLocalBuffer(VmoObject vmoObject, VmoPermissionChanges unsavedPermissionData, UltraTreeNode permissionNode, Guid guiTimeProfileId)
        {
            // A null object returns before the buffer is touched; unlike the other buffer methods,
            // this one never calls SetDirty.
            if (vmoObject == null)
                return;

            VmoObjectPermissionChanges vmoObjectPermissionChanges = null;
            // Creates the per-object entry on first use so the key lookup below has a dictionary
            // to work on.
            if (!unsavedPermissionData.ObjectChanges.ContainsKey(vmoObject))
            {
                unsavedPermissionData.ObjectChanges.Add(vmoObject, new VmoObjectPermissionChanges(vmoObject));
            }
            vmoObjectPermissionChanges = unsavedPermissionData.ObjectChanges[vmoObject];

            string timeProfileInfo;
            bool isDefault;
            // Default and Always both give a null id and differ only in the flag; any other Guid
            // is kept as its string form.
            if (guiTimeProfileId == DefaultTimeProfileId)
            {
                timeProfileInfo = null;
                isDefault = true;
            }
            else if (guiTimeProfileId == AlwaysTimeProfileId)
            {
                timeProfileInfo = null;
                isDefault = false;
            }
            else
            {
                timeProfileInfo = guiTimeProfileId.ToString();
                isDefault = false;
            }

            // An existing action keeps its permission state and only its time part is replaced;
            // otherwise a new action is added through the constructor that takes only time data.
            if (vmoObjectPermissionChanges.Actions.ContainsKey(permissionNode.Key))
            {
                vmoObjectPermissionChanges.Actions[permissionNode.Key].TimeBasedSecurityChanges = new TimeBasedSecurityChanges(timeProfileInfo, isDefault);

            }
            else
            {
                var p = new PermissionChanges(new TimeBasedSecurityChanges(timeProfileInfo, isDefault));
                vmoObjectPermissionChanges.Actions.Add(permissionNode.Key, p);
            }
        }

        /// <summary>
        /// Convert the time profile information
        /// </summary>
        /// <param name="timeProfilePermissionInfo">The time profile permission information</param>
        /// <param name="dbTimeProfileId">The time profile id from the database</param>
        /// <param name="isDefaultTimeProfile">The default time profile</param>
        /// <param name="checkedInDatabase">Use check permission state</param>
        private static void GetTimeProfileInformation(TimeProfilePermissionInfo timeProfilePermissionInfo, out string dbTimeProfileId, out bool isDefaultTimeProfile, bool checkedInDatabase)
        {
            // Three outcomes: a query result supplies both values; with no result, a permission
            // granted in the database gives a null id without the default flag (Always), and one
            // not granted gives a null id with the default flag.
            if (timeProfilePermissionInfo != null)
            {
                dbTimeProfileId = timeProfilePermissionInfo.TimeProfileId;
                isDefaultTimeProfile = timeProfilePermissionInfo.IsDefaultTimeProfile;
            }
            else
            {
                dbTimeProfileId = null;
                if (checkedInDatabase)
                {
                    isDefaultTimeProfile = false;
                }
                else
                {
                    isDefaultTimeProfile = true;
                }
            }
        }

        /// <summary>
        /// Update the time profile information for this node depending on the parameter.
        /// </summary>
        /// <param name="permissionNode">The permission node</param>
        /// <param name="dbTimeProfileId">The id of the time profile</param>
        /// <param name="isDefaultTimeProfile">The default time profile</param>
        private static void UpdateTimeBasedNodes(UltraTreeNode permissionNode, string dbTimeProfileId, bool isDefaultTimeProfile)
        {
            // Only children whose Tag is a TimeProfileComboBox are updated; any other child is
            // left as it is.
            foreach (UltraTreeNode childNode in permissionNode.Nodes)
            {
                if (childNode.Tag is TimeProfileComboBox)
                {
                    var timeProfileBox = childNode.Tag as TimeProfileComboBox;

                    // For a checked permission the default flag takes precedence over any id. An
                    // empty id selects Always, a parseable id is selected if the box accepts it,
                    // and an id the box rejects or that cannot be parsed also falls back to
                    // Always.
                    if (permissionNode.CheckedState == CheckState.Checked)
                    {
                        // Rights are checked:
                        // - display the db values (no changes possible)
                        // - display the id if it exists

                        if (isDefaultTimeProfile)
                        {
                            timeProfileBox.SetSelectedItem(DefaultTimeProfileId);
                        }
                        else if (String.IsNullOrEmpty(dbTimeProfileId))
                        {
                            // No time profile and not "default" is in use -> Always
                            timeProfileBox.SetSelectedItem(AlwaysTimeProfileId);
                        }
                        else if (Guid.TryParse(dbTimeProfileId, out var parsedDbTimeProfileId))
                        {
                            // Try to use the time profile with the selected guid.
                            // If this is not possible use the permanent Always profile.
                            if (!timeProfileBox.SetSelectedItem(parsedDbTimeProfileId))
                                timeProfileBox.SetSelectedItem(AlwaysTimeProfileId);
                        }
                        else
                        {
                            timeProfileBox.SetSelectedItem(AlwaysTimeProfileId);
                        }
                    }
                    else
                    {
                        // Rights are cleared: Display default or always
                        if (string.IsNullOrEmpty(dbTimeProfileId) && !isDefaultTimeProfile)
                        {
                            timeProfileBox.SetSelectedItem(AlwaysTimeProfileId);
                        }
                        else
                        {
                            timeProfileBox.SetSelectedItem(DefaultTimeProfileId);
                        }
                    }

                    // The license check applies only to the client login key; every other key is
                    // enabled whenever its node is checked, whether or not the feature is
                    // licensed.
                    if (permissionNode.Key != "APPLICATIONACCESSCLIENTLOGIN" ||
                        StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
                    {
                        // Enable the combo box if this is applicable
                        childNode.Enabled = (permissionNode.CheckedState == CheckState.Checked);
                        // The node text is read back from the box after the selection above, so
                        // the tree label matches the selected profile.
                        childNode.Text = timeProfileBox.GetDisplayText();
                    }
                    else
                    {
                        // Without the license for time controlled access rights, disable the combobox and show the always option.
                        childNode.Enabled = false;
                        // Without the license the login key's combo box is disabled and its label
                        // reads Always, whatever was selected above.
                        childNode.Text = Properties.AddInResources.UserRolesAlwaysTimeProfile;
                    }
                }
            }
        }

        /// <summary>
        /// Maps each time-backward option to minutes, such as 2 hours to 120 and 1 day to 24 times
        /// 60, which is 1440. An id not listed returns 0, the same as no restriction.
        /// </summary>
        private static int ConvertTimeBackwardIdToInt(System.Guid timeBackwardId)
        {
            // Convert to an integer in minutes
            if (timeBackwardId == TimeBackwardNoRestrictionId) return 0;
            if (timeBackwardId == TimeBackwardLast5MinutesId) return 5;
            if (timeBackwardId == TimeBackwardLast10MinutesId) return 10;
            if (timeBackwardId == TimeBackwardLast15MinutesId) return 15;
            if (timeBackwardId == TimeBackwardLast30MinutesId) return 30;
            if (timeBackwardId == TimeBackwardLast1HourId) return 60;
            if (timeBackwardId == TimeBackwardLast2HoursId) return 120;
            if (timeBackwardId == TimeBackwardLast4HoursId) return 240;
            if (timeBackwardId == TimeBackwardLast8HoursId) return 480;
            if (timeBackwardId == TimeBackwardLast1DayId) return 1440;
            if (timeBackwardId == TimeBackwardLast2DaysId) return 2880;
            if (timeBackwardId == TimeBackwardLast1WeekId) return 10080;
            if (timeBackwardId == TimeBackwardLast2WeeksId) return 20160;
            if (timeBackwardId == TimeBackwardLast30DaysId) return 43200;
            if (timeBackwardId == TimeBackwardLast60DaysId) return 86400;
            if (timeBackwardId == TimeBackwardLast90DaysId) return 129600;
            if (timeBackwardId == TimeBackwardLast120DaysId) return 172800;
            if (timeBackwardId == TimeBackwardLast180DaysId) return 259200;
            return 0;
        }
        /// <summary>
        /// The inverse rounds up to the nearest option that is at least as long: 7 gives the
        /// 10-minute id and 90 gives the 2-hour id. Zero or negative values, and values above
        /// 259200 (180 days), give no restriction. Every value produced by
        /// ConvertTimeBackwardIdToInt maps back to its own id.
        /// </summary>
        private static System.Guid ConvertTimeBackwardIntToId(int timeBackward)
        {
            // Convert from an integer in minutes
            if (timeBackward <= 0) return TimeBackwardNoRestrictionId;
            if (timeBackward <= 5) return TimeBackwardLast5MinutesId;
            if (timeBackward <= 10) return TimeBackwardLast10MinutesId;
            if (timeBackward <= 15) return TimeBackwardLast15MinutesId;
            if (timeBackward <= 30) return TimeBackwardLast30MinutesId;
            if (timeBackward <= 60) return TimeBackwardLast1HourId;
            if (timeBackward <= 120) return TimeBackwardLast2HoursId;
            if (timeBackward <= 240) return TimeBackwardLast4HoursId;
            if (timeBackward <= 480) return TimeBackwardLast8HoursId;
            if (timeBackward <= 1440) return TimeBackwardLast1DayId;
            if (timeBackward <= 2880) return TimeBackwardLast2DaysId;
            if (timeBackward <= 10080) return TimeBackwardLast1WeekId;
            if (timeBackward <= 20160) return TimeBackwardLast2WeeksId;
            if (timeBackward <= 43200) return TimeBackwardLast30DaysId;
            if (timeBackward <= 86400) return TimeBackwardLast60DaysId;
            if (timeBackward <= 129600) return TimeBackwardLast90DaysId;
            if (timeBackward <= 172800) return TimeBackwardLast120DaysId;
            if (timeBackward <= 259200) return TimeBackwardLast180DaysId;
            return TimeBackwardNoRestrictionId;
        }
        /// <summary>
        /// The medium option maps to DefaultSpeakPriority instead of a fixed number, and any
        /// unknown id also gives DefaultSpeakPriority.
        /// </summary>
        private static int ConvertSpeakPriorityIdToInt(System.Guid speakPriorityId)
        {
            // Convert to an integer
            if (speakPriorityId == DeviceSpeakPriorityVeryLowId) return 1000;
            if (speakPriorityId == DeviceSpeakPriorityLowId) return 2000;
            if (speakPriorityId == DeviceSpeakPriorityMediumId) return DefaultSpeakPriority;
            if (speakPriorityId == DeviceSpeakPriorityHighId) return 4000;
            if (speakPriorityId == DeviceSpeakPriorityVeryHighId) return 5000;
            return DefaultSpeakPriority;
        }
        /// <summary>
        /// The thresholds are tested in order, so each value falls into the first band it fits.
        /// Example: 1500 is above 1000 but at most 2000, so it gives Low. Which band a value
        /// between 2000 and 4000 lands in depends on DefaultSpeakPriority.
        /// </summary>
        private static System.Guid ConvertSpeakPriorityIntToId(int speakPriority)
        {
            // Convert from an integer
            if (speakPriority <= 1000) return DeviceSpeakPriorityVeryLowId;
            if (speakPriority <= 2000) return DeviceSpeakPriorityLowId;
            if (speakPriority <= DefaultSpeakPriority) return DeviceSpeakPriorityMediumId;
            if (speakPriority <= 4000) return DeviceSpeakPriorityHighId;
            return DeviceSpeakPriorityVeryHighId;
        }

        /// <summary>
        /// With no sites root node the method returns early, and _changedSitesPermission is left as
        /// it was.
        /// </summary>
        private void SaveSitesPermissions()
        {
            if (treeSitesAndEnterpriseServers.SitesRootNode == null)
                return;
            // The set is cleared only after the whole tree has been walked, so every changed site
            // is found wherever it sits in the tree.
            SaveSitesPermissions(treeSitesAndEnterpriseServers.SitesRootNode.Nodes);
            _changedSitesPermission.Clear();
        }

        /// <summary>
        /// Walks a level of the site tree and recurses into child nodes, writing the read
        /// permission only for sites whose id is in _changedSitesPermission.
        /// </summary>
        private void SaveSitesPermissions(TreeNodesCollection siteNodes)
        {
            if (siteNodes == null)
                return;

            ChildSite vmoObject = null;
            foreach (UltraTreeNode siteNode in siteNodes)
            {
                // Each site node must carry a ChildSite in its Tag; any other non-null Tag makes
                // the cast throw InvalidCastException.
                vmoObject = (ChildSite)siteNode.Tag;
                // Unchanged sites are skipped, but their child nodes are still visited below.
                if (_changedSitesPermission.Contains(vmoObject.Id))
                {
                    // Here is it safe to use DomainAccountName; we are within a Role
                    string accountName = SelectedRole.DomainAccountName;
                    // Only a fully Checked site grants read access; any other check state revokes
                    // it for the role.
                    if (siteNode.CheckedState == CheckState.Checked)
                    {
                        vmoObject.Allow((SitePermissionSet)SitePermission.Read, accountName);
                    }
                    else
                    {
                        vmoObject.Revoke((SitePermissionSet)SitePermission.Read, accountName);
                    }
                }
                // Recursion is by node depth, so nested sites under an unchanged parent are still
                // saved.
                if (siteNode.Nodes.Count > 0)
                {
                    SaveSitesPermissions(siteNode.Nodes);
                }
            }
        }


        /// <summary>
        /// Applies each buffered action to its object in the management client and then empties the
        /// whole buffer. Object types other than management server, video wall, public view group
        /// and user-defined event are not written, but they are cleared along with the rest.
        /// </summary>
        private void SaveVmoPermissions(VmoPermissionChanges unsavedPermissionData)
        {
            // Without a selected role nothing is written and the buffer keeps its pending changes.
            if (this.SelectedRole == null)
                return;

			ManagementServer server;
			ManagementServerPermission mgtPermission;
			VideoWall videoWall;
			VideoWallPermission videoWallPermission;
			PublicViewGroup publicViewGroup;
			PublicViewGroupPermission publicViewGroupPermission;
			UserDefinedEvent userDefinedEvent;
			UserDefinedEventPermission userDefinedEventPermission;

			// Allow and Revoke take the role's account name, while the time-based security calls
			// below take the role id as a string.
			var domainAccountName = this.SelectedRole.DomainAccountName;
            var roleId = SelectedRole.Id;

            foreach (VmoObjectPermissionChanges vmoObjectPermissionChanges in unsavedPermissionData.ObjectChanges.Values)
            {
                if (vmoObjectPermissionChanges.VmoObject is ManagementServer)
                {
                    server = (ManagementServer)vmoObjectPermissionChanges.VmoObject;

                    // The actions are copied with ToList so that removing applied actions inside
                    // the loop does not break the enumeration.
                    foreach (KeyValuePair<string, PermissionChanges> action in vmoObjectPermissionChanges.Actions.ToList())
                    {
                        // Keys that PermissionHelper cannot map to a management server permission,
                        // and actions whose permission state did not change, are skipped; only
                        // Allow and Deny are acted on.
                        if (PermissionHelper.TryGetPermission(action.Key, out mgtPermission) && action.Value.PermissionChanged)
                        {
                            switch (action.Value.PermissionState)
                            {
                                case PermissionState.Allow:
                                    server.SecuritySection.Allow(mgtPermission, domainAccountName);
                                    // A written action is removed from the buffer at once.
                                    vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                    break;
                                case PermissionState.Deny:
                                    server.SecuritySection.Revoke(mgtPermission, domainAccountName);
                                    vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                    break;
                            }
                        }
                    }
                }
                else if (vmoObjectPermissionChanges.VmoObject is VideoWall)
                {
                    videoWall = (VideoWall)vmoObjectPermissionChanges.VmoObject;

                    foreach (KeyValuePair<string, PermissionChanges> action in vmoObjectPermissionChanges.Actions.ToList())
                    {
                        // For video walls the time profile is handled even when the permission
                        // state itself did not change, so a time-only edit from
                        // SetVmoTimeBasedPermissionToLocalBuffer is still saved.
                        if (PermissionHelper.TryGetPermission(action.Key, out videoWallPermission))
                        {
                            if (action.Value.PermissionChanged)
                            {
                                switch (action.Value.PermissionState)
                                {
                                    case PermissionState.Allow:
                                        videoWall.Allow(videoWallPermission, domainAccountName);
                                        vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                        break;
                                    case PermissionState.Deny:
                                        videoWall.Revoke(videoWallPermission, domainAccountName);
                                        vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                        break;
                                }
                            }

                            // Save the time profile for this permission 
                            if (action.Value.TimeBasedSecurityChanges != null && StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
                            {
                                // The current setting is read first, and a write happens only when
                                // none exists or when the id or default flag differs. Example: a
                                // stored Default with a null id and a new Always with a null id
                                // differ only in the flag, so the new setting is written.
                                var timeProfilePermissionInfo = videoWall.QueryTimeBasedSecurity(roleId.ToString(), videoWallPermission);
                                if (timeProfilePermissionInfo == null)
                                {
                                    videoWall.SetTimeBasedSecurity(roleId.ToString(), videoWallPermission, action.Value.TimeBasedSecurityChanges.TimeProfileId, action.Value.TimeBasedSecurityChanges.IsDefaultTimeProfile);
                                }
                                else if (timeProfilePermissionInfo.TimeProfileId != action.Value.TimeBasedSecurityChanges.TimeProfileId || timeProfilePermissionInfo.IsDefaultTimeProfile != action.Value.TimeBasedSecurityChanges.IsDefaultTimeProfile)
                                {
                                    videoWall.SetTimeBasedSecurity(roleId.ToString(), videoWallPermission, action.Value.TimeBasedSecurityChanges.TimeProfileId, action.Value.TimeBasedSecurityChanges.IsDefaultTimeProfile);
                                }
                            }
                        }
                    }
                }
                else if (vmoObjectPermissionChanges.VmoObject is PublicViewGroup)
                {
                    publicViewGroup = (PublicViewGroup)vmoObjectPermissionChanges.VmoObject;

                    // Public view groups get only Allow and Revoke; any time data in their actions
                    // is not written.
                    foreach (KeyValuePair<string, PermissionChanges> action in vmoObjectPermissionChanges.Actions.ToList())
                    {
                        if (PermissionHelper.TryGetPermission(action.Key, out publicViewGroupPermission) && action.Value.PermissionChanged)
                        {
                            switch (action.Value.PermissionState)
                            {
                                case PermissionState.Allow:
                                    publicViewGroup.Allow(publicViewGroupPermission, domainAccountName);
                                    vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                    break;
                                case PermissionState.Deny:
                                    publicViewGroup.Revoke(publicViewGroupPermission, domainAccountName);
                                    vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                    break;
                            }
                        }
                    }

                }
                else if (vmoObjectPermissionChanges.VmoObject is UserDefinedEvent)
                {
                    userDefinedEvent = (UserDefinedEvent)vmoObjectPermissionChanges.VmoObject;

                    foreach (KeyValuePair<string, PermissionChanges> action in vmoObjectPermissionChanges.Actions.ToList())
                    {
                        // User-defined events follow the same rules as video walls, including
                        // saving time-only edits when the feature is licensed.
                        if (PermissionHelper.TryGetPermission(action.Key, out userDefinedEventPermission))
                        {
                            if (action.Value.PermissionChanged)
                            {
                                switch (action.Value.PermissionState)
                                {
                                    case PermissionState.Allow:
                                        userDefinedEvent.Allow(userDefinedEventPermission, domainAccountName);
                                        vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                        break;
                                    case PermissionState.Deny:
                                        userDefinedEvent.Revoke(userDefinedEventPermission, domainAccountName);
                                        vmoObjectPermissionChanges.Actions.Remove(action.Key);
                                        break;
                                }
                            }

                            // Save the time profile for this permission 
                            if (action.Value.TimeBasedSecurityChanges != null && StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
                            {
                                // The time profile is written only when no setting exists or when
                                // the stored id or default flag differs from the buffered one.
                                var timeProfilePermissionInfo = userDefinedEvent.QueryTimebasedSecurity(roleId.ToString(), userDefinedEventPermission);
                                if (timeProfilePermissionInfo == null)
                                {
                                    userDefinedEvent.SetTimebasedSecurity(roleId.ToString(), userDefinedEventPermission, action.Value.TimeBasedSecurityChanges.TimeProfileId, action.Value.TimeBasedSecurityChanges.IsDefaultTimeProfile);
                                }
                                else if (timeProfilePermissionInfo.TimeProfileId != action.Value.TimeBasedSecurityChanges.TimeProfileId || timeProfilePermissionInfo.IsDefaultTimeProfile != action.Value.TimeBasedSecurityChanges.IsDefaultTimeProfile)
                                {
                                    userDefinedEvent.SetTimebasedSecurity(roleId.ToString(), userDefinedEventPermission, action.Value.TimeBasedSecurityChanges.TimeProfileId, action.Value.TimeBasedSecurityChanges.IsDefaultTimeProfile);
                                }
                            }
                        }
                    }
                }
            }

            // Clear the changes, we have now saved everything.
            unsavedPermissionData.Clear();
		}
    }
}
