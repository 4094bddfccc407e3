/*
 * Builds the permission tree shown for a role. FillSecurityTreeLocal reads security attribute rows
 * from a SecurityManager's dataset, filtered by parent attribute and security type and ordered by
 * DisplayOrder. For each row it adds a labelled tree node, then recurses into that node for its
 * children. Attributes tied to unlicensed features are left out. Time-based attributes get child
 * editor nodes with time-profile or time-backward combos, and PTZ and speak priority get value
 * editors. The idList table it fills ends up holding only attributes without child attributes.
 * GetRelatedTimeProfileId looks up a role's default time profile and falls back to
 * AlwaysTimeProfileId when the role has none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.VmoClient;

using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
    {
        private readonly string healthcareTabName = "ultraTabPageControlHealthcare";

        private List<string> _drarivelTabKeys = new List<string>();
        private Guid _newManagementClientProfileRelationId = Guid.Empty;
        private Guid _newClientProfileRelationId = Guid.Empty;
        private Guid _newTimeProfileRelationId = Guid.Empty;
        private KeyValuePair<Guid, string> _newRetentionOption = new KeyValuePair<Guid, string>(Guid.Empty, string.Empty);

        private List<string> _loadedTabs = new List<string>();

        private PermCache _permCache = new PermCache();
        private Hashtable _activeDeviceSecurityItems = new Hashtable();

        private VmoPermissionSettings _vmoSettingsToDisplay = new VmoPermissionSettings();

        /// <summary>
        /// Pending permission changes are kept in one separate change set each for user-defined
        /// events, video walls and view groups, rather than in one shared collection.
        /// </summary>
        private VmoPermissionChanges _unsavedUserDefinedEventData = new VmoPermissionChanges();
        private VmoPermissionChanges _unsavedVideoWallData = new VmoPermissionChanges();
        private VmoPermissionChanges _unsavedViewGroupData = new VmoPermissionChanges();
        private List<Guid> _changedSitesPermission = new List<Guid>();

        private Hashtable _activeMatrixSecurityItems = new Hashtable();

        /// <summary>
        /// Created during field initialization from StaticApp.App.VmoClient.ManagementServer, so
        /// that application object and its management server must already be set up before any
        /// UserControlRoles is constructed.
        /// </summary>
        private ClientRetentionOptionRoleRelationCollection _retentionOptionRoleRelationsClient = new ClientRetentionOptionRoleRelationCollection(StaticApp.App.VmoClient.ManagementServer);
        private KeyValuePair<Guid, string> _defaultRetentionOption = new KeyValuePair<Guid, string>(Guid.Empty, string.Empty);

        /// <summary>
        /// InitializeComponent runs first so the designer-created controls exist before the two
        /// setup calls that follow work with them.
        /// </summary>
        public UserControlRoles()
        {
            InitializeComponent();
            AddDrarivelTabs();
            PostInitializeExternalIdpTab();
        }

        #region Private Methods

        #region PTZ

        /// <summary>
        /// Adds one level of child nodes under node for the given security type and recurses into
        /// each one, so a single call on a root node with a null Tag builds the whole subtree. A
        /// non-null Tag must be the DataRowView that this method stored on the node. Each added
        /// node is also entered in idList under its attribute ID.
        /// </summary>
        private void FillSecurityTreeLocal(SecurityManager manager, UltraTreeNode node, string type, Hashtable idList)
        {
            // Sorting on DisplayOrder fixes the sibling order, because nodes are appended in the
            // order the view returns them.
            var searchView = new DataView(manager.DataSet.SecurityAttributes) {Sort = "DisplayOrder ASC"};
            if (node.Tag == null)
            {
                // A node without a Tag is treated as the root, so only rows whose parent name is
                // empty or null are picked. The type is written into the filter expression with
                // invariant culture.
                searchView.RowFilter = string.Format(CultureInfo.InvariantCulture, "(ParentSecurityAttributeName='' OR ParentSecurityAttributeName IS NULL) AND SecurityType='{0}'", type);
            }
            else
            {
                // The parent's ID comes from the row view stored in Tag when the parent was
                // created one recursion level up.
                string attributeId = (string)((DataRowView)node.Tag)["SecurityAttributeID"];
                searchView.RowFilter = string.Format(CultureInfo.InvariantCulture, "ParentSecurityAttributeName='{0}' AND SecurityType='{1}'", attributeId, type);
                // A node that turns out to have children becomes expand-only and is dropped from
                // idList. For example, parent A is added to idList by its own level; when this
                // call finds child B, it removes A and later adds B, so only leaf attributes
                // remain.
                if (searchView.Count > 0)
                {
                    node.Override.NodeStyle = NodeStyle.ExpandOnly;
                    idList.Remove(attributeId);
                }
            }

            // The licence is checked once per call, so every recursion level checks it again.
            var isTimeControlLicensed = StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights");

            for (int i = 0; i < searchView.Count; i++)
            {
                bool timeProfileBased = (bool)searchView[i]["TimeProfileBased"];
                bool timeBackwardBased = (bool)searchView[i]["TimeBackwardBased"];
                bool hasObject = (bool)searchView[i]["HasObject"];

                string securityAttributeId = (string)searchView[i]["SecurityAttributeID"];
                string resourceName = securityAttributeId;
                // Only attributes that are time-profile based but not time-backward based switch
                // to another text when time control is unlicensed. An attribute ID X then looks up
                // the resource key "X_NoTimeProfile" instead of "X".
                if (timeProfileBased && !timeBackwardBased && !isTimeControlLicensed)
                {
                    resourceName += "_NoTimeProfile";
                }
                // The lookup may return null for a missing key. The two steps below can still
                // replace the text.
                var value = SecurityAttributesResources.ResourceManager.GetString(resourceName);

                LegacySecurityAttributeMapper mapper = new LegacySecurityAttributeMapper();
                // When a legacy mapping exists and the overall security permissions for its
                // namespace contain the same action, that permission's DisplayName wins over the
                // resource text.
                LegacySecurityActionInformation actionInfo = mapper.GetSecurityActionInformation(securityAttributeId);
                if (actionInfo != null)
                {
                    var overallSecurityPermissions = OverallSecurityCache.GetOverallSecurityPermissions(actionInfo.NamespaceId.ToString());
                    var permissionInfo = overallSecurityPermissions.FirstOrDefault(f => f.ActionId.Equals(actionInfo.SecurityAction));
                    if (permissionInfo != null)
                    {
                        value = permissionInfo.DisplayName;
                    }
                }

                // The row's Name column is the last fallback, used when neither lookup produced
                // text.
                if (string.IsNullOrEmpty(value))
                {
                    value = searchView[i]["Name"].ToString();
                }

                // The label text can hold placeholders, which are swapped for the branded client
                // and matrix application names.
                value = value.Replace("{OemClientName}", OemResources.Instance.SmartClient.ClientName);
                value = value.Replace("{MatrixApplicationName}", OemResources.Instance.Manager.MatrixApplicationName);

                // The licence checks come before any node is created. A skipped attribute is
                // therefore neither added to the tree nor to idList, and the method does not
                // recurse into it, so its whole subtree disappears.
                if (!_isEvidenceLockLicensed && (securityAttributeId == "DEVICEMARKEDDATA" || securityAttributeId == "DEVICEMICMARKEDDATA" || securityAttributeId == "DEVICESPEAKERMARKEDDATA" || securityAttributeId == "DEVICEMETADATAMARKEDDATA"))
                {
                    continue;
                }
                if (!_isBookmarkLicensed && (securityAttributeId == "DEVICEBOOKMARK" || securityAttributeId == "DEVICEMICBOOKMARK" || securityAttributeId == "DEVICESPEAKERBOOKMARK"))
                {
                    continue;
                }
                if (!_isRestrictedMediaLicensed && (securityAttributeId == "DEVICERESTRICTIONS" || securityAttributeId == "DEVICELIVEVIEWRESTRICTED" || securityAttributeId == "DEVICERECORDEDBROWSERESTRICTED" ||
                    securityAttributeId == "DEVICEMICRESTRICTIONS" || securityAttributeId == "DEVICEMICLIVEVIEWRESTRICTED" || securityAttributeId == "DEVICEMICRECORDEDBROWSERESTRICTED" ||
                    securityAttributeId == "DEVICESPEAKERRESTRICTIONS" || securityAttributeId == "DEVICESPEAKERLIVEVIEWRESTRICTED" || securityAttributeId == "DEVICESPEAKERRECORDEDBROWSERESTRICTED" ||
                    securityAttributeId == "DEVICEMETADATARESTRICTIONS" || securityAttributeId == "DEVICEMETADATALIVEVIEWRESTRICTED" || securityAttributeId == "DEVICEMETADATARECORDEDBROWSERESTRICTED"))
                {
                    continue;
                }
                if (!_isExtendedPtzLicensed && (securityAttributeId == "DEVICEPTZRESERVESESSION" || securityAttributeId == "DEVICEPTZRELEASESESSION"))
                {
                    continue;
                }

                UltraTreeNode treeNode = new UltraTreeNode(securityAttributeId, value);
                // The client-login attribute is made expand-only even when it has no child
                // attributes.
                if (securityAttributeId == "APPLICATIONACCESSCLIENTLOGIN")
                {
                    treeNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                }
                // The stored row view is what the recursive call at the end reads to find this
                // node's children.
                treeNode.Tag = searchView[i];
                node.Nodes.Add(treeNode);
                // Hashtable.Add throws ArgumentException if the same attribute ID is already
                // present in idList.
                idList.Add(securityAttributeId, treeNode);

                // These starting values give an open range from 0 up. They are only changed for
                // the two priority attributes below.
                int defaultValue = 0;
                int minValue = 0;
                int maxValue = int.MaxValue;

                // Any exception in this block is swallowed, and the values keep whatever was
                // assigned before the failure. For example, if the XML lacks minvalue,
                // defaultValue keeps its parsed value, minValue stays 1, maxValue stays
                // _maxPtzPriority, and the clamping lines are skipped.
                try
                {
                    // Time-backward attributes keep the open 0 to int.MaxValue range, even if
                    // their ID would match one of the priority branches.
                    if (timeBackwardBased)
                    {
                        defaultValue = 0;
                        minValue = 0;
                        maxValue = int.MaxValue;
                    }
                    else if (securityAttributeId == "DEVICEPTZPRIORITY")
                    {
                        // These values come from the control's PTZ priority settings and apply
                        // unless the row carries an XML definition.
                        defaultValue = _defaultPtzPriority;
                        minValue = 1;
                        maxValue = _maxPtzPriority;

                        //Possible Overrides defined in XML
                        if (hasObject)
                        {
                            // The definition is read only for rows flagged HasObject, and an empty
                            // or null definition keeps the defaults.
                            string definition = (string)searchView[i]["Definition"];
                            if (!string.IsNullOrEmpty(definition))
                            {
                                XmlDocument doc = new XmlDocument();
                                // A null resolver stops external entities or DTDs from being
                                // fetched while the definition loads.
                                doc.XmlResolver = null;
                                doc.LoadXml(definition);

                                // The definition is parsed again as an XElement so LINQ can be
                                // used. Single throws unless exactly one data/defaultvalue,
                                // minvalue and maxvalue element exists, and int.Parse throws on
                                // non-numeric text. Both cases land in the catch.
                                XElement xd = XElement.Parse(doc.OuterXml);

                                defaultValue = int.Parse(xd.Elements("data").Elements("defaultvalue").Select(c => c.Value).Single(), CultureInfo.InvariantCulture);

                                minValue = int.Parse(xd.Elements("data").Elements("minvalue").Select(c => c.Value).Single(), CultureInfo.InvariantCulture);
                                maxValue = int.Parse(xd.Elements("data").Elements("maxvalue").Select(c => c.Value).Single(), CultureInfo.InvariantCulture);
                            }
                        }

                        //We only support values up to _MaxPtzPriority
                        maxValue = maxValue > _maxPtzPriority ? _maxPtzPriority : maxValue;
                        // All three values are capped at _maxPtzPriority but never raised. If the
                        // cap were 100, an XML maxvalue of 500 becomes 100, while a minvalue of 0
                        // stays 0.
                        defaultValue = defaultValue > _maxPtzPriority ? _maxPtzPriority : defaultValue;
                        minValue = minValue > _maxPtzPriority ? _maxPtzPriority : minValue;
                    }
                    else if (securityAttributeId == "DEVICESPEAKPRIORITY")
                    {
                        // Speak priority uses a fixed range of 1 to 32000, with the class default
                        // as its starting value.
                        defaultValue = UserControlRoles.DefaultSpeakPriority;
                        minValue = 1;
                        maxValue = 32000;
                    }
                }
                catch
                {
                    //Not critical
                }

                // Time-based attributes get editor child nodes built before the recursion. These
                // children sit in front of any child attributes, which are added afterwards by the
                // recursive call.
                if (timeProfileBased || timeBackwardBased)
                {
                    // An attribute that is both time-profile and time-backward based gets two
                    // grouping nodes, each holding one editor. The group keys are fresh Guids so
                    // they cannot clash with attribute-ID keys.
                    if (timeProfileBased && timeBackwardBased)
                    {
                        //Setup the two groups
                        UltraTreeNode tNode = new UltraTreeNode(Guid.NewGuid().ToString(), AddInResources.UserRolesTimeProfileHeader);
                        tNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                        UltraTreeNode timeNode = new UltraTreeNode(Guid.NewGuid().ToString(), AddInResources.UserRolesTimeBackwardsHeader);
                        timeNode.Override.NodeStyle = NodeStyle.ExpandOnly;

                        //Do TimeProfile stuffs
                        var timeProfileItems = new List<ValueListItem> { new ValueListItem(DefaultTimeProfileId, AddInResources.UserRolesDefaultTimeProfile) };
                        if (isTimeControlLicensed)
                        {
                            timeProfileItems.Add(new ValueListItem(AlwaysTimeProfileId, AddInResources.UserRolesAlwaysTimeProfile));
                            foreach (TimeProfile timeProfile in App.VmoClient.ManagementServer.TimeProfiles)
                            {
                                timeProfileItems.Add(new ValueListItem(timeProfile.Id, timeProfile.Name));
                            }
                        }

                        // The combo is tied to the attribute node, and the editor node's label
                        // starts as the combo's display text.
                        TimeProfileComboBox tpcb = new TimeProfileComboBox(timeProfileItems, treeNode);
                        UltraTreeNode tpNode = new UltraTreeNode(Guid.NewGuid().ToString(), tpcb.GetDisplayText());
                        tpNode.Override.UseEditor = DefaultableBoolean.True;
                        tpNode.Override.ShowEditorButtons = ShowEditorButtons.ForSelectedNodeOnly;
                        tpNode.Override.LabelEdit = DefaultableBoolean.True;
                        tpNode.Override.Editor = new EditorWithCombo(tpcb);
                        tpNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                        tpNode.Tag = tpcb;
                        // Like every editor node built here, this one starts disabled.
                        tpNode.Enabled = false;
                        tNode.Nodes.Add(tpNode);

                        // Without the licence only the time-profile group is hidden; the
                        // time-backward group next to it stays visible.
                        tNode.Visible = isTimeControlLicensed;

                        //Do TimeBackward stuff
                        var timeBackwardItems = new List<ValueListItem>
                                                    {
                                                        new ValueListItem(TimeBackwardNoRestrictionId, AddInResources.UserRolesNoRestriction),
                                                        new ValueListItem(TimeBackwardLast5MinutesId, AddInResources.UserRolesLast5Minutes),
                                                        new ValueListItem(TimeBackwardLast10MinutesId, AddInResources.UserRolesLast10Minutes),
                                                        new ValueListItem(TimeBackwardLast15MinutesId, AddInResources.UserRolesLast15Minutes),
                                                        new ValueListItem(TimeBackwardLast30MinutesId, AddInResources.UserRolesLast30Minutes),
                                                        new ValueListItem(TimeBackwardLast1HourId, AddInResources.UserRolesLast1Hour),
                                                        new ValueListItem(TimeBackwardLast2HoursId, AddInResources.UserRolesLast2Hours),
                                                        new ValueListItem(TimeBackwardLast4HoursId, AddInResources.UserRolesLast4Hours),
                                                        new ValueListItem(TimeBackwardLast8HoursId, AddInResources.UserRolesLast8Hours),
                                                        new ValueListItem(TimeBackwardLast1DayId, AddInResources.UserRolesLast1Day),
                                                        new ValueListItem(TimeBackwardLast2DaysId, AddInResources.UserRolesLast2Days),
                                                        new ValueListItem(TimeBackwardLast1WeekId, AddInResources.UserRolesLast1Week),
                                                        new ValueListItem(TimeBackwardLast2WeeksId, AddInResources.UserRolesLast2Weeks),
                                                        new ValueListItem(TimeBackwardLast30DaysId, AddInResources.UserRolesLast30Days),
                                                        new ValueListItem(TimeBackwardLast60DaysId, AddInResources.UserRolesLast60Days),
                                                        new ValueListItem(TimeBackwardLast90DaysId, AddInResources.UserRolesLast90Days),
                                                        new ValueListItem(TimeBackwardLast120DaysId, AddInResources.UserRolesLast120Days),
                                                        new ValueListItem(TimeBackwardLast180DaysId, AddInResources.UserRolesLast180Days)
                                                    };

                        // The time-backward choices run from no restriction through fixed windows
                        // from 5 minutes up to 180 days, with the same list in both branches.
                        TimeBackwardComboBox backwardComboBox = new TimeBackwardComboBox(timeBackwardItems, treeNode);
                        UltraTreeNode backwardNode = new UltraTreeNode(Guid.NewGuid().ToString(), backwardComboBox.GetDisplayText());
                        backwardNode.Override.UseEditor = DefaultableBoolean.True;
                        backwardNode.Override.ShowEditorButtons = ShowEditorButtons.ForSelectedNodeOnly;
                        backwardNode.Override.LabelEdit = DefaultableBoolean.True;
                        backwardNode.Override.Editor = new EditorWithCombo(backwardComboBox);
                        backwardNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                        backwardNode.Tag = backwardComboBox;
                        backwardNode.Enabled = false;
                        timeNode.Nodes.Add(backwardNode);

                        treeNode.Nodes.Add(tNode);
                        treeNode.Nodes.Add(timeNode);
                    }
                    else if (timeProfileBased)
                    {
                        // This branch builds the same time-profile choices as above, but the
                        // editor node hangs directly under the attribute node without a grouping
                        // node.
                        var timeProfileItems = new List<ValueListItem> { new ValueListItem(DefaultTimeProfileId, AddInResources.UserRolesDefaultTimeProfile) };
                        if (isTimeControlLicensed)
                        {
                            timeProfileItems.Add(new ValueListItem(AlwaysTimeProfileId, AddInResources.UserRolesAlwaysTimeProfile));

                            foreach (TimeProfile timeProfile in App.VmoClient.ManagementServer.TimeProfiles)
                            {
                                timeProfileItems.Add(new ValueListItem(timeProfile.Id, timeProfile.Name));
                            }
                        }

                        TimeProfileComboBox tpComboBox = new TimeProfileComboBox(timeProfileItems, treeNode);
                        UltraTreeNode tpNode = new UltraTreeNode(Guid.NewGuid().ToString(), tpComboBox.GetDisplayText());
                        tpNode.Override.UseEditor = DefaultableBoolean.True;
                        tpNode.Override.ShowEditorButtons = ShowEditorButtons.ForSelectedNodeOnly;
                        tpNode.Override.LabelEdit = DefaultableBoolean.True;
                        tpNode.Override.Editor = new EditorWithCombo(tpComboBox);
                        tpNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                        tpNode.Tag = tpComboBox;
                        treeNode.Nodes.Add(tpNode);
                        tpNode.Enabled = false;
                        // The editor stays visible without the licence only for the client-login
                        // attribute. Its combo then offers just the default time profile entry.
                        tpNode.Visible = isTimeControlLicensed || securityAttributeId == "APPLICATIONACCESSCLIENTLOGIN";
                    }
                    else if (timeBackwardBased)
                    {
                        var timeBackwardItems = new List<ValueListItem>
                                                    {
                                                        new ValueListItem(TimeBackwardNoRestrictionId, AddInResources.UserRolesNoRestriction),
                                                        new ValueListItem(TimeBackwardLast5MinutesId, AddInResources.UserRolesLast5Minutes),
                                                        new ValueListItem(TimeBackwardLast10MinutesId, AddInResources.UserRolesLast10Minutes),
                                                        new ValueListItem(TimeBackwardLast15MinutesId, AddInResources.UserRolesLast15Minutes),
                                                        new ValueListItem(TimeBackwardLast30MinutesId, AddInResources.UserRolesLast30Minutes),
                                                        new ValueListItem(TimeBackwardLast1HourId, AddInResources.UserRolesLast1Hour),
                                                        new ValueListItem(TimeBackwardLast2HoursId, AddInResources.UserRolesLast2Hours),
                                                        new ValueListItem(TimeBackwardLast4HoursId, AddInResources.UserRolesLast4Hours),
                                                        new ValueListItem(TimeBackwardLast8HoursId, AddInResources.UserRolesLast8Hours),
                                                        new ValueListItem(TimeBackwardLast1DayId, AddInResources.UserRolesLast1Day),
                                                        new ValueListItem(TimeBackwardLast2DaysId, AddInResources.UserRolesLast2Days),
                                                        new ValueListItem(TimeBackwardLast1WeekId, AddInResources.UserRolesLast1Week),
                                                        new ValueListItem(TimeBackwardLast2WeeksId, AddInResources.UserRolesLast2Weeks),
                                                        new ValueListItem(TimeBackwardLast30DaysId, AddInResources.UserRolesLast30Days),
                                                        new ValueListItem(TimeBackwardLast60DaysId, AddInResources.UserRolesLast60Days),
                                                        new ValueListItem(TimeBackwardLast90DaysId, AddInResources.UserRolesLast90Days),
                                                        new ValueListItem(TimeBackwardLast120DaysId, AddInResources.UserRolesLast120Days),
                                                        new ValueListItem(TimeBackwardLast180DaysId, AddInResources.UserRolesLast180Days)
                                                    };

                        // This branch handles time-backward-only attributes; their editor is added
                        // directly under the attribute node and is never hidden.
                        TimeBackwardComboBox tbComboBox = new TimeBackwardComboBox(timeBackwardItems, treeNode);
                        UltraTreeNode tbNode = new UltraTreeNode(Guid.NewGuid().ToString(), tbComboBox.GetDisplayText());
                        tbNode.Override.UseEditor = DefaultableBoolean.True;
                        tbNode.Override.ShowEditorButtons = ShowEditorButtons.ForSelectedNodeOnly;
                        tbNode.Override.LabelEdit = DefaultableBoolean.True;
                        tbNode.Override.Editor = new EditorWithCombo(tbComboBox);
                        tbNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                        tbNode.Tag = tbComboBox;
                        treeNode.Nodes.Add(tbNode);
                        tbNode.Enabled = false;
                    }
                }

                // Rows flagged HasObject may carry an extra value editor, but only the two
                // priority attributes get one here.
                if (hasObject)
                {
                    //PTZ Priority
                    if (securityAttributeId == "DEVICEPTZPRIORITY")
                    {
                        // The text box receives the default twice, followed by the minimum and
                        // maximum worked out in the try block above. The node label is the box's
                        // partial value formatted in the current culture.
                        PtzPriorityTextBox priorityTextBox = new PtzPriorityTextBox(treeNode, defaultValue, defaultValue, minValue, maxValue);
                        UltraTreeNode ptzNode = new UltraTreeNode(Guid.NewGuid().ToString(), priorityTextBox.GetPartialValue().ToString(CultureInfo.CurrentCulture));
                        ptzNode.Override.UseEditor = DefaultableBoolean.True;
                        ptzNode.Override.ShowEditorButtons = ShowEditorButtons.ForSelectedNodeOnly;
                        ptzNode.Override.LabelEdit = DefaultableBoolean.True;
                        // PTZ priority uses a free-text editor, while every other editor in this
                        // method uses a combo.
                        ptzNode.Override.Editor = new EditorWithText(priorityTextBox);
                        ptzNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                        ptzNode.Tag = priorityTextBox;
                        treeNode.Nodes.Add(ptzNode);
                        ptzNode.Enabled = false;
                    }
                    else if (securityAttributeId == "DEVICESPEAKPRIORITY")
                    {
                        // Speak priority is edited as five named levels from very low to very
                        // high, not as a number, even though the range above is 1 to 32000.
                        var speakPriorityItems = new List<ValueListItem>();

                        speakPriorityItems.Add(new ValueListItem(DeviceSpeakPriorityVeryLowId, AddInResources.UserRolesVeryLow));
                        speakPriorityItems.Add(new ValueListItem(DeviceSpeakPriorityLowId, AddInResources.UserRolesLow));
                        speakPriorityItems.Add(new ValueListItem(DeviceSpeakPriorityMediumId, AddInResources.UserRolesMedium));
                        speakPriorityItems.Add(new ValueListItem(DeviceSpeakPriorityHighId, AddInResources.UserRolesHigh));
                        speakPriorityItems.Add(new ValueListItem(DeviceSpeakPriorityVeryHighId, AddInResources.UserRolesVeryHigh));

                        var speakPriorityComboBox = new SpeakPriorityComboBox(speakPriorityItems, treeNode);
                        // The initial selection is the class default speak priority converted to
                        // its level ID.
                        speakPriorityComboBox.SetSelectedItem(ConvertSpeakPriorityIntToId(UserControlRoles.DefaultSpeakPriority));
                        var speakPriorityNode = new UltraTreeNode(Guid.NewGuid().ToString(), speakPriorityComboBox.GetDisplayText());
                        speakPriorityNode.Override.UseEditor = DefaultableBoolean.True;
                        speakPriorityNode.Override.ShowEditorButtons = ShowEditorButtons.ForSelectedNodeOnly;
                        speakPriorityNode.Override.LabelEdit = DefaultableBoolean.True;
                        speakPriorityNode.Override.Editor = new EditorWithCombo(speakPriorityComboBox);
                        speakPriorityNode.Override.NodeStyle = NodeStyle.ExpandOnly;
                        speakPriorityNode.Tag = speakPriorityComboBox;
                        treeNode.Nodes.Add(speakPriorityNode);
                        speakPriorityNode.Enabled = false;
                    }
                }

                // The recursion runs only after this node's editor children are attached. It stops
                // when no row names this attribute as its parent.
                FillSecurityTreeLocal(manager, treeNode, type, idList);
            }
        }

        #endregion

        /// <summary>
        /// Returns the role's default time profile ID, or AlwaysTimeProfileId when the role has no
        /// default relation row.
        /// </summary>
        private Guid GetRelatedTimeProfileId(Guid roleId)
        {
            SecurityDataSet.TimeProfileDefaultRoleRelationRow row = GetDefaultTimeProfileRow(roleId);
            if (row == null)
                return AlwaysTimeProfileId;

            // The relation stores the profile ID as a string, and the Guid constructor throws
            // FormatException if it is not a valid Guid.
            return new Guid(row.IDTimeProfile);
        }

        /// <summary>
        /// Scans the default time profile relations of securityManagerByRole in row order and
        /// returns the first row for the role, or null if none matches.
        /// </summary>
        private SecurityDataSet.TimeProfileDefaultRoleRelationRow GetDefaultTimeProfileRow(Guid roleId)
        {
            foreach (SecurityDataSet.TimeProfileDefaultRoleRelationRow row in securityManagerByRole.DataSet.TimeProfileDefaultRoleRelation.Rows)
            {
                // The role ID is stored as a string, so the comparison ignores case. An uppercase
                // stored ID therefore still matches Guid.ToString's lowercase output.
                if (String.Compare(row.IDRole, roleId.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    return row;
            }

            return null;
        }
        #endregion
    }
}
