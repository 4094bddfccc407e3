/*
 * Sets the check state of permission tree nodes in a role editor and fills in the setting controls
 * that hang under them. For devices, RenderCheckMarks builds a per-device cache of granted
 * attribute ids once (_permCache). It then asks RenderCheckMarksNodes, device by device, to load
 * the stored time profile, time-backward, PTZ and speak priority values into the child controls.
 * Each call reports whether that device holds the permission with the same settings as the first
 * device that has a stored row, and the number of matching devices picks Checked, Indeterminate or
 * Unchecked. The VmoObject overload does the same for video walls, view groups and user-defined
 * events. It gives unsaved changes precedence over stored permissions and keeps
 * _permissionCheckedInDatabase in step with which actions are stored as Allow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using Device = VideoOS.Common.Integration.Configuration.Device;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// User Control for editing User Roles properties
    /// </summary>
    public partial class UserControlRoles : FrameworkUserControl
    {
        /// <summary>
        /// Works out the combined device permission state for every node in
        /// _activeDeviceSecurityItems over the given devices. The loop over devices needs a
        /// non-null array. An empty array counts as every device matching, so every node becomes
        /// Checked.
        /// </summary>
        private void RenderCheckMarks(Device[] devices, string roleId)
        {
            // Runs only while _permCache.filled is false. Once it is set, later calls reuse the
            // cache as built here.
            if (!_permCache.filled)
            {
                _permCache.RoleID = roleId;
                SecurityDataSet set = SecurityManagerByRole.DataSet;
                // With no filter, no sort and CurrentRows, Select returns every non-deleted row of
                // the device permission table, with no restriction by role.
                DataRow[] allPerms = ((DataTable)set.SecurityPermissionsDevice).Select(null, null, DataViewRowState.CurrentRows);
                foreach (SecurityDataSet.SecurityPermissionsDeviceRow perm in allPerms)
                {
                    // IDDevice is a string, and the Guid constructor throws FormatException when
                    // it does not hold a Guid.
                    Guid? deviceId = new Guid(perm.IDDevice);
                    PermDevice row;
                    // Each device gets one PermDevice entry, and later rows for the same device
                    // only add their attribute id to it.
                    if (!_permCache.AllDevices.TryGetValue(deviceId.Value, out row))
                    {
                        row = new PermDevice(deviceId.Value);
                        _permCache.AllDevices.Add(row.Id, row);
                    }
                    row.Permissions.Add(perm.SecurityAttributeID);
                }
                _permCache.filled = true;
            }

            // Keys are cast to string and values to UltraTreeNode, so an entry of any other type
            // throws InvalidCastException.
            foreach (DictionaryEntry item in _activeDeviceSecurityItems)
            {
                string securityAttributeName = (string)item.Key;

                // has security overall been checked?
                bool securityOverall = OverallSecurityHasValue(securityAttributeName);

                UltraTreeNode node = (UltraTreeNode)item.Value;
                // Find out what security is connected to this node
                string securityAttributeId = "";
                bool timeProfileBased = false;
                bool timeBackwardBased = false;
                bool hasObject = false;
                // A node without a DataRowView tag keeps an empty attribute id and all three flags
                // false. RenderCheckMarksNodes then skips its control pass and only does the cache
                // check.
                DataRowView dataRowView = node.Tag as DataRowView;
                if (dataRowView != null)
                {
                    timeProfileBased = (bool)dataRowView["TimeProfileBased"];
                    timeBackwardBased = (bool)dataRowView["TimeBackwardBased"];
                    hasObject = (bool)dataRowView["HasObject"];
                    securityAttributeId = (string)dataRowView["SecurityAttributeID"];
                }

                // These are passed by ref to every per-device call, and each call fills a slot
                // only while it is still null. After the loop they point at the first control node
                // of each kind found under the attribute node.
                UltraTreeNode selectedTimeProfileNode = null;
                UltraTreeNode selectedTimeBackwardComboNode = null;
                UltraTreeNode selectedPtzPriorityTextNode = null;
                UltraTreeNode selectedSpeakPriorityComboNode = null;

                // These hold first-seen values, with Guid.Empty and -1 meaning not yet recorded.
                // They are set from the first device that has a stored permission row, and each
                // later device is compared against them.
                Guid guiFirstTimeProfileId = Guid.Empty;
                Guid firstTimeBackwardComplete = Guid.Empty;
                int firstPtzPriorityComplete = -1;
                Guid firstSpeakPriorityComplete = Guid.Empty;

                // Counts the devices for which RenderCheckMarksNodes returns true, meaning the
                // device holds this permission with settings equal to the recorded first values.
                int enabledCountDeviceSum = 0;
                foreach (Device device in devices)
                {
                    // The row's SecurityAttributeID goes into the callee's securityAttributeName
                    // parameter, and the dictionary key goes into its securityAttributeId
                    // parameter.
                    if (RenderCheckMarksNodes(node, securityAttributeId, device, securityAttributeName, 
                            timeProfileBased, timeBackwardBased, hasObject,
                            ref selectedTimeProfileNode, ref selectedTimeBackwardComboNode, ref selectedPtzPriorityTextNode, ref selectedSpeakPriorityComboNode,
                            ref guiFirstTimeProfileId, ref firstTimeBackwardComplete, ref firstPtzPriorityComplete, ref firstSpeakPriorityComplete, securityOverall))
                    {
                        enabledCountDeviceSum++;
                    }
                }

                // This evaluates as (devices non-null and every device matched) or overall
                // security. For example, 3 devices with 3 matches give Checked, 2 matches give
                // Indeterminate and 0 give Unchecked. Overall security forces Checked whatever the
                // count is.
                if (devices != null && devices.Length == enabledCountDeviceSum || securityOverall)
                {
                    // FullChecked

                    node.CheckedState = System.Windows.Forms.CheckState.Checked;

                    // In the checked case each control keeps the value that the last device call
                    // set into it. Only its node text is refreshed and editing is enabled.
                    if (selectedTimeProfileNode != null)
                    {
                        TimeProfileComboBox timeProfileCombo = (TimeProfileComboBox)selectedTimeProfileNode.Tag;
                        selectedTimeProfileNode.Text = timeProfileCombo.GetDisplayText();
                        selectedTimeProfileNode.Enabled = true;
                    }

                    if (selectedTimeBackwardComboNode != null)
                    {
                        TimeBackwardComboBox timeBackwardCombo = (TimeBackwardComboBox)selectedTimeBackwardComboNode.Tag;
                        selectedTimeBackwardComboNode.Text = timeBackwardCombo.GetDisplayText();
                        selectedTimeBackwardComboNode.Enabled = true;
                    }

                    if (selectedPtzPriorityTextNode != null)
                    {
                        PtzPriorityTextBox ptzPriorityText = (PtzPriorityTextBox)selectedPtzPriorityTextNode.Tag;
                        selectedPtzPriorityTextNode.Text = ptzPriorityText.GetPartialValue().ToString(CultureInfo.CurrentCulture);
                        selectedPtzPriorityTextNode.Enabled = true;
                    }

                    if (selectedSpeakPriorityComboNode != null)
                    {
                        SpeakPriorityComboBox speakPriorityCombo = (SpeakPriorityComboBox)selectedSpeakPriorityComboNode.Tag;
                        selectedSpeakPriorityComboNode.Text = speakPriorityCombo.GetDisplayText();
                        selectedSpeakPriorityComboNode.Enabled = true;
                    }
                }
                else
                {
                    // UnChecked

                    if (enabledCountDeviceSum == 0)
                    {
                        node.CheckedState = System.Windows.Forms.CheckState.Unchecked;
                    }
                    else
                    {
                        // _machineChecking is raised before the Indeterminate assignment and stays
                        // raised while the child controls are reset. It is lowered at the end of
                        // this branch, and the Unchecked path never touches it.
                        _machineChecking = true;
                        node.CheckedState = System.Windows.Forms.CheckState.Indeterminate;
                    }

                    // When the node is not fully checked, every control is reset to its default
                    // and disabled, so no per-device value is left showing.
                    if (selectedTimeProfileNode != null)
                    {
                        TimeProfileComboBox timeProfileCombo = (TimeProfileComboBox)selectedTimeProfileNode.Tag;
                        timeProfileCombo.SetSelectedItem(DefaultTimeProfileId);
                        selectedTimeProfileNode.Text = timeProfileCombo.GetDisplayText();
                        selectedTimeProfileNode.Enabled = false;
                    }

                    if (selectedTimeBackwardComboNode != null)
                    {
                        TimeBackwardComboBox timeBackwardCombo = (TimeBackwardComboBox)selectedTimeBackwardComboNode.Tag;
                        timeBackwardCombo.SetSelectedItem(ConvertTimeBackwardIntToId(0));
                        selectedTimeBackwardComboNode.Text = timeBackwardCombo.GetDisplayText();
                        selectedTimeBackwardComboNode.Enabled = false;
                    }

                    if (selectedPtzPriorityTextNode != null)
                    {
                        PtzPriorityTextBox ptzPriorityText = (PtzPriorityTextBox)selectedPtzPriorityTextNode.Tag;
                        // The PTZ default comes from the text box itself, not from
                        // _defaultPtzPriority.
                        ptzPriorityText.SetPartialValue(ptzPriorityText.GetDefaultValue());
                        selectedPtzPriorityTextNode.Text = ptzPriorityText.GetPartialValue().ToString(CultureInfo.CurrentCulture);
                        selectedPtzPriorityTextNode.Enabled = false;
                    }

                    if (selectedSpeakPriorityComboNode != null)
                    {
                        SpeakPriorityComboBox speakPriorityCombo = (SpeakPriorityComboBox)selectedSpeakPriorityComboNode.Tag;
                        speakPriorityCombo.SetSelectedItem(ConvertSpeakPriorityIntToId(DefaultSpeakPriority));
                        selectedSpeakPriorityComboNode.Text = speakPriorityCombo.GetDisplayText();
                        selectedSpeakPriorityComboNode.Enabled = false;
                    }

                    if (enabledCountDeviceSum > 0)
                        _machineChecking = false;
                }

                // Called once per attribute node with the dictionary key, after its check state
                // and controls have been settled.
                SetOverallSecurity(node, securityAttributeName);
            }
        }

        /// <summary>
        /// Loads one device's stored settings into the controls under securityAttributeNode,
        /// recursing into untagged container nodes. It returns true only when the cached
        /// permissions for the device contain securityAttributeId and each control kind met in this
        /// call matches its recorded first value. The ref parameters carry state across all devices
        /// and recursion levels of one RenderCheckMarks pass.
        /// </summary>
        private bool RenderCheckMarksNodes(UltraTreeNode securityAttributeNode, string securityAttributeName, Device device, string securityAttributeId, 
                                           bool timeProfileBased, bool timeBackwardBased, bool hasObject, 
                                           ref UltraTreeNode selectedTimeProfileNode, ref UltraTreeNode selectedTimeBackwardComboNode, ref UltraTreeNode selectedPtzPriorityTextNode, ref UltraTreeNode selectedSpeakPriorityComboNode,
                                           ref Guid guiFirstTimeProfileId, ref Guid firstTimeBackwardComplete, ref int firstPtzPriorityComplete, ref Guid firstSpeakPriorityComplete,
                                           bool overallSecurityHasValue)
        {
            // These are the values used when the device has no stored row. The default-profile
            // flag starts true, so a time profile combo then shows DefaultTimeProfileId. The
            // *Complete flags mark which control kinds this call actually met.
            bool newTimeComplete = false;
            Guid newTimeProfileGuid = Guid.Empty;
            string newTimeProfileString = null;
            bool newTimeProfileDefaultComplete = true;
            bool newTimeBackwardComplete = false;
            Guid newTimeBackwardPartial = Guid.Empty;
            bool newPtzPriorityComplete = false;
            int newPtzPriorityPartial = -1;
            bool newSpeakPriorityComplete = false;
            Guid newSpeakPriorityPartial = Guid.Empty;

            // Starts clean and can only be cleared, either by a recursive call or by the cache
            // comparison below.
            bool boolCleanState = true;

            // Only attributes that carry time or object settings have a stored row worth reading.
            // Other attributes go straight to the cache check.
            if (timeProfileBased || timeBackwardBased || hasObject)
            {
                // The row is looked up by attribute, the role from SelectedRole and the device id,
                // all as strings.
                SecurityDataSet.SecurityPermissionsDeviceRow securityPermissionsDeviceRow = SecurityManagerByRole.DataSet.SecurityPermissionsDevice.FindBySecurityAttributeIDIDRoleIDDevice(securityAttributeName, SelectedRole.Id.ToString(), device.ID.ToString()); 
                if (securityPermissionsDeviceRow != null)
                {
                    // Get the time profile
                    if (!securityPermissionsDeviceRow.IsIDTimeProfileNull() && !String.IsNullOrEmpty(securityPermissionsDeviceRow.IDTimeProfile))
                    {
                        newTimeProfileString = securityPermissionsDeviceRow.IDTimeProfile;
                    }
                    // When this is true it outranks the stored profile id in the combo selection
                    // below.
                    newTimeProfileDefaultComplete = securityPermissionsDeviceRow.IsDefaultTimeProfile;

                    // Get TimeBackward value and convert to ID
                    newTimeBackwardPartial = ConvertTimeBackwardIntToId(securityPermissionsDeviceRow.TimeBackward);

                    // Get PTZ priority value
                    if (securityAttributeName == "DEVICEPTZPRIORITY")
                    {
                        // For example, a Value of "50" yields 50. An unparsable Value, or overall
                        // security, yields _defaultPtzPriority, which the overall block below then
                        // replaces with _maxPtzPriority anyway.
                        if (!Int32.TryParse(securityPermissionsDeviceRow.Value, out newPtzPriorityPartial) || overallSecurityHasValue)
                        {
                            newPtzPriorityPartial = _defaultPtzPriority;
                        }
                    }
                    // Get Speak priority value
                    else if (securityAttributeName == "DEVICESPEAKPRIORITY")
                    {
                        // A parsable Value is converted to a speak priority id, and anything else
                        // falls back to the medium id.
                        if (Int32.TryParse(securityPermissionsDeviceRow.Value, out int speakPriorityValue))
                        {
                            newSpeakPriorityPartial = ConvertSpeakPriorityIntToId(speakPriorityValue);
                        }
                        else
                        {
                            newSpeakPriorityPartial = DeviceSpeakPriorityMediumId;
                        }
                    }
                }

                // overall security?
                if (overallSecurityHasValue)
                {
                    // These fixed values apply even when the device has no stored row. The null
                    // profile string combined with a false default flag makes the combo pick
                    // AlwaysTimeProfileId.
                    newTimeProfileDefaultComplete = false;
                    newTimeProfileString = null;
                    newPtzPriorityPartial = _maxPtzPriority;
                    newSpeakPriorityPartial = DeviceSpeakPriorityVeryHighId;
                    newTimeBackwardPartial = TimeBackwardNoRestrictionId;
                }

                // Go through all controls with tag and check data
                foreach (UltraTreeNode node in securityAttributeNode.Nodes)
                {
                    // Time profile combo
                    if (node.Tag is TimeProfileComboBox)
                    {
                        TimeProfileComboBox currentTimeProfileControl = (TimeProfileComboBox)node.Tag;
                        // Selection order is: the default flag, then an empty id gives Always,
                        // then the parsed Guid if the combo accepts it. Anything else gives
                        // Always.
                        if (newTimeProfileDefaultComplete)
                        {
                            currentTimeProfileControl.SetSelectedItem(DefaultTimeProfileId);
                        }
                        else if (String.IsNullOrEmpty(newTimeProfileString))
                        {
                            currentTimeProfileControl.SetSelectedItem(AlwaysTimeProfileId);
                        }
                        else
                        {
                            if (Guid.TryParse(newTimeProfileString, out newTimeProfileGuid))
                            {
                                if (!currentTimeProfileControl.SetSelectedItem(newTimeProfileGuid))
                                {
                                    currentTimeProfileControl.SetSelectedItem(AlwaysTimeProfileId);
                                }
                            }
                            else
                            {
                                currentTimeProfileControl.SetSelectedItem(AlwaysTimeProfileId);
                            }
                        }

                        // The Guid read back from the combo, not the stored string, is what gets
                        // recorded and compared. A stored id the combo rejects therefore compares
                        // as Always.
                        newTimeProfileGuid = (Guid)currentTimeProfileControl.GetValue(null);
                        newTimeComplete = true;

                        // Only a device with a stored row can set the reference value, so devices
                        // without rows never become the baseline.
                        if (guiFirstTimeProfileId == Guid.Empty
                            && securityPermissionsDeviceRow != null)
                        {
                            guiFirstTimeProfileId = newTimeProfileGuid;
                        }

                        if (selectedTimeProfileNode == null)
                        {
                            selectedTimeProfileNode = node;
                        }
                    }

                    // Time backward combo
                    if (node.Tag is TimeBackwardComboBox)
                    {
                        TimeBackwardComboBox currentTimeBackwardControl = (TimeBackwardComboBox)node.Tag;

                        // Any converted value outside this list of known time-backward ids makes
                        // the combo select the id converted from 0 instead.
                        if (newTimeBackwardPartial == TimeBackwardNoRestrictionId ||
                            newTimeBackwardPartial == TimeBackwardLast5MinutesId ||
                            newTimeBackwardPartial == TimeBackwardLast10MinutesId ||
                            newTimeBackwardPartial == TimeBackwardLast15MinutesId ||
                            newTimeBackwardPartial == TimeBackwardLast30MinutesId ||
                            newTimeBackwardPartial == TimeBackwardLast1HourId ||
                            newTimeBackwardPartial == TimeBackwardLast2HoursId ||
                            newTimeBackwardPartial == TimeBackwardLast4HoursId ||
                            newTimeBackwardPartial == TimeBackwardLast8HoursId ||
                            newTimeBackwardPartial == TimeBackwardLast1DayId ||
                            newTimeBackwardPartial == TimeBackwardLast2DaysId ||
                            newTimeBackwardPartial == TimeBackwardLast1WeekId ||
                            newTimeBackwardPartial == TimeBackwardLast2WeeksId ||
                            newTimeBackwardPartial == TimeBackwardLast30DaysId ||
                            newTimeBackwardPartial == TimeBackwardLast60DaysId ||
                            newTimeBackwardPartial == TimeBackwardLast90DaysId ||
                            newTimeBackwardPartial == TimeBackwardLast120DaysId ||
                            newTimeBackwardPartial == TimeBackwardLast180DaysId)
                        {
                            currentTimeBackwardControl.SetSelectedItem(newTimeBackwardPartial);
                        }
                        else
                        {
                            currentTimeBackwardControl.SetSelectedItem(ConvertTimeBackwardIntToId(0));
                        }
                        
                        newTimeBackwardComplete = true;
                        
                        if (firstTimeBackwardComplete == Guid.Empty
                            && securityPermissionsDeviceRow != null)
                        {
                            // Records the converted value itself, not what the combo ended up
                            // selecting.
                            firstTimeBackwardComplete = newTimeBackwardPartial;
                        }
                            
                        if (selectedTimeBackwardComboNode == null)
                        {
                            selectedTimeBackwardComboNode = node;
                        }
                    }

                    // PTZ priority text
                    if (node.Tag is PtzPriorityTextBox)
                    {
                        PtzPriorityTextBox currentPtzPriorityTextControl = (PtzPriorityTextBox)node.Tag;

                        // The value is set as it is, so -1 is passed when there is no row and
                        // overall security is off.
                        currentPtzPriorityTextControl.SetPartialValue(newPtzPriorityPartial);
                        
                        newPtzPriorityComplete = true;

                        // -1 also serves as the not-recorded marker, so a recorded value of -1
                        // leaves the slot open for the next device.
                        if (firstPtzPriorityComplete < 0
                            && securityPermissionsDeviceRow != null)
                        {
                            firstPtzPriorityComplete = newPtzPriorityPartial;
                        }
                            
                        if (selectedPtzPriorityTextNode == null)
                        {
                            selectedPtzPriorityTextNode = node;
                        }
                    }

                    // Speak priority combo
                    if (node.Tag is SpeakPriorityComboBox)
                    {
                        SpeakPriorityComboBox currentSpeakPriorityControl = (SpeakPriorityComboBox)node.Tag;

                        // Any value outside the five known speak priority ids selects the default
                        // speak priority instead.
                        if (newSpeakPriorityPartial == DeviceSpeakPriorityVeryLowId ||
                            newSpeakPriorityPartial == DeviceSpeakPriorityLowId ||
                            newSpeakPriorityPartial == DeviceSpeakPriorityMediumId ||
                            newSpeakPriorityPartial == DeviceSpeakPriorityHighId ||
                            newSpeakPriorityPartial == DeviceSpeakPriorityVeryHighId)
                        {
                            currentSpeakPriorityControl.SetSelectedItem(newSpeakPriorityPartial);
                        }
                        else
                        {
                            currentSpeakPriorityControl.SetSelectedItem(ConvertSpeakPriorityIntToId(DefaultSpeakPriority));
                        }
                        
                        newSpeakPriorityComplete = true;

                        if (firstSpeakPriorityComplete == Guid.Empty
                            && securityPermissionsDeviceRow != null)
                        {
                            firstSpeakPriorityComplete = newSpeakPriorityPartial;
                        }
                            
                        if (selectedSpeakPriorityComboNode == null)
                        {
                            selectedSpeakPriorityComboNode = node;
                        }
                    }

                    // Untagged nodes with children are treated as containers. The recursive call
                    // sits first in the &&, so it always runs, and its result can only clear
                    // boolCleanState.
                    if (node.Tag == null && node.Nodes.Count > 0)
                    {
                        // Recursive container search
                        boolCleanState = RenderCheckMarksNodes(node, securityAttributeName, device, securityAttributeId, 
                            timeProfileBased, timeBackwardBased, hasObject, 
                            ref selectedTimeProfileNode, ref selectedTimeBackwardComboNode, ref selectedPtzPriorityTextNode, ref selectedSpeakPriorityComboNode,
                            ref guiFirstTimeProfileId, ref firstTimeBackwardComplete, ref firstPtzPriorityComplete, ref firstSpeakPriorityComplete, overallSecurityHasValue) && boolCleanState;
                    }
                }
            }

            // Check if permission is checked in DB
            if (_permCache.AllDevices.TryGetValue(device.ID, out PermDevice deviceData))
            {
                // securityAttributeId here is the dictionary key passed by RenderCheckMarks,
                // checked against the attribute ids cached for this device.
                if (deviceData.Permissions.Contains(securityAttributeId))
                {
                    // Check empty controls against DB values
                    if (newTimeComplete && guiFirstTimeProfileId != newTimeProfileGuid)
                    {
                        boolCleanState = false;
                    }

                    if (newTimeBackwardComplete && firstTimeBackwardComplete != newTimeBackwardPartial)
                    {
                        boolCleanState = false;
                    }

                    if (newPtzPriorityComplete && firstPtzPriorityComplete != newPtzPriorityPartial)
                    {
                        boolCleanState = false;
                    }

                    if (newSpeakPriorityComplete && firstSpeakPriorityComplete != newSpeakPriorityPartial)
                    {
                        boolCleanState = false;
                    }
                }
                else
                {
                    // A device that lacks this attribute in the cache never counts as matching.
                    boolCleanState = false;
                }
            }
            else
            {
                // A device with no cached rows at all also never counts as matching.
                boolCleanState = false;
            }

            // Runs for every node visited, container nodes reached by recursion included.
            SetOverallSecurity(securityAttributeNode, securityAttributeId);

            return boolCleanState;
        }

        /// <summary>
        /// Sets the check state of each permission node of one video wall, view group or
        /// user-defined event for a role, in the Allow or Deny column chosen by actionType. A node
        /// is Checked when its unsaved change, or failing that its stored state, equals that
        /// column's state. A null object, another action type or a ManagementServer returns without
        /// changes, and any other object type throws ArgumentException.
        /// </summary>
        private void RenderCheckMarks(VmoObject vmoObject, Dictionary<string, UltraTreeNode> permissionNodes, VmoPermissionChanges unsavedPermissionData, CheckBoxActionType actionType, VideoOS.Management.VmoClient.Role role)
        {
            if (vmoObject == null) return;

            PermissionState newPermissionState;
            switch (actionType)
            {
                case CheckBoxActionType.Allow:
                    newPermissionState = PermissionState.Allow;
                    break;
                case CheckBoxActionType.Deny:
                    newPermissionState = PermissionState.Deny;
                    break;
                default:
                    return;
            }

            if (vmoObject is ManagementServer)
                return;

            VmoObjectPermissionChanges unsavedVmoObjectData = null;
            // Unsaved changes for this object, if there are any. For each node they take
            // precedence over the stored permission.
            if (unsavedPermissionData.ObjectChanges.ContainsKey(vmoObject))
            {
                unsavedVmoObjectData = unsavedPermissionData.ObjectChanges[vmoObject];
            }

            string timeProfileIdString = null;
            bool isDefaultTimeProfile = true;
            TimeProfilePermissionInfo fullTimeBasedSecurity = null;

            try
            {
                VideoWall videoWall = vmoObject as VideoWall;

                if (videoWall != null)
                {
                    // Stored permissions for the role's domain account, matched to nodes by
                    // node.Key.
                    VideoWallPermissionInfo[] pi = videoWall.EnumPermissions(role.DomainAccountName);

                    foreach (UltraTreeNode node in permissionNodes.Values)
                    {
                        // _permissionCheckedInDatabase holds (object id, action key, account) for
                        // each action stored as Allow, whatever actionType is. It is added to or
                        // removed from on every render.
                        bool hasPermissionState = PermissionHelper.TryGetPermissionState(pi, node.Key, out PermissionState state);
                        if (hasPermissionState && state == PermissionState.Allow)
                        {
                            if (!_permissionCheckedInDatabase.Contains((videoWall.Id, node.Key, role.DomainAccountName)))
                            {
                                _permissionCheckedInDatabase.Add((videoWall.Id, node.Key, role.DomainAccountName));
                            }
                        }
                        else if (_permissionCheckedInDatabase.Contains((videoWall.Id, node.Key, role.DomainAccountName)))
                        {
                            _permissionCheckedInDatabase.Remove((videoWall.Id, node.Key, role.DomainAccountName));
                        }

                        // node.Key must be a member name of VideoWallPermissionSetValue, because
                        // Enum.Parse throws ArgumentException otherwise.
                        string actionId = VideoWallPermissionSet.PermissionEnumToActionId(
                            (VideoWallPermissionSetValue)Enum.Parse(typeof(VideoWallPermissionSetValue), node.Key));

                        SetOverallSecurity(node, SecurityNamespaceIdentifier.SmartWall, actionId, true);

                        // A disabled node keeps its check state and only has its time-based nodes
                        // updated, with a null id and the default flag true.
                        if (node.Enabled)
                        {
                            timeProfileIdString = null;
                            isDefaultTimeProfile = true;

                            System.Windows.Forms.CheckState checkState = System.Windows.Forms.CheckState.Unchecked;
                            // An unsaved change for this key wins. The node is checked only if
                            // that change is for this column, and Operate or Playback then show
                            // the unsaved time profile when one was set.
                            if (unsavedVmoObjectData != null && unsavedVmoObjectData.Actions.ContainsKey(node.Key))
                            {
                                if (unsavedVmoObjectData.Actions[node.Key].PermissionState == newPermissionState)
                                {
                                    if (node.Key == "Operate" || node.Key == "Playback")
                                    {
                                        if (unsavedVmoObjectData.Actions[node.Key].TimeBasedSecurityChanges != null)
                                        {
                                            timeProfileIdString = unsavedVmoObjectData.Actions[node.Key].TimeBasedSecurityChanges.TimeProfileId;
                                            isDefaultTimeProfile = unsavedVmoObjectData.Actions[node.Key].TimeBasedSecurityChanges.IsDefaultTimeProfile;
                                        }
                                    }

                                    checkState = System.Windows.Forms.CheckState.Checked;
                                }
                            }
                            else if (hasPermissionState)
                            {
                                if (state == newPermissionState)
                                {
                                    if (node.Key == "Operate" || node.Key == "Playback")
                                    {
                                        // Time profile details are read only when
                                        // TimeControlledAccessRights is licensed. Otherwise the id
                                        // stays null and the default flag stays true.
                                        if (App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
                                        {
                                            VideoWallPermission currentPermission = GetVideoWallPermissionFor(node.Key);

                                            // The server is queried only for actions stored as
                                            // Allow. The last argument below passes that same fact
                                            // to GetTimeProfileInformation.
                                            if (_permissionCheckedInDatabase.Contains((videoWall.Id, node.Key, role.DomainAccountName)))
                                            {
                                                fullTimeBasedSecurity = videoWall.QueryTimeBasedSecurity(role.Id.ToString(), currentPermission);
                                            }

                                            GetTimeProfileInformation(fullTimeBasedSecurity, out timeProfileIdString, out isDefaultTimeProfile, _permissionCheckedInDatabase.Contains((videoWall.Id, node.Key, role.DomainAccountName)));
                                        }
                                    }

                                    checkState = System.Windows.Forms.CheckState.Checked;
                                }
                                else
                                {
                                    // If the stored state belongs to the other column, the node
                                    // stays unchecked and its time profile is cleared.
                                    isDefaultTimeProfile = true;
                                    timeProfileIdString = null;
                                }
                            }
                            else
                            {
                                isDefaultTimeProfile = true;
                                timeProfileIdString = null;
                            }
                            node.CheckedState = checkState;
                        }
                        else
                        {
                            timeProfileIdString = null;
                            isDefaultTimeProfile = true;
                        }
                        // Runs for every node, enabled or not, so the time-based child nodes
                        // follow the values chosen above.
                        UpdateTimeBasedNodes(node, timeProfileIdString, isDefaultTimeProfile);
                    }
                    return;
                }

                PublicViewGroup publicViewGroup = vmoObject as PublicViewGroup;

                if (publicViewGroup != null)
                {
                    // The private view group is not enumerated on the server. pi stays null and
                    // serverPermissionState stays false, which disables its enabled nodes below.
                    PublicViewGroupPermissionInfo[] pi = null;
                    bool serverPermissionState = false;
                    bool privateView = true;
                    if (publicViewGroup.Id != CommonIds.PrivateViewGroupId)
                    {
                        privateView = false;
                        serverPermissionState = true;
                        pi = publicViewGroup.EnumPermissions(role.DomainAccountName);
                    }

                    foreach (UltraTreeNode node in permissionNodes.Values)
                    {
                        string actionId = PublicViewGroupPermissionSet.PermissionEnumToActionId(
                            (PublicViewGroupPermissionSetValue)Enum.Parse(typeof(PublicViewGroupPermissionSetValue), node.Key));

                        SetOverallSecurity(node, SecurityNamespaceIdentifier.ViewGroup, actionId, true);

                        // Nodes that are already disabled are skipped entirely and keep their
                        // check state. View group nodes have no time-based nodes to update.
                        if (!node.Enabled)
                            continue;

                        System.Windows.Forms.CheckState checkState = System.Windows.Forms.CheckState.Unchecked;
                        node.Enabled = serverPermissionState;
                        // As for video walls, an unsaved change for this key decides the state
                        // before any stored permission does.
                        if (unsavedVmoObjectData != null && unsavedVmoObjectData.Actions.ContainsKey(node.Key))
                        {
                            if (unsavedVmoObjectData.Actions[node.Key].PermissionState == newPermissionState)
                                checkState = System.Windows.Forms.CheckState.Checked;
                        }
                        else
                        {
                            // For the private view group in the Allow column, Read and
                            // AddSmartWall show as checked with no stored permission behind them.
                            if (privateView && actionType == CheckBoxActionType.Allow
                                && (node.Key == PublicViewGroupPermissionSetValue.Read.ToString() || node.Key == PublicViewGroupPermissionSetValue.AddSmartWall.ToString()))
                            {
                                checkState = System.Windows.Forms.CheckState.Checked;
                            }
                            else if (PermissionHelper.TryGetPermissionState(pi, node.Key, out PermissionState state) && state == newPermissionState)
                            {
                                checkState = System.Windows.Forms.CheckState.Checked;
                            }
                        }
                        node.CheckedState = checkState;
                    }
                    return;
                }

                UserDefinedEvent userDefinedEvent = vmoObject as UserDefinedEvent;

                if (userDefinedEvent != null)
                {
                    // Follows the video wall pattern, with Trigger as the only key that has
                    // time-based settings.
                    UserDefinedEventPermissionInfo[] pi = userDefinedEvent.EnumPermissions(role.DomainAccountName);

                    foreach (UltraTreeNode node in permissionNodes.Values)
                    {
                        bool hasPermissionState = PermissionHelper.TryGetPermissionState(pi, node.Key, out PermissionState state);
                        if (hasPermissionState && state == PermissionState.Allow)
                        {
                            if (!_permissionCheckedInDatabase.Contains((userDefinedEvent.Id, node.Key, role.DomainAccountName)))
                            {
                                _permissionCheckedInDatabase.Add((userDefinedEvent.Id, node.Key, role.DomainAccountName));
                            }
                        }
                        else if (_permissionCheckedInDatabase.Contains((userDefinedEvent.Id, node.Key, role.DomainAccountName)))
                        {
                            _permissionCheckedInDatabase.Remove((userDefinedEvent.Id, node.Key, role.DomainAccountName));
                        }

                        string actionId = UserDefinedEventPermissionSet.PermissionEnumToActionId(
                            (UserDefinedEventPermissionSetValue)Enum.Parse(typeof(UserDefinedEventPermissionSetValue), node.Key));

                        SetOverallSecurity(node, SecurityNamespaceIdentifier.UserDefinedEvent, actionId, true);

                        if (node.Enabled)
                        {
                            timeProfileIdString = null;
                            // This branch starts with the default-profile flag false, and it stays
                            // false when the node is checked without time profile details.
                            isDefaultTimeProfile = false;

                            System.Windows.Forms.CheckState checkState = System.Windows.Forms.CheckState.Unchecked;
                            if (unsavedVmoObjectData != null && unsavedVmoObjectData.Actions.ContainsKey(node.Key))
                            {
                                if (unsavedVmoObjectData.Actions[node.Key].PermissionState == newPermissionState)
                                {
                                    if (node.Key == "Trigger")
                                    {
                                        if (unsavedVmoObjectData.Actions[node.Key].TimeBasedSecurityChanges != null)
                                        {
                                            timeProfileIdString = unsavedVmoObjectData.Actions[node.Key].TimeBasedSecurityChanges.TimeProfileId;
                                            isDefaultTimeProfile = unsavedVmoObjectData.Actions[node.Key].TimeBasedSecurityChanges.IsDefaultTimeProfile;
                                        }
                                    }

                                    checkState = System.Windows.Forms.CheckState.Checked;
                                }
                            }
                            else if (hasPermissionState)
                            {
                                if (state == newPermissionState)
                                {
                                    if (node.Key == "Trigger")
                                    {
                                        if (App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
                                        {
                                            if (_permissionCheckedInDatabase.Contains((userDefinedEvent.Id, node.Key, role.DomainAccountName)))
                                            {
                                                // Trigger is the permission whose time-based
                                                // security is queried, and only when it is stored as
                                                // Allow.
                                                fullTimeBasedSecurity = userDefinedEvent.QueryTimebasedSecurity(role.Id.ToString(), UserDefinedEventPermission.Trigger);
                                            }

                                            GetTimeProfileInformation(fullTimeBasedSecurity, out timeProfileIdString, out isDefaultTimeProfile, _permissionCheckedInDatabase.Contains((userDefinedEvent.Id, node.Key, role.DomainAccountName)));
                                        }
                                    }

                                    checkState = System.Windows.Forms.CheckState.Checked;
                                }
                                else
                                {
                                    // If the stored state belongs to the other column, the node
                                    // stays unchecked with its time profile cleared and the
                                    // default flag true.
                                    isDefaultTimeProfile = true;
                                    timeProfileIdString = null;
                                }
                            }
                            else
                            {
                                isDefaultTimeProfile = true;
                                timeProfileIdString = null;
                            }
                            node.CheckedState = checkState;
                        }
                        else
                        {
                            // Disabled nodes get a null id and a false default flag for their
                            // time-based nodes.
                            timeProfileIdString = null;
                            isDefaultTimeProfile = false;
                        }
                        UpdateTimeBasedNodes(node, timeProfileIdString, isDefaultTimeProfile);
                    }
                    return;
                }
            }
            catch (IdentityNotFoundException)
            {
                // Any IdentityNotFoundException from an enumeration or query above shows a
                // must-refresh warning. The nodes not reached yet are left as they were.
                Utils.ShowMessageAsWarning(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                                     Properties.AddInResources.MsgBoxMustRefresh, this);
                return;
            }
            // Reached only when vmoObject is none of the three handled types, since
            // ManagementServer has already returned.
            throw new ArgumentException("Unexpected vmo object type in RenderCheckMarks().");
        }

        /// <summary>
        /// Maps a node key to the video wall permission whose time-based security gets queried.
        /// Only "Operate" and "Playback" are accepted, and any other name throws
        /// InvalidOperationException. The caller above passes only those two keys.
        /// </summary>
        private static VideoWallPermission GetVideoWallPermissionFor(string permissionName)
        {
            VideoWallPermission permission;
            if (permissionName == "Operate")
            {
                permission = VideoWallPermission.Operate;
            }
            else
            {
                if (permissionName != "Playback")
                {
                    throw new InvalidOperationException();
                }
                permission = VideoWallPermission.Playback;
            }

            return permission;
        }
    }
}
