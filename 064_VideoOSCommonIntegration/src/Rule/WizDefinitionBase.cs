using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Represents the in-memory instance of the rule defintion
    /// </summary>
    public abstract class WizDefinitionBase : IWizDefinition
    {
        public const string VariableInstanceIdText = "VariableInstanceId";

        public const string VariableIdText = "VariableId";

        public const string DeviceIdText = "DeviceId";

        public const string DeviceIdsText = "DeviceIds";

        /// <summary>
        /// Resource id of a Device Group or Server Group
        /// </summary>
        public const string DeviceGroupIdsText = "DeviceGroupIds";

        public const string SiteDeviceIdsText = "SiteDeviceIds";

        /// <summary>
        /// Resource id of an DRARIVEL item
        /// </summary>
        public const string DRARIVELItemsText = "Items";

        /// <summary>
        /// Resource id of a custom DRARIVEL item
        /// </summary>
        public const string DRARIVELItemsText2 = "Items2";

        /// <summary>
        /// Resource id of an DRARIVEL ItemGroup
        /// </summary>
        public const string DRARIVELItemGroupsText = "ItemGroups";

        /// <summary>
        /// Resource id of a custom DRARIVEL ItemGroup
        /// </summary>
        public const string DRARIVELItemGroupsText2 = "ItemGroups2";

        public const string PluginIdText = "PluginId";

        public const string PluginIdsText = "PluginIds";

        public const string VideoWallIdText = "VideoWallId";

        public const string MonitorIdText = "MonitorId";

        /// <summary>
        /// For Producer use only! Do not use in XML directly
        /// </summary>
        public const string PresetIdText = "PresetId";

        public const string ViewIdText = "ViewId";

        public const string LayoutIdText = "LayoutId";

        public const string PositionText = "Position";

        public const string FramerateText = "Framerate";

        public const string DelayText = "Delay";

        public const string StateText = "State";

        public const string TextText = "Text";

        public const string PriorityText = "Priority";

        public const string ArchiveIdsText = "ArchiveIds";

        public const string SiteIdText = "SiteId";

        public const string UserDefinedEventText = "UserDefinedEvent";

        public const string HeaderText = "Header";

        public const string DescriptionText = "Description";

        public const string TimeBeforeText = "TimeBefore";

        public const string TimeAfterText = "TimeAfter";

        /// <summary>
        /// Resource id of a TimeRange
        /// </summary>
        public const string TimeRangeText = "TimeRange";

        /// <summary>
        /// Resource id of Hardware (i.e. IDataBroker4 Item Type)
        /// </summary>
        public const string HardwareIdsText = "HardwareIds";

        /// <summary>
        /// Object with helper functions to be used while wiring up a 
        /// </summary>
        protected ISelection iSelection;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizDefinitionBase"/> class.
        /// </summary>
        public WizDefinitionBase()
        {
            // Arrays and strings start empty rather than null, so callers can read them before a
            // derived class fills them.
            SelectionText = string.Empty;
            DescriptionTextLines = new string[] { };
            DescriptionLink = new LinkParameter[] { };
            FunctionName = string.Empty;
            // Each instance gets a new Guid string, so two instances of the same definition never
            // share a UniqueId.
            UniqueId = Guid.NewGuid().ToString();
            Selected = false;
            ReadOnly = false;
            Hidden = false;
            HasCounterAction = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public virtual bool Selected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IWizDefinition"/> is readonly.
        /// </summary>
        /// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
        public bool ReadOnly { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IWizDefinition"/> is hiden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool Hidden { get; set; }

        /// <summary>
        /// Gets a value indicating whether [has counter action].
        /// </summary>
        /// <value><c>true</c> if [has counter action]; otherwise, <c>false</c>.</value>
        public bool HasCounterAction { get; protected set; }

        /// <summary>
        /// An internal unique identifier for this instance
        /// </summary>
        public string UniqueId { get; protected set; }

        /// <summary>
        /// The name ("uri" identifier) of the function
        /// </summary>
        public string FunctionName { get; protected set; }

        /// <summary>
        /// First text line of the definition
        /// </summary>
        public string SelectionText { get; protected set; }

        /// <summary>
        /// Additional lines of description of that function
        /// </summary>
        public string[] DescriptionTextLines { get; protected set; }

        /// <summary>
        /// The Links for which we allow picking in one of the description text fields
        /// </summary>
        public LinkParameter[] DescriptionLink { get; protected set; }

        /// <summary>
        /// Initializes the specified definition instance. Is being called on any selection change
        /// </summary>
        /// <param name="selection">The helper object</param>
        public virtual void Init(ISelection selection)
        {
            // This is only stored here. Derived classes that override Init must call the base to
            // get iSelection set.
            iSelection = selection;
        }

        /// <summary>
        /// Called prior to showing the picker object in the rule wizard
        /// </summary>
        /// <param name="linkId">The link id of the selected link</param>
        public virtual void SelectionChanged(string linkId)
        {
        }

        /// <summary>
        /// Overwrite this function to implement own validation logic. Validation code has to call
        /// RuleManager.RuleManager.SetWizardValidationState(errorString); in case of validation errors
        /// </summary>
        /// <returns>True if validation really needed. Only return false if you really tread as valid!</returns>
        /// <remarks>idea is to use the return additional to the ones in the linkparameters, so that you can have validations outside of the linkparameters. (in other places of the selection text)</remarks>
        public virtual bool Validate(out string errorString)
        {
            // By default there is no error and the definition counts as valid.
            errorString = null;
            return true;
        }

        /// <summary>
        /// Creates the XML containing the rule definition as XML
        /// </summary>
        /// <returns>XML string</returns>
        public virtual string GetXml()
        {
            // The base produces no XML. Derived definitions must override this to contribute any.
            return "";
        }

        /// <summary>
        /// Forwarding function to pass the xml to the SetXmlDataLambda
        /// </summary>
        /// <param name="xml">Xml string</param>
        /// <returns></returns>
        /// <remarks>The xml is actualy contained in _rule.RuleConfiguration, but if one would decide to keep a copy of the
        /// xml in the class instance, just overload this function and use it to updat the local copy</remarks>
        public virtual bool SetXml(string xml)
        {
            // The base keeps no copy of the xml and always reports success.
            return true;
        }
    }
}
