/*
 * Builds the Configuration API Property descriptors for views, layouts and view items. Each
 * factory wraps one value in a Property with fixed metadata: value type, settability, a display
 * name from the resource table, a translation id, default UI importance and a sort key. The key
 * constants give callers the same names to read the values back by. Most properties share SortKey
 * 100, so among them the order falls back to whatever the consumer does with equal keys. The one
 * exception is the member-selection enum, which uses SortKey 1 so that it sorts ahead of them.
 */
using System;
using System.Collections.Generic;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class ViewPropertyDefinition
    {
        /// <summary>
        /// Property keys. The factories below pass these strings as the Property name, so code that
        /// reads a value back from an item's properties must use the same constant.
        /// </summary>
        public const string ShortcutKey = "Shortcut";
        public const string ViewLayoutTypeKey = "ViewLayoutType";
        public const string LayoutViewItemsKey = "LayoutViewItems";
        public const string LayoutIconKey = "LayoutIcon";
        public const string LayoutCustomIdKey = "LayoutCustomId";
        public const string ViewItemPositionKey = "ViewItemPosition";
        public const string ViewItemDefinitionXmlKey = "ViewItemDefinitionXml";
        public const string ClientIdKey = "ClientId";
        public const string ViewItemIdKey = "ViewItemId";
        public const string ViewToApplyKey = "ViewToApply";

        /// <summary>
        /// The position travels as a string but is declared as "Int" and not settable. Clients
        /// therefore see it as a read-only number and cannot move a view item by editing it.
        /// </summary>
        public static Property GetViewItemPositionProperty(string position)
        {
            return new Property(ViewItemPositionKey, position)
                {
                    ValueType = "Int",
                    IsSettable = false,
                    DisplayName = ConfigurationApiResources.PropertyViewItemPosition,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyViewItemPosition",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }
        /// <summary>
        /// Unlike the position, the definition XML is settable, so clients may replace a view
        /// item's content through this property.
        /// </summary>
        public static Property GetViewItemDefinitionXmlProperty(string xml)
        {
            return new Property(ViewItemDefinitionXmlKey, xml)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyViewItemDefinitionXml,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyViewItemDefinitionXml",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
        
        /// <summary>
        /// The shortcut is passed through as given. A null shortcut is not replaced with an empty
        /// string here, unlike the id-style properties further down.
        /// </summary>
        public static Property GetShortcutProperty(string shortcut)
        {
            return new Property(ShortcutKey, shortcut)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyViewShortcut,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyViewShortcut",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// This is the first factory here to attach a tooltip translation id. The layout, icon and
        /// id properties below do the same, while the position, definition and shortcut properties
        /// above do not.
        /// </summary>
        public static Property GetViewLayoutTypeProperty(string viewLayoutType)
        {
            return new Property(ViewLayoutTypeKey, viewLayoutType)
                {
                    ValueType = "String",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyViewLayoutType,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyViewLayoutType",
                    ToolTipTranslationId = "PropertyViewLayoutTypeToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        } 
        /// <summary>
        /// A null id becomes "", so the property always carries a string value even when a layout
        /// has no custom id.
        /// </summary>
        public static Property GetViewLayoutCustomIdProperty(string id)
        {
            return new Property(LayoutCustomIdKey, id ?? "")
                {
                    ValueType = "String",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyLayoutCustomId,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyLayoutCustomId",
                    ToolTipTranslationId = "PropertyLayoutCustomIdToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }
        /// <summary>
        /// The icon is carried as a plain "String"; its base64 text is neither checked nor decoded
        /// here.
        /// </summary>
        public static Property GetViewLayoutIconProperty(string base64Icon)
        {
            return new Property(LayoutIconKey, base64Icon)
                {
                    ValueType = "String",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyViewLayoutIcon,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyViewLayoutIcon",
                    ToolTipTranslationId = "PropertyViewLayoutIconToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }
        /// <summary>
        /// The layout's view items travel as one XML string rather than as child items.
        /// </summary>
        public static Property GetLayoutViewItemsProperty(string xml)
        {
            return new Property(LayoutViewItemsKey, xml)
                {
                    ValueType = "String",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyLayoutViewItems,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyLayoutViewItems",
                    ToolTipTranslationId = "PropertyLayoutViewItemsToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        } 
        /// <summary>
        /// Builds a settable "Enum" property named "ItemSelection" whose choices are the given
        /// members. Each choice shows the member's DisplayName and carries its Path as the value,
        /// so the selected value is a configuration path. The value starts as "", meaning nothing
        /// is selected. SortKey 1 places it ahead of the SortKey-100 properties. An empty array
        /// yields no choices; a null array throws NullReferenceException in the foreach.
        /// </summary>
        public static Property GetMembersAsEnumsProperty(ConfigurationItem[] members)
        {
            var p = new Property("ItemSelection", "")
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySelectMemberToRemove,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                UIImportance = UIImportance.Default,
                SortKey = 1
            };
            List<ValueTypeInfo> l = new List<ValueTypeInfo>();
            foreach (ConfigurationItem ci in members)
            {
                // TranslationId is left empty because display names are data, not resource
                // strings. For example, a member named "Lobby" at path P becomes the choice Name
                // "Lobby", Value P.
                l.Add(new ValueTypeInfo() { Name = ci.DisplayName, TranslationId = "", Value = ci.Path });
            }
            p.ValueTypeInfos = l.ToArray();
            return p;
        }
        /// <summary>
        /// A null client id is stored as "" so the property value is never null.
        /// </summary>
        public static Property GetClientIdProperty(string clientId)
        {
            return new Property(ClientIdKey, clientId ?? "")
                {
                    ValueType = "String",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyViewClientId,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyViewClientId",
                    ToolTipTranslationId = "PropertyViewClientIdToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }

        /// <summary>
        /// Null becomes "", as with the client and layout ids.
        /// </summary>
        public static Property GetViewItemIdProperty(string viewItemId)
        {
            return new Property(ViewItemIdKey, viewItemId ?? "")
                {
                    ValueType = "String",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyViewItemId,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyViewItemId",
                    ToolTipTranslationId = "PropertyViewItemIdToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }
    }
}
