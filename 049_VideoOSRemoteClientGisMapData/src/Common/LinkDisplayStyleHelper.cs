using System.Collections.Generic;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Helper to transformed enumerated type to a localized dictionary
    /// </summary>
    public static class LinkDisplayStyleHelper
    
    {
        /// <summary>
        /// Convert the enum to a localized dictionary
        /// </summary>
        public static Dictionary<LinkDisplayStyle, string> TranslatedDisplayStyles
        {
            get
            {
                // A new dictionary on every get, so the texts follow the resource culture at the
                // moment of the call, and callers may change the result freely.
                Dictionary<LinkDisplayStyle, string> ret = new Dictionary<LinkDisplayStyle, string>();
                ret.Add(LinkDisplayStyle.IconAndText, resources.Strings.LinkDisplayStyleIconAndText);
                ret.Add(LinkDisplayStyle.IconOnly, resources.Strings.LinkDisplayStyleIconOnly);
                return ret;
            }
        }
    }
}
