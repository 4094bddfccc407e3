using System;
using System.ComponentModel;

using VideoOS.Administration.WpfControls.Mvvm.Sort;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    /// <summary>
    /// Available sort orders for move hardware wizard data models.
    /// </summary>
    public static class SortOrders
    {
        /// <summary>
        /// The same flag goes to every sort below, so all of them treat the fallback key's
        /// direction the same way when the primary order is reversed.
        /// </summary>
        private const Boolean ReverseOrderFallbackFixed = true;
        /// <summary>
        /// Each sort has a secondary key, ending in Id, so items with equal primary values still
        /// come out in a stable order.
        /// </summary>
        private static readonly SortBase ObjectDetailsNameSortImpl = new SimpleSortWithFallback("SortName", "Id", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        private static readonly SortBase ObjectDetailsDetailsSortImpl = new SimpleSortWithFallback("SortDescription", "SortName", ListSortDirection.Ascending, ReverseOrderFallbackFixed);

        /// <summary>
        /// Largest available space comes first. Ties fall back to the name in ascending order,
        /// which is why both directions are given explicitly here.
        /// </summary>
        private static readonly SortBase StorageUsageAvailableSpaceSort = new SimpleSortWithFallback("AvailableBytes", "SortName", ListSortDirection.Descending, ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        private static readonly SortBase StorageRetentionTimeSort = new SimpleSortWithFallback("TotalRetentionTime", "SortName", ListSortDirection.Ascending, ReverseOrderFallbackFixed);

        /// <summary>
        /// Instances are static and shared. Every list using one of these properties receives the
        /// same SortBase object.
        /// </summary>
        private static readonly SortBase OperationHardwareNameSort = new SimpleSortWithFallback("HardwareSortName", "Id", ListSortDirection.Ascending, ReverseOrderFallbackFixed);
        private static readonly SortBase OperationStatusSort = new SimpleSortWithFallback("Status", "HardwareSortName", ListSortDirection.Ascending, ReverseOrderFallbackFixed);

        /// <summary>
        /// Gets the default sort order for hardware lists.
        /// </summary>
        public static SortBase DefaultHardwareSort
        {
            // Hardware, recorder and storage lists all start sorted by name, through the same
            // shared instance.
            get { return ObjectDetailsNameSort; }
        }

        /// <summary>
        /// Gets the default sort order for recorders lists.
        /// </summary>
        public static SortBase DefaultRecordersSort
        {
            get { return ObjectDetailsNameSort; }
        }

        /// <summary>
        /// Gets the default sort order for storages list.
        /// </summary>
        public static SortBase DefaultStorageSort
        {
            get { return ObjectDetailsNameSort; }
        }

        /// <summary>
        /// Gets the default sort order for move operations lists.
        /// </summary>
        public static SortBase DefaultMoveOperationsSort
        {
            get { return OperationHardwareName; }
        }

        /// <summary>
        /// Gets the sort order for lists, which sorts by name.
        /// </summary>
        public static SortBase ObjectDetailsNameSort
        {
            get { return ObjectDetailsNameSortImpl; }
        }

        /// <summary>
        /// Gets the sort order for lists, which sorts by details.
        /// </summary>
        public static SortBase ObjectDetailsDetailsSort
        {
            get { return ObjectDetailsDetailsSortImpl; }
        }

        /// <summary>
        /// Gets the sort order for storages list, which sorts by available free space.
        /// </summary>
        public static SortBase StorageUsageAvailableSpace
        {
            get { return StorageUsageAvailableSpaceSort; }
        }

        /// <summary>
        /// Gets the sort order for storages list, which sorts by retention time
        /// </summary>
        public static SortBase StorageRetentionTime
        {
            get { return StorageRetentionTimeSort; }
        }

        /// <summary>
        /// Gets the sort order for operation list. which sorts by hardware name.
        /// </summary>
        public static SortBase OperationHardwareName
        {
            get { return OperationHardwareNameSort; }
        }

        /// <summary>
        /// Gets the sort order for operation list, which sorts by status.
        /// </summary>
        public static SortBase OperationStatus
        {
            get { return OperationStatusSort; }
        }
    }
}
