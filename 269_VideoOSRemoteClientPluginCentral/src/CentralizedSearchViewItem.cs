#region using

using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;

#endregion using

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch;

/// <summary>
/// The CentralizedSearchViewItem is the persistence class holding the properties that should be persisted for the Centralized Event Search.
/// </summary>
internal class CentralizedSearchViewItem : ViewItemBase
{
    /// <inheritdoc />
    public override bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
    {
        // The search view is not tied to particular recorders, so a device change never forces a
        // reload.
        return false;
    }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public CentralizedSearchViewItem() : this(Guid.NewGuid()) { }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>		
    public CentralizedSearchViewItem(Guid uniqueIdentifier) : base(uniqueIdentifier, "CentralizedSearch") { }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>		
    public CentralizedSearchViewItem(XmlNode viewItemNode) : base(viewItemNode) { }

    /// <inheritdoc />
    protected override void SerializeViewItem(System.Xml.XmlTextWriter xmlTextWriter)
    {
    }
}
