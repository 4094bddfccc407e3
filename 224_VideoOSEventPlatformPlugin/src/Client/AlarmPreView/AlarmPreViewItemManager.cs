/*
 * Keeps the settings of one alarm preview view item as four flags in the item's property bag, and
 * creates the view item and properties controls that work with them. Each flag is stored as the
 * text of a bool, reads back as true when missing or unparseable, and is saved immediately on
 * every set.
 */
using VideoOS.Platform.Client;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    public class AlarmPreViewItemManager : ViewItemManager
    {
        public AlarmPreViewItemManager()
            : base("AlarmPreViewItemManager")
        {
        }

        /// <summary>
        /// Each read builds a new control through GenerateViewItemUserControl rather than returning
        /// a cached one.
        /// </summary>
        public AlarmPreViewItemUserControl AlarmPreViewViewItemUserControl
        {
            get { return (AlarmPreViewItemUserControl)GenerateViewItemUserControl(); }
        }

        public AlarmPreViewPropertiesUserControl AlarmPreViewPropertiesUserControl
        {
            get { return (AlarmPreViewPropertiesUserControl)GeneratePropertiesUserControl(); }
        }

        /// <summary>
        /// These are the property keys. Renaming one leaves earlier saved values unread, so that
        /// flag falls back to true.
        /// </summary>
        private string SHOWDUPLICATES = "ShowDuplicates";
        private string SHOWOVERLAY = "ShowOverlay";
        private string SHOWSOURCE = "ShowSource";
        private string SHOWRELATED = "ShowRelated";

        public bool ShowDuplicates
        {
            get
            {
                string prop = GetProperty(SHOWDUPLICATES);
                bool result;
                // A null or malformed value such as "yes" fails TryParse and yields the default
                // true. bool.TryParse accepts "True" or "false" in any letter case.
                if (bool.TryParse(prop, out result))
                    return result;
                return true;
            }
            set
            {
                string val = value.ToString();
                SetProperty(SHOWDUPLICATES, val);
                // Because SaveProperties runs on every set, changing several flags saves the
                // properties once per flag.
                SaveProperties();
            }
        }

        public bool ShowOverlay
        {
            get
            {
                string prop = GetProperty(SHOWOVERLAY);
                bool result;
                if (bool.TryParse(prop, out result))
                    return result;
                return true;
            }
            set
            {
                string val = value.ToString();
                SetProperty(SHOWOVERLAY, val);
                SaveProperties();
            }
        }

        public bool ShowSource
        {
            get
            {
                string prop = GetProperty(SHOWSOURCE);
                bool result;
                if (bool.TryParse(prop, out result))
                    return result;
                return true;
            }
            set
            {
                string val = value.ToString();
                SetProperty(SHOWSOURCE, val);
                SaveProperties();
            }
        }

        public bool ShowRelated
        {
            get
            {
                string prop = GetProperty(SHOWRELATED);
                bool result;
                if (bool.TryParse(prop, out result))
                    return result;
                return true;
            }
            set
            {
                string val = value.ToString();
                SetProperty(SHOWRELATED, val);
                SaveProperties();
            }
        }

        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            return new AlarmPreViewItemUserControl(this);
        }

        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return new AlarmPreViewPropertiesUserControl(this);
        }
    }
}
