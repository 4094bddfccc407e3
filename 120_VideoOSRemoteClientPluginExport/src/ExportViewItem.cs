/*
 * Defines the view item that places export content in a view; a freshly created item is named
 * "Export". It carries no extra settings: serialization writes nothing beyond the base, and a
 * recorder change never forces a reload.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Export
{
    class ExportViewItem : ViewItemBase
    {
        public override bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
        {
            // Whatever ids are passed, the result is false, so recorder changes never reload this
            // item.
            return false;
        }

        public ExportViewItem() : this(Guid.NewGuid())
        {
        }

        public ExportViewItem(Guid uniqueIdentifier): base(uniqueIdentifier, "Export")
        {
        }

        public ExportViewItem(XmlNode viewItemNode) : base(viewItemNode)
        {
        }

        /// <summary>
        /// Optional parameters or nested viewitem configuration for this ViewItem
        /// </summary>
        /// <param name="xmlTextWriter">XML Writes - implement serialization here.</param>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
        }
    }
}
