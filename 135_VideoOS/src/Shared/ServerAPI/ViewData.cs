/*
 * Defines the typed view configuration records built on ViewConfigurationBase. These are groups
 * with a description and timestamp, views with an optional list of items, and view items that can
 * read a smartClientId attribute from their XML. PersistedViewItemData overrides Xml to hide that
 * attribute, so its XML matches the stored form. Its SmartClientId still reads the original text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Configuration data for a (static) group of views (as configured by the user)
    /// </summary>
    public class GroupData : ViewConfigurationBase
    {
        /// <summary>
        /// User description of the group (optional)
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Timestamp for latest modification
        /// </summary>
        public DateTime LastModified { get; }

        /// <summary>
        /// Create a typed object with direct access to the Xml definition
        /// </summary>
        /// <param name="id">Identifier of group, should be unique</param>
        /// <param name="xml">Definition of the group</param>
        public GroupData(Guid id, string xml) : this(id, xml, string.Empty, DateTime.MinValue)
        { }

        /// <summary>
        /// Create a typed object with direct access to the Xml definition
        /// </summary>
        /// <param name="id">Identifier of group, should be unique</param>
        /// <param name="xml">Definition of the group</param>
        /// <param name="description">Group description</param>
        /// <param name="lastModified">Timestamp for latest modification</param>
        public GroupData(Guid id, string xml, string description, DateTime lastModified) : base(id, xml)
        {
            // The two-argument constructor routes here with an empty description and
            // DateTime.MinValue, so MinValue marks a group created without a timestamp.
            Description = description;
            LastModified = lastModified;
        }
    }

    /// <summary>
    /// Configuration data for a view (as configured by the user)
    /// </summary>
    public class ViewData : ViewConfigurationBase
    {
        /// <summary>
        /// Stays null when the two-argument constructor is used. A list passed in is kept by
        /// reference, not copied.
        /// </summary>
        private IList<ViewItemData> _viewItems;

        /// <summary>
        /// List of ViewItems within the View
        /// </summary>
        public IList<ViewItemData> ViewItems
        {
            get { return _viewItems; }
        }

        /// <summary>
        /// Create a typed object with direct access to the Xml definition
        /// </summary>
        /// <param name="id">Identifier of group, should be unique</param>
        /// <param name="xml">Definition of the group</param>
        public ViewData(Guid id, string xml) : base(id, xml)
        {
        }

        /// <summary>
        /// Create a typed object with direct access to the Xml definition
        /// and with List of ViewItems
        /// </summary>
        /// <param name="id">Identifier of group, should be unique</param>
        /// <param name="xml">Definition of the group</param>
        /// <param name="viewItems">ViewItems of the group</param>
        public ViewData(Guid id, string xml, IList<ViewItemData> viewItems) : base(id, xml)
        {
            _viewItems = viewItems;
        }
    }

    /// <summary>
    /// Configuration XML for item (as configured by the user)
    /// </summary>
    public class ViewItemData : ViewConfigurationBase
    {
        /// <summary>
        /// Matches a space, smartClientId=", a GUID in 8-4-4-4-12 hex form with optional braces,
        /// and the closing quote; the leading space is part of the match. Each instance builds its
        /// own Regex.
        /// </summary>
        private Regex _smartClientIdRegEx = new Regex
            (" smartClientId=\"(\\{{0,1}([0-9a-fA-F]){8}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){12}\\}{0,1})\"");

        /// <summary>
        /// Create a typed object with direct access to the Xml definition
        /// </summary>
        /// <param name="id">Identifier of group, should be unique</param>
        /// <param name="xml">Definition of the group</param>
        public ViewItemData(Guid id, string xml) : base(id, xml) { }

        /// <summary>
        /// Access to the regular expression used to identify smartClientIds in view configuration(.Xml)
        /// </summary>
        protected Regex SmartClientIdRegEx
        {
            get { return _smartClientIdRegEx; }
        }

        /// <summary>
        /// Expose unique SmartClientId for the Smart Client.
        /// </summary>
        public Guid SmartClientId
        {
            get 
            {
                Regex reg = _smartClientIdRegEx;
                // base.Xml calls ViewConfigurationBase's getter directly, so an override of Xml
                // such as PersistedViewItemData's does not hide the id from this lookup. Only the
                // first match is used.
                Match match = reg.Match(base.Xml);
                if (match.Success)
                {
                    // The match always begins with 16 characters: the space, smartClientId, = and
                    // the opening quote. Removing them and then the final quote leaves the GUID
                    // text. Example: ' smartClientId="{11111111-2222-3333-4444-555555555555}"'
                    // becomes '{11111111-2222-3333-4444-555555555555}', which the Guid constructor
                    // accepts with or without braces.
                    string smartClientId = match.Value.Remove(0, 16);
                    smartClientId = smartClientId.Remove(smartClientId.Length - 1, 1);
                    return new Guid(smartClientId);
                }
                // Guid.Empty stands for XML without a smartClientId attribute.
                return Guid.Empty;
            }
        }
    }

    /// <summary>
    /// Variation of collection item data that exposes the raw collection item XML with system configuration data added
    /// </summary>
    public class PersistedViewItemData : ViewItemData
    {
        /// <summary>
        /// Create a typed object with direct access to the original persisted Xml definition
        /// </summary>
        /// <param name="id">Identifier of collection item</param>
        /// <param name="xml">Definition of the collection item</param>
        public PersistedViewItemData(Guid id, string xml) : base(id, xml) { }

        /// <summary>
        /// Collection item Xml that is identical to the persisted xml format.
        /// This means that when persisting the collection item SmartClientId shold not be persisted.
        /// </summary>
        public override string Xml
        {
            get
            {
                // Uses the protected accessor, so it applies the same pattern as SmartClientId.
                Regex reg = SmartClientIdRegEx;
                Match match = reg.Match(base.Xml);
                if (match.Success)
                {
                    // Removes the whole matched text, leading space included, and leaves the rest
                    // of the XML untouched. Replace removes every identical occurrence of that
                    // text, not just the first. Example: <item smartClientId="{...}" x="1"/>
                    // becomes <item x="1"/>.
                    return base.Xml.Replace(match.Value, string.Empty);
                }
                // XML without the attribute is returned unchanged.
                return base.Xml;
            }
        }
    }
}
