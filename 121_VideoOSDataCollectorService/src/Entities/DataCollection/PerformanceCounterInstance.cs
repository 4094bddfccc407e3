using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.DataCollector.Service.Entities.DataCollection
{
    /// <summary>
    /// Identifies one counter by category, counter and instance name, and keeps a derived Path in
    /// sync with them.
    /// </summary>
    public class PerformanceCounterInstance
    {
        private string _instanceName;
        private string _counterName;
        private string _categoryName;
        private string _path = "Unknown";
        private Guid _instanceId = Guid.Empty;

        /// <summary>
        /// Constructs a new PerformanceCounterInstance object
        /// </summary>
        /// <param name="instanceName"></param>
        /// <param name="counterName"></param>
        /// <param name="categoryName"></param>
        public PerformanceCounterInstance(string instanceName, string counterName, string categoryName)
        {
            InstanceName = instanceName;
            CounterName = counterName;
            CategoryName = categoryName;
        }

        //Make this visible to collect the path
        /// <summary>
        /// Access to the category name
        /// </summary>
        public string CategoryName
        {
            get
            {
                return _categoryName;
            }
            set
            {
                _categoryName = value;
                RecalculatePath();
            }
        }

        /// <summary>
        /// Access to the counter name and path
        /// </summary>
        public string CounterName
        {
            get
            {
                return _counterName;
            }
            set
            {
                _counterName = value;
                RecalculatePath();
            }
        }

        /// <summary>
        /// Access to the instance name and path
        /// </summary>
        public string InstanceName
        {
            get
            {
                return _instanceName;
            }
            set
            {
                _instanceName = value;
                // A bracketed GUID anywhere in the name is parsed here, so the Path built below
                // uses the parsed Guid's standard text instead of the name as given.
                _instanceId = InstanceNameContainsId(_instanceName, out var id) ? id : Guid.Empty;
                RecalculatePath();
            }
        }

        public PerformanceCounterType CounterType
        {
            get; set;
        }

        public bool CounterDirection
        {
            get; set;
        }

        public bool EnableHistory
        {
            get; set;
        }
        
        public bool TriggerStatePerValue
        {
            get; set;
        }

        public PerformanceCounterCategoryType CategoryType
        {
            get; set;
        }

        public int SampleFrequency { get; set; }
        /// <summary>
        /// Returns a readonly private variable which cannot be initialized in this object.
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }
        }

        /// <summary>
        /// GetHashCode Implementation.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // This hash combines the same three names that Equals compares, so equal instances
            // hash alike and are found as the same key in a dictionary or set.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (CategoryName?.GetHashCode() ?? 0);
                hash = hash * 31 + (CounterName?.GetHashCode() ?? 0);
                hash = hash * 31 + (InstanceName?.GetHashCode() ?? 0);
                return hash;
            }
        }

        /// <summary>
        /// Returns true if all paths match
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool operator ==(PerformanceCounterInstance p1, PerformanceCounterInstance p2)
        {
            // Reference check first covers both-null, so null == null is true and p1.Equals is
            // never called on null.
            if (ReferenceEquals(p1, p2))
                return true;
            if (p1 is null)
                return false;
            return p1.Equals(p2);
        }

        /// <summary>
        /// Returns true if any path do not match
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool operator !=(PerformanceCounterInstance p1, PerformanceCounterInstance p2)
        {
            return !(p1 == p2);
        }

        /// <summary>
        /// Equals of instance, assumes paths are still set the same after creation
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var inst = obj as PerformanceCounterInstance;

            // This uses the overloaded ==, which returns false for a non-null left side compared
            // with null only through Equals, so a non-instance obj ends up here as null.
            if (inst == default(PerformanceCounterInstance))
                return false;
            // Equality compares the three names, not Path, so two instances whose GUID text
            // differs only in format are still unequal.
            return inst.CategoryName == CategoryName && inst.CounterName == CounterName && inst.InstanceName == InstanceName;
        }

        public static bool InstanceNameContainsId(string path, out Guid id)
        {
            return Guid.TryParse(ExtractIdFromPath(path), out id);
        }

        /// <summary>
        /// Returns the text between the last '[' and the last ']', or empty when either is missing
        /// or they are out of order. Example: "cam[abc]" gives "abc".
        /// </summary>
        private static string ExtractIdFromPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return string.Empty;
            var start = path.LastIndexOf('[');
            var end = path.LastIndexOf(']');
            if (start != -1 && end != -1 && start < end)
            {
                return path.Substring(start + 1, end - start - 1);
            }
            return string.Empty;
        }

        /// <summary>
        /// Rebuilds the path from all three names whenever one of them changes. While category or
        /// counter is empty the path stays "Unknown". Example: category "Processor", counter "%
        /// Processor Time", instance "_Total" gives "\Processor(_Total)\% Processor Time".
        /// </summary>
        private void RecalculatePath()
        {
            var value = "Unknown";
            if (!string.IsNullOrEmpty(CategoryName) && !string.IsNullOrEmpty(CounterName))
            {
                if (string.IsNullOrEmpty(InstanceName))
                    value = string.Format(CultureInfo.InvariantCulture, "\\{0}\\{1}", CategoryName, CounterName);
                else if(_instanceId != Guid.Empty)
                {
                    value = string.Format(CultureInfo.InvariantCulture, "\\{0}([{1}])\\{2}", CategoryName, _instanceId.ToString(), CounterName);
                }
                else
                {
                    value = string.Format(CultureInfo.InvariantCulture, "\\{0}({1})\\{2}", CategoryName, InstanceName, CounterName);
                }
            }
            _path = value;
        }
    }
}
