/*
 * Registers the alarm-related view item with the client. It takes its identifier and icon from
 * AlarmPluginDefinition, has an empty name, disables printing and returns a new
 * AlarmRelatedManager on each GenerateViewItemManager call. Init does nothing, and Close only
 * suppresses finalization.
 */
using System;
using System.Drawing;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer
{
    public class AlarmRelatedItemPlugin : ViewItemPlugin
    {
        #region ViewItemPlugin Overrides
        public override Guid Id => AlarmPluginDefinition.AlarmRelatedPluginId;

        public override bool HideSetupItem => true;

        public override Image Icon => AlarmPluginDefinition._treeNodeImagePreview;

        public override string Name => string.Empty;

        public override bool IsPrintEnabled => false;

        public override ViewItemManager GenerateViewItemManager()
        {
            return new AlarmRelatedManager();
        }

        public override void Init()
        {
        }

        public override void Close()
        {
            GC.SuppressFinalize(this);
        }
        #endregion ViewItemPlugin Overrides
    }
}
