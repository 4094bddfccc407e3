using VideoOS.Platform.Data;

namespace VideoOS.Platform.Background
{
    /// <summary>
    /// Used to call methods on the EventServer.
    /// Please use command shells instead.
    /// </summary>
    public class EventServerControl
    {
        /// <summary>
        /// Created lazily on first read and not locked, so two threads can each create one; the
        /// setter lets a host install a derived implementation.
        /// </summary>
        private static EventServerControl _instance;

        /// <summary>
        /// The Instance type guiVersion for the EventService
        /// </summary>
        public static EventServerControl Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new EventServerControl();
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// Create an Alarm
        /// </summary>
        /// <param name="eventData"></param>
        public virtual void CreateAlarm(EventData eventData)
        { 
        }

        /// <summary>
        /// Inform the EventServer of the item status changes in this application
        /// </summary>
        /// <param name="item">item with new status</param>
        public virtual void ItemStatusChanged(Item item)
        {}

        /// <summary>
        /// Inform the EventServer of the item context menu changes in this application
        /// </summary>
        /// <param name="item">item with new context menu traits</param>
        public virtual void ItemContextMenuChanged(Item item)
        { }
    }
}
