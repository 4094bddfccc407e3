using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Performance counter categories
    /// </summary>
    public abstract class PerformanceCounterCategoryBase
    {
        /// <summary>
        /// These are plain Kernel32 imports. The bool results are not checked by the wrappers
        /// below.
        /// </summary>
        protected static class NativeMethods
        {
            [DllImport("Kernel32.dll")]
            public static extern bool QueryPerformanceCounter(out long value);
            [DllImport("Kernel32.dll")]
            public static extern bool QueryPerformanceFrequency(out long value);
        }

        /// <summary>
        /// Query high-resolution performance counter
        /// </summary>
        /// <returns> Timestamp </returns>
        public static long QueryPerformanceCounter()
        {
            // Any failure other than out-of-memory, such as a missing Kernel32 entry point, gives
            // 0. Callers must treat 0 as no timestamp.
            try
            {
                long counter;
                NativeMethods.QueryPerformanceCounter(out counter);
                return counter;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Get the frequency of the high-resolution performance counter
        /// </summary>
        /// <returns> Frequency </returns>
        public static long QueryPerformanceFrequency()
        {
            // This returns 0 on failure. A caller dividing ticks by this frequency must check for
            // 0 first, or long division throws.
            try
            {
                long counter;
                NativeMethods.QueryPerformanceFrequency(out counter);
                return counter;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets category name of the performance counters
        /// </summary>
        public abstract string CategoryName { get; }

        /// <summary>
        /// Creates the category of the performance counters
        /// </summary>
        public abstract void CreateCategory();

        /// <summary>
        /// Deletes the category of the performance counters, including its instances
        /// </summary>
        public virtual void DeleteCategory()
        {
            try
            {
                // The Exists check avoids an exception from Delete when the category was never
                // created.
                if (PerformanceCounterCategory.Exists(CategoryName))
                {
                    // Instances written by this process are zeroed and removed before the category
                    // itself is deleted.
                    ClearInstances();
                    PerformanceCounterCategory.Delete(CategoryName);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                //Could not delete category! Perhaps no access or Category don't exists...
            }
        }

        /// <summary>
        /// Makes sure the system are prepared to store all relevant performance counter instances
        /// </summary>
        protected void SetLargeFileMappingSize()
        {
            // 0x100000 is 1,048,576 bytes, stored as a DWORD. Writing under HKLM needs
            // administrative rights, and a failure here throws out of CreateCategory.
            const uint largeFileMappingSize = 0x100000; //1MB = 1024 * 1024
            Registry.SetValue(
                "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\" + CategoryName + "\\Performance",
                "FileMappingSize",
                largeFileMappingSize,
                RegistryValueKind.DWord);
        }

        private void ClearInstances()
        {
            try
            {
                var category = new PerformanceCounterCategory(CategoryName);
                foreach (string instanceName in category.GetInstanceNames())
                {
                    foreach (PerformanceCounter counter in category.GetCounters(instanceName))
                    {
                        // Counters returned by GetCounters are read-only, so a writable counter is
                        // opened for each instance to reset it and remove it.
                        var counterToReset = new PerformanceCounter(CategoryName, counter.CounterName, instanceName, false);
                        if (!counterToReset.ReadOnly) //Readonly instances belong to other processes
                        {
                            counterToReset.RawValue = 0; //Reset instance to 0. This will clear up "ghost" performance counter instances caused by lots of instance creations/deletions
                            counterToReset.Close();
                            counterToReset.RemoveInstance();
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                //Could not delete instances! Perhaps no access or instance don't exists...
            }
        }
    }
}
