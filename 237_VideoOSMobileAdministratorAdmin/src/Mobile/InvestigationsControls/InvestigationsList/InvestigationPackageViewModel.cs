/*
 * Shows the preparation state of one investigation package: a type fixed at construction, an id, a
 * status text, a progress value and a deletable flag. SetPackageState turns a raw progress code
 * and an optional byte size into the last three values, using FormatExportSizeAsString for
 * finished packages. Setting the id to Guid.Empty resets those values to the not-prepared state.
 * That happens when the id is set directly, through the shorter constructor or through
 * ClearPackageContent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Threading;

using VideoOS.Mobile.UI.ViewModel.MVVM;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Enums;
using VideoOS.Mobile.Portable.VideoChannel.Params;

using Resources = VideoOS.Mobile.Administrator.Properties.Resources;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsList
{
    public class InvestigationPackageViewModel : ViewModelBase
    {
        #region Private fields

        private Dispatcher _uiDispatcher;
        private string _packageStatus;
        private int _preparingProgress;

        private Guid _packageId;
        private bool _isDeletable;

        /// <summary>
        /// Maps each size unit to a resource format string that receives the rounded number; only
        /// these four units have entries.
        /// </summary>
        private readonly Dictionary<DataMeasurementUnit, string> _dataMeasurementUnitDictionary = new Dictionary<DataMeasurementUnit, string>
        {
            { DataMeasurementUnit.Byte, Resources.ExportsUserControl_GetState_Ready_Bytes },
            { DataMeasurementUnit.Kilobyte, Resources.ExportsUserControl_GetState_Ready_KB },
            { DataMeasurementUnit.Megabyte, Resources.ExportsUserControl_GetState_Ready_MB },
            { DataMeasurementUnit.Gigabyte, Resources.ExportsUserControl_GetState_Ready_GB }
        };

        private readonly Dictionary<PackageStatuses, string> _packageStatusDictionary = new Dictionary<PackageStatuses, string>
        {
            { PackageStatuses.NotPrepared, Resources.InvestigationsUserControl_NotPrepared },
            { PackageStatuses.Error, Resources.ExportsUserControl_GetState_Error },
            { PackageStatuses.Queued, Resources.ExportsUserControl_GetState_Queued },
            { PackageStatuses.Unknown, Resources.ExportUserControl_ExportType_Unknown }
        };

        #endregion
        public InvestigationPackageViewModel(Dispatcher uiDispatcher, ExportType packageType, Guid packageId)
        {
            _uiDispatcher = uiDispatcher;
            PackageType = packageType;
            PackageId = packageId;
        }

        public InvestigationPackageViewModel(Dispatcher uiDispatcher, ExportType packageType) 
            : this(uiDispatcher, packageType, Guid.Empty){}

        public Guid PackageId
        {
            get => _packageId;
            set
            {
                _packageId = value;

                // An empty id means there is no package, so status, progress and deletability are
                // reset; a non-empty id leaves them for SetPackageState to fill.
                if (_packageId == Guid.Empty)
                {
                    PackageStatus = Resources.InvestigationsUserControl_NotPrepared;
                    PreparingProgress = -1;
                    IsDeletable = false;
                }
            }
        }

        public ExportType PackageType { get; private set; }

        public string PackageStatus
        {
            get => _packageStatus;
            set => SetProperty(ref _packageStatus, value);
        }

        public bool IsDeletable
        {
            get => _isDeletable;
            set => SetProperty(ref _isDeletable, value);
        }

        public int PreparingProgress
        {
            get => _preparingProgress;
            set => SetProperty(ref _preparingProgress, value);
        }

        /// <summary>
        /// Null or Locked keeps the package non-deletable in SetPackageState.
        /// </summary>
        public InvestigationState? OwnerInvestigationState { get; set; }

        #region Private methods

        public void SetPackageState(int? progress, long? exportSizeBytes)
        {
            // Only 0 to 100 is shown as progress; null, negative values and the finished code 101
            // all become -1, so 40 stays 40 while 101 becomes -1.
            PreparingProgress = progress.HasValue && progress.Value >= 0 && progress.Value <= 100 ? progress.Value : -1;
            // Deletion is allowed only for a failed (negative) or finished (101) package whose
            // owner state is known and not Locked.
            IsDeletable = OwnerInvestigationState != null
                && OwnerInvestigationState != InvestigationState.Locked
                && progress != null
                && (progress.Value < 0 || progress.Value == 101);
            // Null gives NotPrepared, -3 gives Error, and 0 to 100 gives Queued. 101 with a size
            // gives the size text, while 101 without a size or anything above 101 gives Unknown.
            if (!progress.HasValue)
            {
                PackageStatus = _packageStatusDictionary[PackageStatuses.NotPrepared];
            }
            else if (progress.Value < 0)
            {
                PackageStatus = _packageStatusDictionary[PackageStatuses.Error];
            }
            else if (progress.Value <= 100)
            {
                PackageStatus = _packageStatusDictionary[PackageStatuses.Queued];
            }
            else
            {
                if (progress.Value == 101 && exportSizeBytes.HasValue)
                {
                    var exportSize = Portable.Utilities.Math.GetByteSizeInAppropriateMeasurementUnit(exportSizeBytes.Value);
                    PackageStatus = FormatExportSizeAsString(exportSize);
                }
                else
                {
                    PackageStatus = _packageStatusDictionary[PackageStatuses.Unknown];
                }
            }

        }


        /// <summary>
        /// Returns an empty string for a null tuple and null when the unit's format string is
        /// blank; a unit with no dictionary entry makes the indexer throw.
        /// </summary>
        private string FormatExportSizeAsString(Tuple<float, DataMeasurementUnit> exportSize)
        {
            var formattedExportSize = string.Empty;

            if (exportSize != null)
            {
                string measurmentUnitString = null;
                var decimalPlaces = 0;

                measurmentUnitString = _dataMeasurementUnitDictionary[exportSize.Item2];

                // Gigabytes keep two decimals and smaller units become whole numbers, so 1.2345 GB
                // shows as 1.23 while 512.6 MB shows as 513.
                if (exportSize.Item2 == DataMeasurementUnit.Gigabyte)
                {
                    decimalPlaces = 2;
                }

                var roundedExportSize = Math.Round(exportSize.Item1, decimalPlaces);

                // The invariant culture keeps a point as the decimal separator whatever the user's
                // locale.
                formattedExportSize = !string.IsNullOrWhiteSpace(measurmentUnitString)
                    ? string.Format(measurmentUnitString, roundedExportSize.ToString(CultureInfo.InvariantCulture))
                    : null;
            }

            return formattedExportSize;
        }

        #endregion

        /// <summary>
        /// Setting the empty id first applies the not-prepared reset; the status is then
        /// overwritten with null. Dropping the owner state keeps a later SetPackageState
        /// non-deletable until that state is set again.
        /// </summary>
        internal void ClearPackageContent()
        {
            this.PackageId = Guid.Empty;
            this.PackageStatus = null;
            this.OwnerInvestigationState = null;
        }
    }
}
