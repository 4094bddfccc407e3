/*
 * View model for the still-image export format. Its inclusion state and time-stamp setting map
 * onto the export's StillImageFormatData, and its description lists the chosen options. Inclusion
 * starts from StillImageFormatIncludedAndAvailable.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Plugin.Export.Formats
{
    internal class StillImageFormatViewModel : FormatViewModelBase
    {
        public StillImageFormatViewModel(IDialogController dialogController, ExportDataViewModel exportDataViewModel, IControllerManager controllerManager)
            : base(dialogController, Strings.JPEGTitle, exportDataViewModel, controllerManager, exportDataViewModel.StillImageFormatIncludedAndAvailable, "Still images")
        {
        }

        internal override FormatDataBase Model
        {
            get { return Export.StillImageFormatData; }
        }

        public override bool IsIncluded
        {
            get { return base.IsIncluded; }
            // The model's IncludeFormat is written first, then the base property, which raises the
            // size event only on a change. The description notification fires every time.
            set { base.IsIncluded = Export.StillImageFormatData.IncludeFormat = value; OnPropertyChanged("FormatDescriptionAsString"); }
        }

        /// <summary>
        /// This returns false only when the time-stamp option's follow-server mode is Forced.
        /// </summary>
        public bool ChangingAddTimeStampIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultAddTimeStampToJpegImages);

                return followServer != OptionBase.FollowServerType.Forced;
            }
        }

        public bool AddTimeStamp
        {
            get
            {
                return Export.StillImageFormatData.AddTimeStamp;
            }
            set
            {
                // This setter raises no size event. It notifies FormatDescriptionAsString even
                // when SetProperty reports no change.
                SetProperty(() => AddTimeStamp, val => Export.StillImageFormatData.AddTimeStamp = val, value);
                OnPropertyChanged("FormatDescriptionAsString");
            }
        }

        /// <summary>
        /// Example: with the time stamp on, the result is the localized time-stamp text; with it
        /// off, the result is "-".
        /// </summary>
        public override string FormatDescriptionAsString
        {
            get
            {
                List<string> formatDescriptions = new List<string>();

                if (AddTimeStamp)
                {
                    formatDescriptions.Add(Strings.ExportFormatDescription_StillImage_AddTimestamp);
                }
                if (formatDescriptions.Count == 0)
                {
                    formatDescriptions.Add("-");
                }

                return string.Join(", ", formatDescriptions);
            }
        }
    }
}
