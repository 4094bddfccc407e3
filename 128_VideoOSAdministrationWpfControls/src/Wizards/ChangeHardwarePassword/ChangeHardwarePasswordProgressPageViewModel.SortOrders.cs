namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    using System.ComponentModel;
    using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;
    using VideoOS.Administration.WpfControls.Mvvm.Sort;

    /// <summary>
    /// Implements commonly used sorting orders.
    /// </summary>
    public static class SortOrders
    {
        #region Basic sorting fixes

        /// <summary>
        /// Sorting by hardware name: for the time that the needed fix i the <see cref="SimpleSort"/>
        /// should check only first sorting <see cref="SortDescription"/>.
        /// </summary>
        private const bool ReverseOrderFallbackFixed = true;

        /// <summary>
        /// <para>
        /// Gets sort order for hardware.
        /// </para>
        /// <para>
        /// Currently it is fixed to name sorting order due the possible tree based presentation does not
        /// have ribbon support no more. 
        /// </para>
        /// </summary>
        public static SortBase DefaultHardwareSort
        {
            // Hardware always sorts by name; every other hardware column is only offered through
            // the explicit properties below.
            get { return ObjectDetailsNameSort; }
        }

        /// <summary>
        /// Gets sort order for recording servers, fixed to name sorting order. 
        /// </summary>
        public static SortBase DefaultRecordersSort
        {
            get { return ObjectDetailsNameSort; }
        }

        /// <summary>
        /// Gets sort order for operations.
        /// </summary>
        public static SortBase DefaultChangeHardwarePasswordOperationsSort
        {
            // Operations sort by hardware name by default, with Id as the tie-breaker, so the
            // order is stable among duplicate names.
            get { return OperationHardwareName; }
        }

        /// <summary>
        /// Gets sort for the hardware by hardware name.
        /// </summary>
        public static SortBase ObjectDetailsNameSort
        {
            get
            {
                return ObjectDetailsNameSortImpl;
            }
        }

        /// <summary>
        /// Gets sort for the hardware by model name.
        /// </summary>
        public static SortBase ObjectDetailsModelNameSort
        {
            get
            {
                return ObjectDetailsModelNameSortImpl;
            }
        }

        /// <summary>
        /// Gets sort for the hardware by address.
        /// </summary>
        public static SortBase ObjectDetailsIPAddressSort
        {
            get
            {
                return ObjectDetailsIPAddressSortImpl;
            }
        }

        /// <summary>
        /// Gets sort for the hardware by recording server name.
        /// </summary>
        public static SortBase ObjectDetailsRecorderNameSort
        {
            get
            {
                return ObjectDetailsRecorderNameSortImpl;
            }
        }

        /// <summary>
        /// Gets sort for the hardware by last password change date.
        /// </summary>
        public static SortBase ObjectDetailsLastChangedSort
        {
            get
            {
                return ObjectDetailsLastChangedSortImpl;
            }
        }

        #endregion

        #region Change-password sorting

        /// <summary>
        /// Gets operation sort order by hardware name.
        /// </summary>
        public static SortBase OperationHardwareName
        {
            get
            {
                return OperationHardwareNameSort;
            }
        }

        /// <summary>
        /// Gets operation sort order by model name.
        /// </summary>
        public static SortBase OperationModelName
        {
            get
            {
                return OperationModelNameSort;
            }
        }

        /// <summary>
        /// Gets operation sort order by address.
        /// </summary>
        public static SortBase OperationAddress
        {
            get
            {
                return OperationAddressSort;
            }
        }

        /// <summary>
        /// Gets operation sort order by recording server.
        /// </summary>
        public static SortBase OperationRecordingServer
        {
            get
            {
                return OperationRecordingServerSort;
            }
        }

        /// <summary>
        /// Gets operation sort order by operation status.
        /// </summary>
        public static SortBase OperationStatus
        {
            get
            {
                return OperationStatusSort;
            }
        }

        #endregion

        #region Sort instances

        /// <summary>
        /// Every sort starts ascending on the first property and falls back to the second when
        /// values are equal. Name sorts fall back to Id, so two hardware units with the same name
        /// keep a fixed relative order.
        /// </summary>
        private static readonly SortBase ObjectDetailsNameSortImpl =
            new SimpleSortWithFallback("SortName", "Id", ListSortDirection.Ascending, true);

        /// <summary>
        /// Model, address, recorder and date sorts fall back to SortName, so equal keys are grouped
        /// and ordered by name. The property names are strings, so renaming a property on the item
        /// breaks the sort silently.
        /// </summary>
        private static readonly SortBase ObjectDetailsModelNameSortImpl =
            new SimpleSortWithFallback("SortModelName", "SortName", ListSortDirection.Ascending, true);

        private static readonly SortBase ObjectDetailsIPAddressSortImpl =
            new SimpleSortWithFallback("SortAddress", "SortName", ListSortDirection.Ascending, true);

        private static readonly SortBase ObjectDetailsRecorderNameSortImpl =
            new SimpleSortWithFallback("SortRecorderName", "SortName", ListSortDirection.Ascending, true);

        private static readonly SortBase ObjectDetailsLastChangedSortImpl =
            new SimpleSortWithFallback("PasswordLastChangeDate", "SortName", ListSortDirection.Ascending, true);

        /// <summary>
        /// Operation sorts use the operation's own property names, which differ from the hardware
        /// ones (HardwareName instead of SortName), so these two sets cannot be swapped.
        /// </summary>
        private static readonly SortBase OperationHardwareNameSort =
            new SimpleSortWithFallback("HardwareName", "Id", ListSortDirection.Ascending, true);

        private static readonly SortBase OperationModelNameSort =
            new SimpleSortWithFallback("ModelName", "Id", ListSortDirection.Ascending, true);

        private static readonly SortBase OperationAddressSort =
            new SimpleSortWithFallback("HardwareAddress", "Id", ListSortDirection.Ascending, true);

        private static readonly SortBase OperationRecordingServerSort =
            new SimpleSortWithFallback("RecorderName", "Id", ListSortDirection.Ascending, true);

        /// <summary>
        /// Status falls back to HardwareSortName rather than Id, so rows with the same status are
        /// listed by hardware name.
        /// </summary>
        private static readonly SortBase OperationStatusSort =
            new SimpleSortWithFallback("Status", "HardwareSortName", ListSortDirection.Ascending, true);

        #endregion
    }
}
