/*
 * Wraps a plug-in icon and reads IconId and Data from it on each access, keeping no copy, so Data
 * is the wrapped icon's own array.
 */
using System;
using VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    public class MapPlugInInternalIcon : IMapPluginIcon
    {
        #region Private fields

        private readonly IMapPluginIcon _icon;

        #endregion Private fields

        #region Public methods

        public MapPlugInInternalIcon(IMapPluginIcon icon)
        {
            _icon = icon;
        }

        public Guid IconId => _icon.IconId;

        public byte[] Data => _icon.Data;

        #endregion Public methods
    }
}
