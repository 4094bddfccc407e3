/*
 * Builds the server-category tree node for Transact Source items. It passes the supplied
 * TransactSourceItemManager to the base ItemNode and shares one lazily loaded embedded icon across
 * instances.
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
    /// Transact Source is the main category node on Transact tree view
    /// </summary>
    public class TransactSourceItemNode : ItemNode
    {
        /// <summary>
        /// Shared icon cache, filled the first time NodeImage is read.
        /// </summary>
        private static Image _nodeImage;

        /// <summary>
        /// Passes true where the definition node passes false. Both icon slots get the same image.
        /// </summary>
        public TransactSourceItemNode(TransactSourceItemManager transactSourceItemManager, string singleNodeName, string multipleNodesName, List<SecurityAction> securityActions)
            : base(
                TransactKind.TransactSource,
                Guid.Empty,
                singleNodeName,
                NodeImage,
                multipleNodesName,
                NodeImage, 
                Category.Server,
                true,
                ItemsAllowed.Many,
                transactSourceItemManager,
                null,
                securityActions)
        { }

        /// <summary>
        /// Uses empty names and an empty security action list.
        /// </summary>
        public TransactSourceItemNode(TransactSourceItemManager transactSourceItemManager)
            : this(transactSourceItemManager, string.Empty, string.Empty, new List<SecurityAction>())
        { }

        /// <summary>
        /// Loading happens during the first constructor call, because the base arguments read this
        /// property.
        /// </summary>
        public static Image NodeImage => _nodeImage ??
            (_nodeImage = Image.FromStream(Assembly
            .GetExecutingAssembly()
            .GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Resources.Sources_16x16.png")));
    }
}
