/*
 * Holds the request timeout, in whole seconds, and the largest accepted request size, defaulting
 * to five seconds and 100 MB. It converts both to and from a name/value section.
 */
using System;
using System.Collections.Specialized;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    [System.Runtime.Serialization.DataContract]
    public class HttpSettingsConfig : IConfigSection
    {
        public HttpSettingsConfig()
        {
            RequestTimeout = TimeSpan.FromSeconds(5);
            // 100 * 1024 * 1024 = 104,857,600 bytes; the product fits in an int and is stored as a
            // long.
            MaximumContentRequestSize = 100 * 1024 * 1024;
        }

        [System.Runtime.Serialization.DataMember]
        public TimeSpan RequestTimeout { get; private set; }

        public const string NameRequestTimeout = "RequestTimeout";

        /// <summary>
        /// Largest request body, in bytes, that the server reads (100 MB unless the section sets it).
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public long MaximumContentRequestSize { get; private set; }

        public const string NameMaximumContentRequestSize = "MaximumContentRequestSize";

        #region IConfigSection Members

        public string SectionName
        {
            get { return "HttpSettings"; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // RequestTimeout is required: a missing or non-numeric value makes Int32.Parse
                // throw, the call returns false and the size below is not read.
                RequestTimeout = TimeSpan.FromSeconds(Int32.Parse(section[NameRequestTimeout]));
                // The size key is optional; without it the current value stays, which is 100 MB by
                // default.
                if (section[NameMaximumContentRequestSize] != null)
                    MaximumContentRequestSize = Int64.Parse(section[NameMaximumContentRequestSize]);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // The cast drops fractions, so 2.7 seconds is written as 2. Values read from the
                // section are always whole seconds.
                serverSection[NameRequestTimeout] = ((int)RequestTimeout.TotalSeconds).ToString();
                serverSection[NameMaximumContentRequestSize] = MaximumContentRequestSize.ToString();
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        #endregion
    }
}
