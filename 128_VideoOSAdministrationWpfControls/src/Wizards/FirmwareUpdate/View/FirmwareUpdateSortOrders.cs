using System.ComponentModel;
using VideoOS.Administration.WpfControls.Mvvm.Sort;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View
{
    /// <summary>
    /// Holds information regarding the sort orders.
    /// </summary>
    public static class FirmwareUpdateSortOrders
    {
        /// <summary>
        /// Passed unchanged as the last argument of every sort below, so all of them share one
        /// setting.
        /// </summary>
        private const bool ReverseOrderFallbackFixed = true;

        /// <summary>
        /// The defaults return the same shared instances as the named properties, so a default sort
        /// and its named sort are the same object.
        /// </summary>
        public static SortBase DefaultHardwareSort => ObjectDetailsNameSort;
        public static SortBase DefaultRecordersSort => ObjectDetailsRecorderNameSort;
        public static SortBase DefaultFirmwareUpdateOperationsSort => OperationHardwareName;

        /// <summary>
        /// Each sort names a primary property and a second property name, both ascending; the names
        /// are plain strings, so the compiler does not check them against the sorted items.
        /// </summary>
        public static SortBase ObjectDetailsNameSort { get; } = new SimpleSortWithFallback("SortName", "Id", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        public static SortBase ObjectDetailsModelNameSort { get; } = new SimpleSortWithFallback("SortModelName", "SortName", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        public static SortBase ObjectDetailsAddressSort { get; } = new SimpleSortWithFallback("Address", "SortName", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        public static SortBase ObjectDetailsRecorderNameSort { get; } = new SimpleSortWithFallback("SortRecorderName", "SortName", ListSortDirection.Ascending, ReverseOrderFallbackFixed);

        /// <summary>
        /// Operation sorts use Id as the second name, except the status sort, which uses
        /// HardwareSortName.
        /// </summary>
        public static SortBase OperationHardwareName { get; } = new SimpleSortWithFallback("HardwareName", "Id", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        public static SortBase OperationModelName { get; } = new SimpleSortWithFallback("ModelName", "Id", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        public static SortBase OperationRecordingServer { get; } = new SimpleSortWithFallback("RecorderName", "Id", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        public static SortBase OperationStatus { get; } = new SimpleSortWithFallback("Status", "HardwareSortName", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
    }
}
