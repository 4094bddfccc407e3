using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Wrapper for performance counter.
    /// </summary>
    public class PerformanceCounterHelper : IDisposable, IPerformanceCounterHelper
    {
        /// <summary>
        /// This lock guards every use of _counterInternal. Dispose nulls that field under the same
        /// lock.
        /// </summary>
        private object _lockObj = new object();

        /// <summary>
        /// Each id adds 38 characters: a 36-character Guid plus two brackets. Three ids take 114
        /// characters. A fourth would reach 152, and CreateInstanceName throws at 127 or more.
        /// </summary>
        public const int InstanceIdsMaxSize = 3;
        private const int ElipsisSize = 3; //number of characters used as an ellipsis
        private const int InstanceNameMaxSize = 127; //according to Microsoft documentation: "The length of the instance name must be 127 characters or less". 
        
        //Microsoft info: https://msdn.microsoft.com/en-us/library/system.diagnostics.performancecounter.instancename%28v=vs.110%29.aspx
        private const int DelimitorSize = 1; //number of characters used to seperate instance name and instance Ids.
        
        /// <summary>
        /// This stays null when the category is missing, or after Dispose. Every member then does
        /// nothing or returns 0.
        /// </summary>
        private PerformanceCounter _counterInternal = null;

        private Guid[] _instanceIds = null;


        /// <summary>
        /// Notification on Performance Counter Instance create
        /// </summary>
        public static event EventHandler<PerformanceCounterEventArgs> PerformanceCounterInstanceBeforeCreate;

        /// <summary>
        /// Instance name
        /// </summary>
        public string InstanceName { get; private set; }

        /// <summary>
        /// Standard performance counter raw value.
        /// </summary>
        public long RawValue
        {
            get
            {
                // Don't need lock for simple property get
                if (_counterInternal != null)
                {
                    // The field is re-checked under the lock because Dispose can null it between
                    // the outer check and taking the lock.
                    lock (_lockObj)
                    {
                        if (_counterInternal != null)
                        {
                            return _counterInternal.RawValue;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Don't need lock for simple property set
                if (_counterInternal != null)
                {
                    // The field is re-checked under the lock for the same reason; a write after
                    // Dispose is silently dropped.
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
        /// Gets the Instance Ids associated with this performance counter
        /// </summary>
        /// <returns>Instance Ids</returns>
        public Guid[] GetInstanceIds()
        {
            // ToArray hands out a copy, so callers cannot change the stored ids.
            return _instanceIds?.ToArray() ?? new Guid[0];
        }

        /// <summary>
        /// Create a new instance of the PerformanceCounterHelper
        /// </summary>
        /// <remarks>This is typicaly used when creating a derived instance of the PerformanceCounterHelper</remarks>
        public PerformanceCounterHelper()
        {
        }

        /// <summary>
        /// Create a new instance name and truncates it to the maximum length
        /// </summary>
        /// <param name="instanceName">Instance name</param>
        /// <returns>proper performance counter instance name</returns>
        /// <remarks>The instance name of a performance counter can only by 127 characters long, therefore we will replace the
        /// end to the instance name with '...' if it exceeds the maximum length</remarks>
        public static string CreateInstanceName(string instanceName)
        {
            // Truncation runs first. Replacement swaps one character for one, so the 127-character
            // limit still holds afterwards.
            return ReplaceIllegalCharacters(TruncateInstanceNameAsNeeded(instanceName));
        }

        /// <summary>
        /// Create a new instance name having the optional instance ids attached
        /// </summary>
        /// <param name="instanceName">Instance name</param>
        /// <param name="instanceIds">Instance Ids</param>
        /// <returns>proper performance counter instance name</returns>
        /// <remarks>The instance name of a performance counter can only by 127 characters long, therefore we will replace the
        /// associated instances Ids and instance name with '...' if it exceeds the maximum length</remarks>
        private static string CreateInstanceName(string instanceName, params Guid[] instanceIds)
        {
            // Each id adds "[guid]" at 38 characters; two ids give 76.
            string ids = string.Empty;
            foreach (var id in instanceIds)
            {
                ids += string.Format(CultureInfo.InvariantCulture, "[{0}]", id.ToString());
            }

            // Ids are never shortened, so too many of them throws instead of being cut down.
            if (ids.Length >= InstanceNameMaxSize)
            {
                throw new ArgumentException("The number of instance ids results in exceeding the maximum instance name size of 127 characters.", "instanceIds");
            }

            // This measures the full result: name, one space, then the ids.
            string testInstanceName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", instanceName, ids);
            string newInstanceName = instanceName;
            // Example with a 100-character name and one id: 100 + 1 + 38 = 139 > 127. The name is
            // cut to 127 − 38 − 3 − 1 = 85 characters and "..." is added, giving 85 + 3 + 1 + 38 =
            // 127.
            if (testInstanceName.Length > InstanceNameMaxSize)
            {
                //instance name + instance ids exceeds allowed characters.
                newInstanceName = instanceName.Substring(0, InstanceNameMaxSize - ids.Length - ElipsisSize - DelimitorSize);
                newInstanceName += "...";
            }

            // Unlike the single-argument overload, the name is not trimmed here. The ids contain
            // no illegal characters, so only the name goes through replacement.
            newInstanceName = ReplaceIllegalCharacters(newInstanceName);

            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", newInstanceName, ids);
        }

        /// <summary>
        /// Create new instance of performance counter for both early binding (switch to reference) and late binding (using type name)
        /// </summary>
        /// <param name="category">Category name of counter</param>
        /// <param name="counterQueueSize">Counter name</param>
        /// <param name="instanceName">Instance name</param>
        /// <returns>Instance of PerformanceCounterHelper</returns>
        /// <remarks>This will prevent code failure and gracefull handle if the performance counter was not created in the registry due to error during creation.</remarks>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName)
        {
            // With no ids passed, the params array arrives empty, not null. A null rawValue leaves
            // the counter's value untouched.
            return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, null, PerformanceCounterInstanceLifetime.Global);
        }

        /// <summary>
        /// Create new instance of performance counter for both early binding (switch to reference) and late binding (using type name)
        /// </summary>
        /// <param name="category">Category name of counter</param>
        /// <param name="counterQueueSize">Counter name</param>
        /// <param name="instanceName">Instance name</param>
        /// <param name="instanceIds">Instance Ids</param>
        /// <returns>Instance of PerformanceCounterHelper</returns>
        /// <remarks>This will prevent code failure and gracefull handle if the performance counter was not created in the registry due to error during creation.</remarks>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, params Guid[] instanceIds)
        {
            return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, null, PerformanceCounterInstanceLifetime.Global, instanceIds);
        }

        /// <summary>
        /// Create new instance of performance counter for both early binding (switch to reference) and late binding (using type name)
        /// </summary>
        /// <param name="category">Category name of counter</param>
        /// <param name="counterQueueSize">Counter name</param>
        /// <param name="instanceName">Instance name</param>
        /// <param name="rawValue">Initial performance counter value</param>
        /// <param name="instanceIds">Instance Ids</param>
        /// <returns>Instance of PerformanceCounterHelper</returns>
        /// <remarks>This will prevent code failure and gracefull handle if the performance counter was not created in the registry due to error during creation.</remarks>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long rawValue, params Guid[] instanceIds)
        {
            // The ids arrive as a params array. The initial value is always written.
            return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, rawValue, PerformanceCounterInstanceLifetime.Global, instanceIds);
        }

        /// <summary>
        /// Create new instance of performance counter for both early binding (switch to reference) and late binding (using type name)
        /// </summary>
        /// <param name="category">Category name of counter</param>
        /// <param name="counterQueueSize">Counter name</param>
        /// <param name="instanceName">Instance name</param>
        /// <param name="rawValue">Initial performance counter value</param>
        /// <returns>Instance of PerformanceCounterHelper</returns>
        /// <remarks>This will prevent code failure and gracefull handle if the performance counter was not created in the registry due to error during creation.</remarks>
        public static PerformanceCounterHelper CreatePerformanceCounterHelper(string category, string counterQueueSize, string instanceName, long? rawValue)
        {
            // A null rawValue skips the initial write, so an existing shared value is kept.
            return CreatePerformanceCounterHelperInternal(category, counterQueueSize, instanceName, rawValue, PerformanceCounterInstanceLifetime.Global);
        }

        /// <summary>
        /// Create new instance of performance counter for both early binding (switch to reference) and late binding (using type name)
        /// </summary>
        /// <param name="category">Category name of counter</param>
        /// <param name="counterQueueSize">Counter name</param>
        /// <param name="instanceName">Instance name</param>
        /// <param name="rawValue">Initial performance counter value</param>
        /// <param name="instanceLifetime">Instance lifetime of the performance counter.</param>
        /// <param name="instanceIds">Instance Ids</param>
        /// <returns>Instance of PerformanceCounterHelper</returns>
        /// <remarks>This will prevent code failure and gracefull handle if the performance counter was not created in the registry due to error during creation.</remarks>
        private static PerformanceCounterHelper CreatePerformanceCounterHelperInternal(string category, string counterQueueSize, string instanceName, long? rawValue, PerformanceCounterInstanceLifetime instanceLifetime, params Guid[] instanceIds)
        {
            // perf holds the helper until setup is complete. If an exception escapes before the
            // hand-off, finally closes it.
            PerformanceCounterHelper perf = null;
            PerformanceCounterHelper retval = null;
            // These exception types give a null result, so callers must check for null; other
            // types propagate. A missing category does not give null: it gives a helper that does
            // nothing.
            try
            {
                perf = new PerformanceCounterHelper();
                perf.CreateInstance(category, counterQueueSize, instanceName, instanceLifetime, instanceIds);
                if (rawValue.HasValue)
                {
                    // Writing the value is the first use that opens the counter. Errors such as an
                    // unknown counter name therefore surface here and are caught below.
                    perf.RawValue = rawValue.Value;
                }
                retval = perf; // causes perf = null below which causes us to NOT close this thang until later when retval is not requested anymore.
                perf = null;
            }
            catch (InvalidOperationException)
            {
                // Don't throw
            }
            catch (ArgumentException)
            {
                // Don't throw
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Don't throw
            }
            catch (PlatformNotSupportedException)
            {
                // Don't throw
            }
            catch (UnauthorizedAccessException)
            {
                // Don't throw
            }
            finally
            {
                // perf is non-null here only when an exception ended setup early.
                if (null != perf)
                {
                    perf.Close();
                }
            }

            return retval;
        }

        /// <summary>
        /// Validate the given instance name.
        /// </summary>
        /// <param name="instanceName">the instance name to be validated</param>
        /// <returns>true if the given name is a valid performance counter instance name</returns>
        public static bool ValidateInstanceName(string instanceName)
        {
            // Null and empty names throw rather than returning false. Only the length is checked,
            // not the characters.
            if (instanceName == null)
                throw new ArgumentNullException("instanceName");

            if (instanceName.Length.Equals(0))
                throw new ArgumentException("A performance counter instance name can't be empty.", "instanceName");
                
            // Names of up to 127 characters, inclusive, are valid.
            return instanceName.Length <= InstanceNameMaxSize;
        }

        /// <summary>
        /// Truncates the given instance name to meet the maximum character limitations
        /// </summary>
        /// <param name="instanceName">Instance name</param>
        /// <returns>proper performance counter instance name</returns>
        /// <remarks>The instance name of a performance counter can only by 127 characters long, therefore we will replace the
        /// end to the instance name with '...' if it exceeds the maximum length</remarks>
        private static string TruncateInstanceNameAsNeeded(string instanceName)
        {
            // Trimming happens before the length check, so surrounding spaces do not count. A null
            // name throws here.
            string retVal = instanceName.Trim();
            
            //if the instance name is invalid, start cleaning stuff up
            if (!ValidateInstanceName(retVal))
            {
                //instance name exceeds allowed characters.
                if (retVal.Length + DelimitorSize > InstanceNameMaxSize)
                {
                    // This is reached only for names over 127 characters. The lazy pattern splits
                    // off the last bracketed group at the end: "Cam 1 [x]" gives "Cam 1" and
                    // "[x]".
                    var match = Regex.Match(retVal, @"(?<instanceName>.+?)(?<instanceId>\[[^\[\]]+\])\s*$");
                    string newInstanceName = match.Groups["instanceName"].Value.Trim();
                    string instanceId = match.Groups["instanceId"].Value;

                    //size of allowed character space for the new instance name
                    int newInstanceNameSize = InstanceNameMaxSize - instanceId.Length - ElipsisSize - DelimitorSize;
                    // With a 38-character id, the name may keep 127 − 38 − 3 − 1 = 85 characters.
                    // A 120-character name becomes 85 characters, then "... ", then the id, for
                    // 127 in total.
                    if (match.Success && newInstanceName.Length > 0 && newInstanceNameSize > 0)
                    {
                        retVal = (newInstanceName.Length > newInstanceNameSize)
                                                     ? string.Format(CultureInfo.InvariantCulture, "{0}... {1}", newInstanceName.Substring(0, newInstanceNameSize), instanceId)
                                                     : string.Format(CultureInfo.InvariantCulture, "{0} {1}", newInstanceName, instanceId);
                    }
                    else
                    {
                        // This handles names without a trailing bracketed id, or with an id too
                        // long to fit. It keeps 124 characters plus "...", exactly 127. Any
                        // trailing id is cut.
                        string shortenedInstanceName = retVal.Substring(0, InstanceNameMaxSize - ElipsisSize);
                        retVal = string.Format(CultureInfo.InvariantCulture, "{0}...", shortenedInstanceName);
                    }
                  }
            }

            return retVal;
        }

        /// <summary>
        /// Removes the performance counter invalid identifier.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <returns></returns>
        private static string ReplaceIllegalCharacters(string instanceName)
        {
            // Counter paths use parentheses around the instance and '#' before a duplicate index,
            // so these characters would confuse paths. Each is replaced one-for-one, keeping the
            // length.
            return instanceName.Replace('(', '{').Replace(')', '}').Replace('#', '-');
        }

        /// <summary>
        /// Create new performance performance counter instance.
        /// </summary>
        /// <param name="categoryName">Performance counter category name</param>
        /// <param name="counterName">Performance counter name</param>
        /// <param name="instanceName">Performance counter instance name</param>
        /// <param name="instanceLifetime">the lifetime of the performance counter and all its data stored in the PerfMon log file</param>
        /// <param name="instanceIds">The instance Ids to be added to the performance counter instance name</param>
        /// <returns>If instance was successfully created</returns>
        public bool CreateInstance(string categoryName, string counterName, string instanceName, PerformanceCounterInstanceLifetime instanceLifetime, params Guid[] instanceIds)
        {
            string perfName;
            // An empty params array, which is what the factories without ids pass, takes the plain
            // naming path.
            if (instanceIds != null && instanceIds.Length > 0)
            {
                perfName = CreateInstanceName(instanceName, instanceIds);
                // The caller's array is kept as is. UpdateInstanceName reuses it to rebuild the
                // name.
                _instanceIds = instanceIds;
            }
            else
            {
                perfName = CreateInstanceName(instanceName);
            }
            
            // This keeps the caller's unprocessed name, not perfName. UpdateInstanceName compares
            // against this unprocessed name.
            InstanceName = instanceName;

            try
            {
                // When a helper is reused, its previous instance is removed and released before
                // the new one is set up.
                if (_counterInternal != null)
                {
                    _counterInternal.RemoveInstance();
                    _counterInternal.Dispose();
                }
                else if (instanceIds != null)
                {
                    // This fires only on first creation, with the final instance name. Factory
                    // calls pass an empty array rather than null, so it fires for them even
                    // without ids.
                    OnBeforePerformanceCounterInstanceCreate(categoryName, counterName, perfName, Array.ConvertAll(instanceIds, x => x.ToString()));
                }

                // If the category is missing, the field stays null and the method returns false.
                // This method never registers a category.
                if (PerformanceCounterCategory.Exists(categoryName))
                {
                    _counterInternal = new PerformanceCounter();
                    _counterInternal.CategoryName = categoryName;
                    _counterInternal.CounterName = counterName;
                    _counterInternal.InstanceName = perfName;
                    _counterInternal.ReadOnly = false;   //If ReadOnly performance counter change to true, instance name validation don't apply since the performance counter values are handled by a different process.
                    // The lifetime is set before any value access, because it cannot change once
                    // the counter has been opened.
                    _counterInternal.InstanceLifetime = instanceLifetime;
                }

            }
            catch (InvalidOperationException)
            {
                // Don't throw
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Don't throw
            }
            catch (PlatformNotSupportedException)
            {
                // Don't throw
            }
            catch (UnauthorizedAccessException)
            {
                // Don't throw
            }

            // This is true only when the category existed and no exception occurred before the
            // counter was assigned.
            return (_counterInternal != null);
        }
        
        protected virtual void OnBeforePerformanceCounterInstanceCreate(string categoryName, string counterName, string instanceName, System.Collections.Generic.IEnumerable<string> instanceIds)
        {
            // The event is static, so one subscriber sees creations from every helper in the
            // process. It runs synchronously, before the counter is set up.
            var handler = PerformanceCounterInstanceBeforeCreate;
            handler?.Invoke(this, new PerformanceCounterEventArgs(categoryName, counterName, instanceName, instanceIds));
        }

        /// <summary>
        /// Perform a thread-safe increment of the performance counter.
        /// </summary>
        /// <returns>Incremented performance counter raw value</returns>
        /// <remarks>
        /// Even if we perform a thread-safe increment and thus cause the performance counter engine to 
        /// perform an interlocked increment the performance counter engine still doesn't handle concurrency.
        /// Since we may have multiple threads in the same process all incrementing the performance counter 
        /// instance with different instance names, we concider this a bug in the implementation of the performance 
        /// counter engine and manually perform a lock to protect it.  
        /// </remarks>
        public long Increment()
        {
            // It returns 0 when no counter exists or an error is caught, so a 0 result is
            // indistinguishable from a real value of 0.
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
                // Don't throw
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Don't throw
            }
            catch (PlatformNotSupportedException)
            {
                // Don't throw
            }
            return 0;
        }

        /// <summary>
        /// Perform a thread-safe add to the performance counter.
        /// </summary>
        /// <returns>Incremented performance counter raw value</returns>
        /// <remarks>
        /// Even if we perform a thread-safe add and thus cause the performance counter engine to 
        /// perform an interlocked add the performance counter engine still doesn't handle concurrency.
        /// Since we may have multiple threads in the same process all adding the performance counter 
        /// instance with different instance names, we concider this a bug in the implementation of the performance 
        /// counter engine and manually perform a lock to protect it.  
        /// </remarks>
        public long IncrementBy(long value)
        {
            // Negative values reduce the counter. The return value is 0 on the same conditions as
            // in Increment.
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
                // Don't throw
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Don't throw
            }
            catch (PlatformNotSupportedException)
            {
                // Don't throw
            }
            return 0;
        }

        /// <summary>
        /// Perform a thread-safe decrement of the performance counter.
        /// </summary>
        /// <returns>Decremented performance counter raw value</returns>
        /// <remarks>
        /// Even if we perform a thread-safe decrement and thus cause the performance counter engine to 
        /// perform an interlocked decrement the performance counter engine still doesn't handle concurrency.
        /// Since we may have multiple threads in the same process all decrementing the performance counter 
        /// instance with different instance names, we concider this a bug in the implementation of the performance 
        /// counter engine and manually perform a lock to protect it.  
        /// </remarks>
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
                // Don't throw
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Don't throw
            }
            catch (PlatformNotSupportedException)
            {
                // Don't throw
            }
            return 0;
        }

        /// <summary>
        /// Update performance counter instance name.
        /// </summary>
        /// <param name="newInstanceName">New instance name</param>
        public void UpdateInstanceName(string newInstanceName)
        {
            // Without a counter nothing changes, and InstanceName keeps its old value.
            if (_counterInternal == null)
            {
                return;
            }

            // This is an ordinal, case-sensitive comparison against the caller's earlier
            // unprocessed name, done before taking the lock.
            if (InstanceName.Equals(newInstanceName))
            {
                return;
            }

            lock (_lockObj)
            {
                // The value is read before removal, because removing the instance drops its shared
                // value. It is written back under the new name, so the count carries over.
                var oldRawValue = _counterInternal.RawValue;
                _counterInternal.RemoveInstance();
                if (_instanceIds != null && _instanceIds.Length > 0)
                {
                    // The same ids are reused, so the new name keeps its "[guid]" suffix.
                    _counterInternal.InstanceName = CreateInstanceName(newInstanceName, _instanceIds);
                }
                else
                {
                    _counterInternal.InstanceName = CreateInstanceName(newInstanceName);
                }

                _counterInternal.RawValue = oldRawValue;
                InstanceName = newInstanceName;
            }
        }

        /// <summary>
        /// Remove associated performance counter instance.
        /// </summary>
        /// <remarks>
        /// Note that by calling this method the performance counter can't be used any longer, even if 
        /// it is possible to establish a new performance counter instance at a later point with the same name.
        /// If you wish to reuse the object instance the use RemoveInstanceAndDispose() instead.
        /// </remarks>
        public void RemoveInstance()
        {
            if (null != _counterInternal)
            {
                // The lock stops removal from racing with writers on other threads. The counter
                // object itself stays assigned.
                lock (_lockObj)
                {
                    _counterInternal?.RemoveInstance();
                }
            }
        }

        /// <summary>
        /// Remove associated performance counter instance and dispose.
        /// </summary>
        public void RemoveInstanceAndDispose()
        {
            if (null != _counterInternal)
            {
                lock (_lockObj)
                {
                    if (null != _counterInternal)
                    {
                        _counterInternal.RemoveInstance();
                        // Dispose takes the same lock again while it is held here. Monitor locks
                        // are re-entrant, so this does not block.
                        Dispose();
                    }
                }
            }
        }

        #region Dispose...
        /// <summary>
        /// Close performance counter.
        /// </summary>
        public void Close()
        {
            if (null != _counterInternal)
            {
                lock (_lockObj)
                {
                    // This releases the counter's resources but leaves the field set, unlike
                    // Dispose, and does not remove the instance.
                    _counterInternal?.Close();
                }
            }
        }

        /// <summary>
        /// Actually dispose the object. 
        /// </summary>
        /// <param name="disposing">true if called directly from user code, false if called from from the runtime Finalizer destructor.</param>
        protected virtual void Dispose(bool disposing)
        {
            // This class declares no finalizer, so only the disposing path does any work.
            if (disposing)
            {
                if (null != _counterInternal)
                {
                    lock (_lockObj)
                    {
                        _counterInternal?.Dispose();
                        // Nulling the field makes every other member a no-op and makes repeated
                        // Dispose calls harmless.
                        _counterInternal = null;
                    }
                }
            }
        }

        /// <summary>
        /// Public dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This has an effect only if a derived type declares a finalizer.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
