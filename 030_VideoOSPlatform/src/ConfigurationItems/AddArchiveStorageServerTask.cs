/*
 * Gathers the settings for a server task that adds archive storage, holding each one as a string
 * in the shared configuration wrapper. Execute invokes "AddArchiveStorage" on that wrapper, so the
 * properties should be filled in first. Setters convert numbers to invariant-culture text and mark
 * the wrapper dirty. Getters parse the text back and return 0 when parsing fails, so a zero result
 * can mean unset, unparseable or a real zero.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds an archive storage
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddArchiveStorageServerTask : ServerTask
    {
        internal AddArchiveStorageServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add ArchiveStorage Server Task
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddArchiveStorage", null));
        }

        /// <summary>
        /// The value of the Name property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the Description property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get
            {
                return Wrapper.GetPropertyValue("Description");
            }
            set
            {
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the DiskPath property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DiskPath
        {
            get
            {
                return Wrapper.GetPropertyValue("DiskPath");
            }
            set
            {
                Wrapper.SetPropertyValue("DiskPath", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the TargetFramerate property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double TargetFramerate
        {
            get
            {
                var res = Wrapper.GetPropertyValue("TargetFramerate");
                double result = 0;
                // NumberStyles.Any with the invariant culture reads "12.5" as 12.5 whatever the
                // thread culture, matching the invariant text the setter writes.
                if (double.TryParse(res, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                    return result;
                return 0;
            }
            set
            {
                // Written with the invariant culture, so 12.5 is stored as "12.5" and not "12,5"
                // under a culture that uses a decimal comma.
                Wrapper.SetPropertyValue("TargetFramerate", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the RetainMinutes property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RetainMinutes
        {
            get
            {
                var res = Wrapper.GetPropertyValue("RetainMinutes");
                int result = 0;
                // Unlike TargetFramerate, this parse uses the current culture. Text outside the
                // int range, such as "3000000000", fails and gives 0.
                if (int.TryParse(res, out result))
                    return result;
                return 0;
            }
            set
            {
                // Formatted with the invariant culture, as for the other numeric properties here,
                // so the stored text does not depend on the thread culture.
                Wrapper.SetPropertyValue("RetainMinutes", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the MaxSize property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int MaxSize
        {
            get
            {
                var res = Wrapper.GetPropertyValue("MaxSize");
                int result = 0;
                // Same fallback as RetainMinutes: a missing, non-numeric or out-of-range value
                // reads back as 0.
                if (int.TryParse(res, out result))
                    return result;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("MaxSize", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
}
