/*
 * Binds the still-image export settings to Export.StillImageFormatData. Inclusion is written to
 * both the format data and the base class, while the time stamp choice is stored directly in the
 * format data. The time stamp checkbox stays editable unless its policy option is Forced. Unlike
 * the player format, changing it does not refresh the size estimate.
 */
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Export.Formats.resources;
using VideoOS.UI.Common.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>Data and command bindings for "Still Image" format, in the export model.</summary>
    internal class StillImageFormatViewModel : FormatViewModelBase
    {
        ///<summary>Initializes a new instance of the <see cref="StillImageFormatViewModel"/> class. The still image format view model.</summary>
        ///<param name="dialogController">The dialog controller.</param>
        ///<param name="exportViewModel">The <see cref="ExportViewModel"/>.</param>
        ///<param name="controllerManager">The <see cref="IControllerManager"/>.</param>
        public StillImageFormatViewModel(IDialogController dialogController, ExportViewModel exportViewModel, IControllerManager controllerManager)
            : base(dialogController, Strings.JPEGTitle, exportViewModel, controllerManager, exportViewModel.StillImageFormatData.IncludeFormat, "Still images")
        {
        }

        #region FormatViewModelBase implementations
        
        /// <summary>Gets the model.</summary>
        /// <value>The model.</value>
        internal override FormatDataBase Model
        {
            get { return Export.StillImageFormatData; }
        }

        /// <summary>Gets or sets a value indicating whether is included.</summary>
        /// <value>The is included.</value>
        public override bool IsIncluded
        {
            get { return base.IsIncluded; }
            // The value is written to the format data first and then passed to the same base
            // setter, keeping both in step.
            set { base.IsIncluded = Export.StillImageFormatData.IncludeFormat = value; }
        }

        #endregion

        #region Binding members
        /// <summary>Gets whether this option is changeable, i.e. not forced through a policy</summary>
        public bool ChangingAddTimeStampIsAllowed
        {
            get
            {
                // A Forced policy locks the checkbox; any other follow type keeps it editable.
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultAddTimeStampToJpegImages);
                return (followServer != OptionBase.FollowServerType.Forced);
            }
        }

        /// <summary>Gets or sets a value indicating whether add time stamp.</summary>
        /// <value>The add time stamp.</value>
        public bool AddTimeStamp
        {
            get { return Export.StillImageFormatData.AddTimeStamp; }
            set
            {
                // The result of SetProperty is ignored because nothing else in this class reacts
                // to a change.
                SetProperty(() => AddTimeStamp, val => Export.StillImageFormatData.AddTimeStamp = val, value);
            }
        }
        #endregion
    }
}
