/*
 * Adapts one ExportSettings object to the selection tree's SelectionItem contract. Every member
 * forwards to the settings' view-item or device sub-settings, and the settings object is fixed
 * when the item is constructed.
 */
using System;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Common.SelectionTree;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class ExportSelectionItem : SelectionItem
    {
        public override bool HasViewItemSettings
        {
            get
            {
                // Callers should check this first, because OriginalViewItemIndex and
                // OriginatesFromCurrentView dereference ExportViewItemSetting and throw when it is
                // null.
                return ExportSettings.ExportViewItemSetting != null;
            }
        }

        public override bool HasDeviceSettings
        {
            get
            {
                // DeviceId and DeviceName read ExportDeviceSetting directly, so they throw when
                // this returns false.
                return ExportSettings.ExportDeviceSetting != null;
            }
        }

        public override int OriginalViewItemIndex
        {
            get { return this.ExportSettings.ExportViewItemSetting.OriginalViewItemIndex; }
            // Writes through to the shared ExportSettings, so the change is visible to anything
            // else holding those settings.
            set { this.ExportSettings.ExportViewItemSetting.OriginalViewItemIndex = value; }
        }

        public override bool OriginatesFromCurrentView
        {
            get { return this.ExportSettings.ExportViewItemSetting.OriginatesFromCurrentView; }
            set { this.ExportSettings.ExportViewItemSetting.OriginatesFromCurrentView = value; }
        }
        
        public ExportSettings ExportSettings { get; private set; }

        public override string Id
        {
            get { return ExportSettings.Id; }
        }

        public override Guid DeviceId
        {
            get { return ExportSettings.ExportDeviceSetting.DeviceId; }
        }

        public override string DeviceName
        {
            get { return ExportSettings.ExportDeviceSetting.DeviceName; }
        }

        internal ExportSelectionItem(ExportSettings exportSettings)
        {
            ExportSettings = exportSettings;
        }
    }
}
