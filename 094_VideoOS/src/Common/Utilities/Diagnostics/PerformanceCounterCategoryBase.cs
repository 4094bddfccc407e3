using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace VideoOS.Common.Utilities.Diagnostics
{
  /// <summary>
  /// Base class for performance counter categories.
  /// </summary>
  public abstract class PerformanceCounterCategoryBase
  {
    /// <summary>
    /// Gets the name of the performance counter category.
    /// </summary>
    /// <value>The name of the performance counter category.</value>
    public abstract string CategoryName { get; }

    /// <summary>
    /// Creates the performance counter category, registering the performance counters.
    /// </summary>
    public abstract void CreateCategory();

    /// <summary>
    /// Gets the value of the high-resolution performance counter, if the system hardware supports it; otherwise 0.
    /// </summary>
    public static long QueryPerformanceCounter()
    {
      // Any failure of the native call, such as the entry point being unavailable, yields 0
      // instead of an exception; only OutOfMemoryException propagates.
      try
      {
        long value;
        NativeMethods.QueryPerformanceCounter(out value);
        return value;
      } catch (OutOfMemoryException) {
        throw;
      } catch { /* Platform does not support high-resolution performance counter, report back 0 */ }

      return 0;
    }

    /// <summary>
    /// Gets the frequency of the high-resolution performance counter, if the system hardware supports it; otherwise 0.
    /// </summary>
    public static long QueryPerformanceFrequency()
    {
      try
      {
        long value;
        NativeMethods.QueryPerformanceFrequency(out value);
        return value;
      } catch (OutOfMemoryException) {
        throw;
      } catch { /* Platform does not support high-resolution performance counter, report back 0 */ }

      // A result of 0 means there is no high-resolution timer, so callers must check for it before
      // dividing a counter difference by the frequency.
      return 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PerformanceCounterCategoryBase"/> class.
    /// </summary>
    public PerformanceCounterCategoryBase()
    {
    }

    /// <summary>
    /// Ensures that resources are freed and other cleanup operations.
    /// </summary>
    ~PerformanceCounterCategoryBase()
    {
    }

    /// <summary>
    /// Deletes the performance counter category, if it exists. The derived subclass must ensure that no performance counters are used
    /// when this method is called.
    /// </summary>
    public virtual void DeleteCategory()
    {
      try
      {
        // A missing category is a no-op. Every failure except OutOfMemoryException is swallowed,
        // so callers get no signal that deletion failed.
        if (PerformanceCounterCategory.Exists(CategoryName))
        {
          // Instances are cleared before the category itself is deleted.
          ClearInstances();
          PerformanceCounterCategory.Delete(CategoryName);
        }
      } catch (OutOfMemoryException) {
        throw;
      } catch (Exception) { /* Exceptions are ignored */ }
    }

    /// <summary>
    /// Clears the counter instances in a category to prepare for deletion of the category.
    /// </summary>
    private void ClearInstances()
    {
      try
      {
        // Based on http://support.microsoft.com/default.aspx?scid=kb%3Ben-us%3B841298&x=10&y=22
        PerformanceCounterCategory category = new PerformanceCounterCategory(CategoryName);
        // An empty instance list leaves nothing to clear, and the category is then deleted
        // directly.
        foreach (string instance in category.GetInstanceNames())
        {
          foreach (PerformanceCounter counter in category.GetCounters(instance))
          {
            // RemoveInstance only works on a counter opened with readOnly false, so a writable
            // counter is opened for each counter and instance pair.
            PerformanceCounter perfCounterToBeRemoved =
              new PerformanceCounter(CategoryName, counter.CounterName, instance, false);
            if (!perfCounterToBeRemoved.ReadOnly)
            {
              // The raw value is reset and the handle closed before the instance is removed.
              perfCounterToBeRemoved.RawValue = 0;
              perfCounterToBeRemoved.Close();
              perfCounterToBeRemoved.RemoveInstance();
            }
          }
        }
      } catch (OutOfMemoryException) {
        // Failures while clearing are swallowed, so the category deletion in DeleteCategory is
        // still attempted.
        throw;
      } catch (Exception) { /* Exceptions are ignored */ }
    }

    /// <summary>
    /// Helper class for calling native methods.
    /// </summary>
    protected static class NativeMethods
    {
      /// <summary>
      /// Retrieves the current value of the high-resolution performance counter, if one is installed.
      /// </summary>
      /// <param name="value">Receives the current performance-counter value.</param>
      [DllImport("Kernel32.dll")]
      public static extern bool QueryPerformanceCounter(out long value);

      /// <summary>
      /// Retrieves the frequency of the high-resolution performance counter, if one exists.
      /// </summary>
      /// <param name="value">Receives the current performance-counter frequency.</param>
      [DllImport("Kernel32.dll")]
      public static extern bool QueryPerformanceFrequency(out long value);
    }
  }
}
