/*
 * Adapts an ExportSettings object to the SelectionItem contract, so every property reads or writes
 * through to the wrapped settings. HasViewItemSettings and HasDeviceSettings report whether the
 * view-item part and the device part are present. The view-item and device properties dereference
 * those parts directly, so callers check the matching Has flag first; a missing part makes the
 * access throw a NullReferenceException.
 */
using System;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Common.SelectionTree;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    public class RetrievalSelectionItem : SelectionItem
    {
        /// <summary>
        /// Holds the settings object passed to the constructor; the item keeps no state of its own.
        /// </summary>
        private ExportSettings ExportSettings { get; set; }

        public override bool HasViewItemSettings
        {
            get
            {
                return ExportSettings.ExportViewItemSetting != null;
            }
        }

        public override bool HasDeviceSettings
        {
            get
            {
                return ExportSettings.ExportDeviceSetting != null;
            }
        }

        /// <summary>
        /// Setting the value writes into the shared settings object, so the change is visible to
        /// anything else holding the same ExportSettings.
        /// </summary>
        public override int OriginalViewItemIndex
        {
            get { return ExportSettings.ExportViewItemSetting.OriginalViewItemIndex; }
            set { ExportSettings.ExportViewItemSetting.OriginalViewItemIndex = value; }
        }

        public override bool OriginatesFromCurrentView
        {
            get { return ExportSettings.ExportViewItemSetting.OriginatesFromCurrentView; }
            set { ExportSettings.ExportViewItemSetting.OriginatesFromCurrentView = value; }
        }

        public override string Id
        {
            get
            {
                return ExportSettings.Id;
            }
        }

        /// <summary>
        /// The DeviceId of this export item
        /// </summary>
        public override Guid DeviceId
        {
            get { return ExportSettings.ExportDeviceSetting.DeviceId; }
        }

        /// <summary>
        /// The DeviceName of this exportitem
        /// </summary>
        public override string DeviceName
        {
            get { return ExportSettings.ExportDeviceSetting.DeviceName; }
        }

        public RetrievalSelectionItem(ExportSettings settings)
        {
            this.ExportSettings = settings;
        }
    }
}
