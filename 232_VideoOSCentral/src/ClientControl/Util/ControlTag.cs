using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Util
{
    /// <summary>
    /// Stored in a control's Tag so that HelpRequested opens topic helpId.
    /// </summary>
    public class ControlTag
    {
        /// <summary>
        /// The forms that tag themselves by kind.
        /// </summary>
        public enum ControlTagEnum
        {
            MapSettingsForm
        }

        /// <summary>
        /// The help topic of a control without a topic of its own, as HelpRequested uses it.
        /// </summary>
        public const int DefaultHelpId = 15;

        public int helpId;
        public object entity;

        public ControlTag(int helpId)
        {
            this.helpId = helpId;
        }

        /// <summary>
        /// A tag that names the kind of entity that the control shows; no topic is known for it.
        /// </summary>
        public ControlTag(EntityType entity) : this(DefaultHelpId)
        {
            this.entity = entity;
        }

        public ControlTag(ControlTagEnum entity) : this(DefaultHelpId)
        {
            this.entity = entity;
        }
    }

    /// <summary>
    /// The kinds of entity that a control can be tagged with.
    /// </summary>
    public enum EntityType
    {
        AlarmList
    }
}
