using System;
using System.Collections.Generic;
using UFilter.Admin;
using UFilter.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace UFilter
{
    /// <summary>
    /// The U-Filter plug-in: one kind of configuration item, the filter configurations that
    /// UFilterItemManager edits in the Management Client and that the export service reads.
    /// </summary>
    public class UFilterDefinition : PluginDefinition
    {
        internal static readonly Guid PluginId = new Guid("6F0C6E5B-2E43-4A1B-9D39-6C2C1B7E4A10");
        internal static readonly Guid ItemKind = new Guid("6F0C6E5B-2E43-4A1B-9D39-6C2C1B7E4A11");

        private List<ItemNode> _itemNodes;

        public override Guid Id => PluginId;

        public override string Name => "U-Filter";

        public override void Init()
        {
            _itemNodes = new List<ItemNode>
            {
                new ItemNode(ItemKind, Guid.Empty, "U-Filter configuration", Resources.GeneralSettingsIcon,
                    "U-Filter configurations", Resources.GeneralSettingsIcon, Category.Text, true,
                    ItemsAllowed.Many, new UFilterItemManager(), null)
            };
        }

        public override void Close()
        {
            _itemNodes = null;
        }

        public override List<ItemNode> ItemNodes => _itemNodes;
    }
}
