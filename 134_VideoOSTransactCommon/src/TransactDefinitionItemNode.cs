/*
 * Defines the server-category tree node that groups Transact Definition items. It passes the
 * supplied TransactDefinitionItemManager to the base ItemNode and uses one embedded 16x16 icon for
 * both the single and plural slots. That icon is loaded once and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Transact;

namespace VideoOS.Transact.Common
{
    /// <summary>
    /// Transact Definition is the main category node on Transact tree view
    /// </summary>
    public class TransactDefinitionItemNode : ItemNode
    {
        /// <summary>
        /// Shared icon cache. It is null until NodeImage is first read.
        /// </summary>
        private static Image _nodeImage;

        /// <summary>
        /// Initialized Transact Definition main category node
        /// Displays view to add new Transact Definitions
        /// </summary>
        public TransactDefinitionItemNode(TransactDefinitionItemManager transactDefinitionItemManager, string singleNodeName, string multipleNodesName, List<SecurityAction> securityActions)
            : base(
                TransactKind.TransactDefinition,
                Guid.Empty,
                singleNodeName,
                NodeImage,
                multipleNodesName,
                NodeImage,
                Category.Server,
                false,
                ItemsAllowed.Many,
                transactDefinitionItemManager,
                null,
                securityActions)
        { }

        /// <summary>
        /// Uses empty single and plural names and an empty security action list.
        /// </summary>
        public TransactDefinitionItemNode(TransactDefinitionItemManager transactDefinitionItemManager)
            : this(transactDefinitionItemManager, string.Empty, string.Empty, new List<SecurityAction>())
        { }

        /// <summary>
        /// The constructors read this while building base arguments, so creating the first node
        /// loads the resource. If the resource is missing, GetManifestResourceStream returns null
        /// and Image.FromStream throws.
        /// </summary>
        public static Image NodeImage => _nodeImage ??
            (_nodeImage = Image.FromStream(Assembly
            .GetExecutingAssembly()
            .GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Resources.Definitions_16x16.png")));
    }
}
