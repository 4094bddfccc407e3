using System.Collections.Generic;
using System.Collections.Specialized;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    public partial class DisableWatchdogRuleConfig : IConfigSection
    {
        /// <summary> The section name </summary>
        public string SectionName { get; private set; }

        /// <summary> Video params being transfered </summary>
        public VideoParams VideoParams { get; private set; }

        /// <summary>
        /// Init the configuration from the nameValue collaction
        /// </summary>
        /// <param name="section"> The nameValueCollaction from the config file </param>
        public bool InitFromCollection(NameValueCollection section)
        {
            // Without a collection the section stays inactive, because VideoParams remains null
            // and IsActive returns false.
            if (section == null)
            {
                return false;
            }

            // Keys are copied into a dictionary because InitFromDict takes a dictionary; a
            // duplicate key simply overwrites the earlier value.
            Dictionary<string, string> newsection = new Dictionary<string, string>();
            foreach (var item in section.AllKeys)
            {
                newsection[item] = section[item];
            }

            VideoParams = new VideoParams();
            // The mask argument is passed through unchanged; do not reinterpret it here.
            VideoParams.InitFromDict(newsection, 536810495u, false);
            return true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sectionName"></param>
        public DisableWatchdogRuleConfig(string sectionName)
        {
            SectionName = sectionName;
        }

        /// <summary>
        /// Return true if active
        /// </summary>
        /// <returns></returns>
        public bool IsActive()
        {
            // The section counts as active only after a successful init that left at least one
            // parameter bit set.
            return VideoParams != null && VideoParams.ParamMask != 0;
        }
    }
}
