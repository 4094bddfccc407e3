using System;
using System.Runtime.InteropServices;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Read PerformanceCounter categories. 
    /// </summary>
    public static partial class PerformanceCounterCategoryReader
    {
        private static class NativeMethods
        {
            public const uint ERROR_SUCCESS = 0x00000000;

            public const int PERF_DETAIL_NOVICE = 100; // Counters with the lowest amount of information
            public const int PERF_DETAIL_ADVANCED = 200; // Counters for advanced programmers
            public const int PERF_DETAIL_EXPERT = 300; // Counters for the expert programmer
            public const int PERF_DETAIL_WIZARD = 400; // Counters for the programming wizard

            public const uint PDH_MORE_DATA = 0x800007D2; // buffer not large enough

            /// <summary>Call this first to refresh all the formerly enumerated elements</summary>
            /// <param name="szDataSource">If defined, all the other parameters are from the selected log-file</param>
            /// <param name="szMachineName">The name of the system that will be inspected, nullstring for local machine</param>
            /// <param name="mszObjectList">The returned list of performance object</param>
            /// <param name="pcchBufferSize">The initial buffersize and the number of characters actually written</param>
            /// <param name="dwDetailLevel">
            /// The level of detail of the performance object but I guess this doesn't
            /// apply because there is just one detail level in the PerfMon
            /// </param>
            /// <param name="bRefresh">
            /// Let you the choice if you want to refresh or not, the information is already
            /// refreshed when the application starts (PerfMon)
            /// </param>
            [DllImport("pdh.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern uint PdhEnumObjectsW(
                string szDataSource,
                string szMachineName,
                char[] mszObjectList,
                ref uint pcchBufferSize,
                [MarshalAs(UnmanagedType.U4)] uint dwDetailLevel,
                [MarshalAs(UnmanagedType.Bool)] bool bRefresh);

            /// <summary>Call this method after all the other is done</summary>
            /// <param name="szDataSource">If defined, all the other parameters are from the selected log-file</param>
            /// <param name="szMachineName">The name of the system that will be inspected, nullstring for local machine</param>
            /// <param name="szObjectName">One of the formerly returned strings from the previous method </param>
            /// <param name="mszCounterList">This list will contain the counternames of the selected counter category</param>
            /// <param name="pcchCounterListLength">Length in each of the three</param>
            /// <param name="mszInstanceList">Instances of the selected counter category</param>
            /// <param name="pcchInstanceListLength">Length in characters</param>
            /// <param name="dwDetailLevel">The level of detail of the performance counter</param>
            /// <param name="dwFlags">Reserved for later use</param>
            [DllImport("pdh.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern uint PdhEnumObjectItemsW(
                string szDataSource,
                string szMachineName,
                string szObjectName,
                char[] mszCounterList,
                ref uint pcchCounterListLength,
                char[] mszInstanceList,
                ref uint pcchInstanceListLength,
                [MarshalAs(UnmanagedType.U4)] uint dwDetailLevel,
                [MarshalAs(UnmanagedType.U4)] uint dwFlags);
        }

        /// <summary>
        /// This will refresh the Performance counter categories, so you don't need to restart the application. 
        /// </summary>
        /// <returns>If refresh succeeded</returns>
        public static bool RefreshCategories()
        {
            // A zero size and an empty buffer make PDH report the required size in bufferSize,
            // along with PDH_MORE_DATA.
            uint bufferSize = 0;
            var enumData = new char[bufferSize];

            // Refresh is true on this first call because it makes PDH re-read the registered
            // categories. That side effect is the purpose of the method.
            uint result = NativeMethods.PdhEnumObjectsW(
                null, null, enumData, ref bufferSize, NativeMethods.PERF_DETAIL_WIZARD, true);

            // The second call only fills a buffer of the reported size. The refresh has already
            // happened, so it passes false.
            if (result == NativeMethods.PDH_MORE_DATA)
            {
                enumData = new char[bufferSize];
                result = NativeMethods.PdhEnumObjectsW(
                    null, null, enumData, ref bufferSize, NativeMethods.PERF_DETAIL_WIZARD, false);
            }

            // The object list in enumData is discarded. Only whether the enumeration succeeded is
            // reported.
            return result == NativeMethods.ERROR_SUCCESS;
        }

        /// <summary>
        /// Read instances inside a given performace counter category
        /// </summary>
        /// <param name="categoryName">The counter category name</param>
        /// <returns>Array of instances inside the given counter category</returns>
        public static string[] ReadInstanceNames(string categoryName)
        {
            // Both lists start at zero length, so the first call only reports the sizes needed for
            // the counter names and the instance names.
            uint bufferSize = 0;
            var objItemList = new char[bufferSize];
            uint listSize = 0;
            var instanceList = new char[listSize];

            // PERF_DETAIL_WIZARD (400) is the highest detail level, so no counter or instance is
            // filtered out by detail level.
            uint result = NativeMethods.PdhEnumObjectItemsW(
                null,
                null,
                categoryName,
                objItemList,
                ref bufferSize,
                instanceList,
                ref listSize,
                NativeMethods.PERF_DETAIL_WIZARD,
                0);

            if (result == NativeMethods.PDH_MORE_DATA)
            {
                objItemList = new char[bufferSize];
                // Both buffers must be allocated, because PDH writes the counter list and the
                // instance list in one call. Each is a multi-string list: names separated by
                // nulls, ending in a double null.
                instanceList = new char[listSize];

                result = NativeMethods.PdhEnumObjectItemsW(
                    null,
                    null,
                    categoryName,
                    objItemList,
                    ref bufferSize,
                    instanceList,
                    ref listSize,
                    NativeMethods.PERF_DETAIL_WIZARD,
                    0);
            }

            // The counter list in objItemList is not used. Only the instance list is parsed.
            if (result == NativeMethods.ERROR_SUCCESS)
            {
                return ParseNames(instanceList);
            }

            //Performance counter instances not found
            return new string[] { };
        }
    }
}
