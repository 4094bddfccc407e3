/*
 * Lets derived performance-counter categories delete their category and read the high-resolution
 * timer. Derived types supply CategoryName and CreateCategory. DeleteCategory checks that the
 * category exists, empties its writable instances through ClearInstances, and then deletes it.
 * Every failure is swallowed except OutOfMemoryException. The static timer wrappers call kernel32
 * through NativeMethods and return 0 when the call throws.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace VideoOS.Utilities.Diagnostics
{
    public abstract class PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Written as a DWORD by SetLargeFileMappingSize, which is why the constant is a uint.
        /// </summary>
        const uint LargeFileMappingSize = 1048576;

        public PerformanceCounterCategoryBase()
        {
        }

        public abstract string CategoryName
        {
            get;
        }

        public abstract void CreateCategory();

        public virtual void DeleteCategory()
        {
            try
            {
                if (PerformanceCounterCategory.Exists(CategoryName))
                {
                    // Instances are cleared before the category is deleted. Errors from either
                    // step are swallowed below, so a failed delete leaves the category in place
                    // without any signal.
                    ClearInstances();

                    PerformanceCounterCategory.Delete(CategoryName);
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrown so that memory exhaustion is never hidden by the catch-all that
                // follows.
                throw;
            }
            catch (Exception)
            {
                // Best Effort
            }
        }

        public static long QueryPerformanceCounter()
        {
            try
            {
                long nsec;
                // The returned bool is ignored; only an exception from the call leads to the 0
                // result.
                NativeMethods.QueryPerformanceCounter(out nsec);
                return nsec;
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

        public static long QueryPerformanceFrequency()
        {
            try
            {
                long freq;
                // Gives ticks per second. For example, a counter difference of 30000 at 10000000
                // per second is 3 ms. A 0 result means the call threw, so callers must check it
                // before dividing.
                NativeMethods.QueryPerformanceFrequency(out freq);
                return freq;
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

        protected void SetLargeFileMappingSize()
        {
            // Failures here, such as missing write access to HKEY_LOCAL_MACHINE, are not caught
            // and reach the caller.
            Registry.SetValue(
                "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\" + CategoryName + "\\Performance",
                "FileMappingSize", LargeFileMappingSize, RegistryValueKind.DWord);
        }

        protected static class NativeMethods
        {
            [DllImport("Kernel32.dll")]
            public static extern bool QueryPerformanceCounter(out long value);
            [DllImport("Kernel32.dll")]
            public static extern bool QueryPerformanceFrequency(out long value);
        }

        private void ClearInstances()
        {
            try
            {
                PerformanceCounterCategory performanceCounterCategory = new PerformanceCounterCategory(CategoryName);

                foreach (string instanceName in performanceCounterCategory.GetInstanceNames())
                {
                    foreach (PerformanceCounter performanceCounter in performanceCounterCategory.GetCounters(instanceName))
                    {
                        // Each counter is reopened by name with readOnly false so that its
                        // instance can be written and removed.
                        PerformanceCounter openCounter = new PerformanceCounter(CategoryName, performanceCounter.CounterName, instanceName, false);
                        if (!openCounter.ReadOnly)
                        {
                            openCounter.RawValue = 0;
                            openCounter.Close();
                            // The value is zeroed and the handle closed before the instance is
                            // removed from the category.
                            openCounter.RemoveInstance();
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
                // Best effort by just swallowing silently.
            }
        }
    }
}
