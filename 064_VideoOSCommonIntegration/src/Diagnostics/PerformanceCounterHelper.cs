using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Performance counter helper
    /// </summary>
	public class PerformanceCounterHelper : IPerformanceCounterHelper, IDisposable
	{
        /// <summary>
        /// Guards every access to the counter, so a Dispose on another thread cannot null it in the
        /// middle of a read, write, increment or rename.
        /// </summary>
        private object _lockObj = new object();

        /// <summary>
        /// Null when no counter exists or after Dispose; every member then returns 0 or does
        /// nothing.
        /// </summary>
        private PerformanceCounter _counterInternal;

        /// <summary>
        /// Set only when ids were supplied, and reused by UpdateInstanceName so a renamed instance
        /// keeps the same id suffix.
        /// </summary>
        private Guid[] _instanceIds;

        /// <summary>
        /// The number of instance ids to add to the instance name (3 since the instance name can have a maximum of 127 characters).
        /// </summary>
        public const int InstanceIdsMaxSize = 3;
        /// <summary>
        /// Length of the "..." appended to a cut name.
        /// </summary>
        private const int ElipsisSize = 3;
        /// <summary>
        /// A Guid in its default 36-character form plus the two brackets around it: "[" + 36 + "]"
        /// = 38.
        /// </summary>
        private const int IdSize = 38;
        private const int InstanceNameMaxSize = 127;
        /// <summary>
        /// The single space between the name part and the id suffix.
        /// </summary>
        private const int DelimitorSize = 1;

        /// <summary>
        /// Notifies of the performance counter instance before create.
        /// </summary>
        public static event EventHandler<PerformanceCounterEventArgs> PerformanceCounterInstanceBeforeCreate;

        /// <summary>
        /// Gets the instance name.
        /// </summary>
        /// <value>
        /// The instance name.
        /// </value>
        public string InstanceName
        {
            get; 
            private set;
        }

        /// <summary>
        /// Gets or sets the raw value.
        /// </summary>
        /// <value>
        /// The raw value.
        /// </value>
        public long RawValue
        {
            get 
            { 
                // Checked outside the lock so a helper with no counter never takes the lock, then
                // checked again inside because Dispose may have cleared it in the meantime.
                if(_counterInternal != null)
                {
                    lock (_lockObj)
                    {
                        if (_counterInternal != null)
                        {
                            return _counterInternal.RawValue;
                        }
                    }
                }

                return 0;
            }
            set
            {
                if(_counterInternal != null)
                {
                    lock (_lockObj)
                    {
                        if (_counterInternal != null)
                        {
                            _counterInternal.RawValue = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the instance ids.
        /// </summary>
        /// <returns>The instance ids.</returns>
        public Guid[] GetInstanceIds()
        {
            // Returns a copy, so callers cannot change the ids used for renaming.
            return _instanceIds?.ToArray() ?? new Guid[0];
        }

        /// <summary>
        /// Create an instance name.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <returns></returns>
        /// <remarks> Truncate the instance name at 127 chars.</remarks>
        public static string CreateInstanceName(string instanceName)
        {
            // Truncates first, then replaces characters; the replacements are one for one, so the
            // length stays within 127.
            return ReplaceIllegalCharacters(TruncateInstanceNameAsNeeded(instanceName));
        }

        #region method private static string CreateInstanceName(string instanceName, params Guid[] instanceIds)
        private static string CreateInstanceName(string instanceName, params Guid[] instanceIds)
        {
            // Rejects id counts that cannot fit even with an empty name: 3 ids need 1 + 114 = 115
            // and pass, 4 ids need 1 + 152 = 153 and throw.
            if ((DelimitorSize + (IdSize * instanceIds.Length)) >= InstanceNameMaxSize)
            {
                throw new ArgumentException("The number of instance ids results in exceeding the maximum instance name size of 127 characters.", "instanceIds");
            }

            // First truncate the name at 127 chars with the expectation that ids are appended.
            var truncatedInstanceName = instanceName;
            // The name is cut to leave room for the ellipsis, the space and every id. With one id
            // a 200-character name keeps 127 - 38 - 3 - 1 = 85 characters, giving 85 + 3 + 1 + 38
            // = 127.
            if ((instanceName.Length + DelimitorSize + (IdSize * instanceIds.Length)) > InstanceNameMaxSize)
            {
                truncatedInstanceName = instanceName.Substring(0, InstanceNameMaxSize - (IdSize * instanceIds.Length) - ElipsisSize - DelimitorSize);
                truncatedInstanceName += "...";
            }

            var instanceNameFinal = string.Empty;
            // Ids are concatenated with no separator, for example "[id1][id2]".
            foreach (var id in instanceIds)
            {
                instanceNameFinal = instanceNameFinal +
                    string.Format(CultureInfo.InvariantCulture, "[{0}]",
                    id.ToString());
            }

            // Only the name part needs cleaning; a Guid string holds no parentheses or '#'.
            truncatedInstanceName = ReplaceIllegalCharacters(truncatedInstanceName);

            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", truncatedInstanceName, instanceNameFinal);
        }
        #endregion method private static string CreateInstanceName(string instanceName, params Guid[] instanceIds)

        #region method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName)
        /// <summary>
        /// Create a performance counter helper.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="counterQueueSize">Size of the counter queue.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <returns>The helper, or <c>null</c> if the counter could not be created.</returns>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName)
		{
			return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, null);
		}
        #endregion method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName)

        #region method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long? rawValue)
        /// <summary>
        /// Create a performance counter helper with an initial raw value.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="counterQueueSize">Size of the counter queue.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="rawValue">The raw value.</param>
        /// <returns>The helper, or <c>null</c> if the counter could not be created.</returns>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long? rawValue)
        {
            return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, rawValue);
        }
        #endregion method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long? rawValue)

        #region method static private PerformanceCounterHelper CreatePerformanceCounterHelperInternal(string category, string counterQueueSize, string instanceName, long? rawValue, params Guid[] instanceIds)
        private static PerformanceCounterHelper CreatePerformanceCounterHelperInternal(string category, string counterQueueSize, string instanceName, long? rawValue, params Guid[] instanceIds)
        {
            // Holds the helper only until it is fully set up; cleared on success so the finally
            // block closes it only when setup threw.
            PerformanceCounterHelper perfCounterHelper = null;
            PerformanceCounterHelper results = null;

            try
            {
                perfCounterHelper = new PerformanceCounterHelper();
                // CreateInstance catches most counter failures itself, so a helper can be returned
                // whose counter is absent. An ArgumentException for too many ids is not among the
                // exceptions caught here and reaches the caller.
                perfCounterHelper.CreateInstance(category, counterQueueSize, instanceName, instanceIds);
                if (rawValue != null)
                {
                    // When the counter is absent the RawValue setter does nothing, so the initial
                    // value is silently dropped.
                    perfCounterHelper.RawValue = rawValue.Value;
                }

                results = perfCounterHelper;
                perfCounterHelper = null;
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentNullException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            catch (PlatformNotSupportedException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            finally
            {
                if (perfCounterHelper != null)
                {
                    perfCounterHelper.Close();
                }
            }

            return results;
        }
        #endregion method static private PerformanceCounterHelper CreatePerformanceCounterHelperInternal(string category, string counterQueueSize, string instanceName, long? rawValue, params Guid[] instanceIds)

        #region method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, params Guid[] instanceIds)
        /// <summary>
        /// Create a performance counter helper with using instance ids.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="counterQueueSize">Size of the counter queue.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="instanceIds">The instance ids.</param>
        /// <returns>The helper, or <c>null</c> if the counter could not be created.</returns>
        /// <remarks>The 128 chars instance name limitation applies, decremented by 38 (ie. id size) for every instance are supplied. 
        /// A maximum of 3 ids can be supplied in <see cref="CreatePerformanceCounterHelper(string, string, string, Guid[])"/>: 127-38*3.</remarks>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, params Guid[] instanceIds)
        {
            return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, null, instanceIds);
        }
        #endregion method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, params Guid[] instanceIds)

        #region method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long rawValue, params Guid[] instanceIds)
        /// <summary>
        /// Create a performance counter helper with using instance ids.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="counterQueueSize">Size of the counter queue.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="rawValue">The raw value.</param>
        /// <param name="instanceIds">The instance ids.</param>
        /// <returns>The helper, or <c>null</c> if the counter could not be created.</returns>
        /// <remarks>The 128 chars instance name limitation applies, decremented by 38 (ie. id size) for every instance are supplied. 
        /// A maximum of 3 ids can be supplied in <see cref="CreatePerformanceCounterHelper(string, string, string, Guid[])"/>: 127-38*3.</remarks>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long rawValue, params Guid[] instanceIds)
        {
            return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, rawValue, instanceIds);
        }
        #endregion method static public PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long rawValue, params Guid[] instanceIds)

        #region method static public bool ValidateInstanceName(string instanceName)
        /// <summary>
        /// Verification that the instance name doesn't exceed <see cref="InstanceNameMaxSize"/>.
        /// </summary>
        /// <param name="instanceName"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">instanceName</exception>
        /// <exception cref="ArgumentException">A performance counter instance name can't be empty.;instanceName</exception>
        public static bool ValidateInstanceName(string instanceName)
        {
            // Null and empty names throw rather than return false, so TruncateInstanceNameAsNeeded
            // and CreateInstanceName propagate these exceptions.
            if (instanceName == null)
            {
                throw new ArgumentNullException("instanceName");
            }
            else if (instanceName.Length.Equals(0))
            {
                throw new ArgumentException("A performance counter instance name can't be empty.", "instanceName");
            }

	        // Exactly 127 characters is still valid.
	        return (instanceName.Length <= InstanceNameMaxSize);
	    }
        #endregion method static public bool ValidateInstanceName(string instanceName)

        #region method private static string TruncateInstanceNameAsNeeded(string instanceName)
        /// <summary>
        /// If instance name go beyond <see cref="InstanceNameMaxSize"/>, it's truncated.
        /// </summary>
        /// <param name="instanceName"></param>
        /// <returns></returns>
        private static string TruncateInstanceNameAsNeeded(string instanceName)
        {
            var newInstanceName = instanceName;

            if (!ValidateInstanceName(instanceName))
            {
                var truncatedInstanceName = instanceName;
                // Always true here, because an invalid name is already longer than 127.
                if ((instanceName.Length + DelimitorSize) > InstanceNameMaxSize)
                {
                    // Keeps 124 characters so that adding "..." gives exactly 127; a 200-character
                    // name becomes 124 + 3 = 127.
                    truncatedInstanceName = instanceName.Substring(0, InstanceNameMaxSize - ElipsisSize);
                    truncatedInstanceName = truncatedInstanceName + "...";
                }

                newInstanceName = truncatedInstanceName;
            }

            return newInstanceName;
	    }
        #endregion method private static string TruncateInstanceNameAsNeeded(string instanceName)

        #region method private static string ReplaceIllegalCharacters(string instanceName)
        /// <summary>
        /// Replace illegal peformance counter characters: '(' =&gt; '{', ')' =&gt; '}'  and '#' =&gt;  '-'.
        /// </summary>
        /// <param name="instanceName"></param>
        /// <returns></returns>
        private static string ReplaceIllegalCharacters(string instanceName)
        {
            return instanceName.Replace('(', '{').Replace(')', '}').Replace('#', '-');
        }
        #endregion method private static string ReplaceIllegalCharacters(string instanceName)

        #region method public bool CreateInstance(string categoryName, string counterName, string instanceName, params Guid[] instanceIds)
        /// <summary>
        /// Creates the performance counter instance as needed.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="counterName">Name of the counter.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="instanceIds">The instance ids.</param>
        /// <returns><c>true</c> if a counter instance exists.</returns>
        public bool CreateInstance(string categoryName, string counterName, string instanceName, params Guid[] instanceIds)
        {
            var instanceNameUsed = string.Empty;

            // A params call with no ids passes an empty array, which takes the plain-name path
            // below.
            if (instanceIds != null && instanceIds.Length > 0)
            {
                instanceNameUsed = PerformanceCounterHelper.CreateInstanceName(instanceName, instanceIds);
                _instanceIds = instanceIds;
            }
            else
            {
                instanceNameUsed = PerformanceCounterHelper.CreateInstanceName(instanceName);
            }

            // Stores the name as given, not the truncated or cleaned one, so UpdateInstanceName
            // compares against what the caller passed.
            InstanceName = instanceName;

            try
            {
                if (_counterInternal != null)
                {
                    // If the instance already exists, clean it up first.
                    _counterInternal.RemoveInstance();
                    // The new counter below replaces this one, so a re-created instance does not
                    // keep the old counter's value.
                    _counterInternal.Dispose();
                }
                else if (instanceIds != null)
                {
                    // Raised only on first creation, never when an existing counter is being
                    // replaced.
                    this.OnBeforePerformanceCounterInstanceCreate(categoryName, counterName, instanceNameUsed, Array.ConvertAll(instanceIds, x => x.ToString()));
                }

                // readOnly false gives a writable counter; the category must already exist,
                // otherwise construction throws and the helper stays without a counter.
                _counterInternal = new PerformanceCounter(categoryName, counterName, instanceNameUsed, false);
            }
            catch (InvalidOperationException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            catch (PlatformNotSupportedException)
            {
            }
            catch (UnauthorizedAccessException)
            {
	        }

            // A failure is only reported through this return value; the exceptions above are
            // swallowed.
            return (_counterInternal != null);
        }
        #endregion method public bool CreateInstance(string categoryName, string counterName, string instanceName, params Guid[] instanceIds)

        /// <summary>
        /// Raises <see cref="PerformanceCounterInstanceBeforeCreate"/>.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="counterName">Name of the counter.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="instanceIds">The instance ids.</param>
        protected virtual void OnBeforePerformanceCounterInstanceCreate(string categoryName, string counterName, string instanceName, IEnumerable<string> instanceIds)
        {
            // Copied to a local so a handler removed on another thread between the check and the
            // call cannot cause a null reference.
            var handler = PerformanceCounterInstanceBeforeCreate;
            handler?.Invoke(this, new PerformanceCounterEventArgs(categoryName, counterName, instanceName, instanceIds));
        }

        #region method Increment()
        /// <summary>
        /// Increment.
        /// </summary>
        /// <returns>The incremented value, or 0 if the counter is not available.</returns>
        public long Increment()
        {
            // Counter failures are turned into a return of 0, so 0 cannot tell an unavailable
            // counter from a real value.
            try
            {
                if (_counterInternal != null)
                {
                    lock (_lockObj)
                    {
                        if (_counterInternal != null)
                        {
                            return _counterInternal.Increment();
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            catch (PlatformNotSupportedException)
            {
            }

            return 0;
	    }
        #endregion method Increment()

        #region method IncrementBy(long value)
        /// <summary>
        /// Increment by value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The incremented value, or 0 if the counter is not available.</returns>
        public long IncrementBy(long value)
        {
            try
            {
                if (_counterInternal != null)
                {
                    lock (_lockObj)
                    {
                        if (_counterInternal != null)
                        {
                            return _counterInternal.IncrementBy(value);
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            catch (PlatformNotSupportedException)
            {
            }

            return 0;
	    }
        #endregion method IncrementBy(long value)

        #region method Decrement()
        /// <summary>
        /// Decrement.
        /// </summary>
        /// <returns>The decremented value, or 0 if the counter is not available.</returns>
        public long Decrement()
        {
            try
            {
                if (_counterInternal != null)
                {
                    lock (_lockObj)
                    {
                        if (_counterInternal != null)
                        {
                            return _counterInternal.Decrement();
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            catch (PlatformNotSupportedException)
            {
            }

            return 0;
	    }
        #endregion method Decrement()

        /// <summary>
        /// Updates the instance name.
        /// </summary>
        /// <param name="newInstanceName">New name of the instance.</param>
        public void UpdateInstanceName(string newInstanceName)
        {
            if (_counterInternal == null)
                return;

            // Compares the raw names as passed to CreateInstance, so a name that only differs
            // after cleaning still triggers a rename.
            if (InstanceName.Equals(newInstanceName))
                return;

            lock (_lockObj)
            {
                // Read before RemoveInstance, which drops the instance together with its value; it
                // is written back under the new name below.
                var rawValue = _counterInternal.RawValue;

                // Update the counter instance.
                _counterInternal.RemoveInstance();

                if (_instanceIds != null && _instanceIds.Length > 0)
                {
                    // Uses the same ids as before, so only the name part of the instance changes.
                    _counterInternal.InstanceName = PerformanceCounterHelper.CreateInstanceName(newInstanceName, _instanceIds);
                }
                else
                {
                    _counterInternal.InstanceName = PerformanceCounterHelper.CreateInstanceName(newInstanceName);
                }

                // Writing the value makes the instance appear under the new name.
                _counterInternal.RawValue = rawValue;
                InstanceName = newInstanceName;
            }
	    }

        /// <summary>
        /// Removes the instance.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">The <see cref="P:System.Diagnostics.PerformanceCounter.CategoryName"/> property is not set before reading or updating the counter.-or-The <see cref="P:System.Diagnostics.PerformanceCounter.CounterName"/> property has not been set.-or-The instance name for this counter is not set. </exception><exception cref="T:System.ComponentModel.Win32Exception">The value of the <see cref="T:System.Diagnostics.PerformanceCounterCategoryType"/> enumeration for this category is not valid. </exception><exception cref="T:System.PlatformNotSupportedException">The operating system does not support performance counters. These include Windows 95/98/Me processors earlier than Pentium. </exception>
        public void RemoveInstance()
        {
            if (_counterInternal != null)
            {
                lock (_lockObj)
                {
                    _counterInternal?.RemoveInstance();
                }
            }
	    }

        /// <summary>
        /// Removes the instance and dispose.
        /// </summary>
        public void RemoveInstanceAndDispose()
        {
            if (_counterInternal != null)
            {
                lock (_lockObj)
                {
                    if (_counterInternal != null)
                    {
                        _counterInternal.RemoveInstance();
                        // Dispose takes the same lock again; C# locks are reentrant, so this does
                        // not deadlock.
                        Dispose();
                    }
                }
            }
	    }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            if (_counterInternal != null)
            {
                lock (_lockObj)
                {
                    _counterInternal?.Close();
                }
            }
	    }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_counterInternal != null)
                {
                    lock (_lockObj)
                    {
                        _counterInternal.Dispose();
                        // Cleared so that every later call on this helper sees no counter and
                        // becomes a no-op.
                        _counterInternal = null;
                    }
                }
            }
        }

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The class has no finalizer, so this call only follows the standard dispose pattern.
			GC.SuppressFinalize(this);
		}
	}
}
