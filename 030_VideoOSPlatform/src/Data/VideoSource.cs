using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Live;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A class that represents a video source - either a playback source, or a live source.
    /// </summary>
    public abstract class VideoSource
    {
        /// <summary>
        /// Registration handle for the configuration-change receiver; null means not registered,
        /// and Init relies on that to register only once.
        /// </summary>
        private object _regObj1;

        /// <summary>
        /// Initialize the video source sets the desired output picture size.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public abstract void Init(int width, int height);

        /// <summary>
        /// Get the video source data for a specific DateTime. 
        /// </summary>
        /// <remarks>
        /// This is critical for jpeg playback as getting a picture from any other time will cause an error.
        /// Get the exact image at the time specified when playing jpeg images because
        /// as each jpeg have unique sequence ids.
        /// The method will attempt to retrieve the closest matching image at same time later than the time requested, firstly within 1 second after, 
        /// secondly within 2 seconds after unless the VMS server settings have been changed. 
        /// </remarks>
        /// <param name="dateTime"></param>
        /// <returns>The video data</returns>
        public abstract object Get(DateTime dateTime);

        /// <summary>
        /// Get the video source nearest to a specific DateTime.  You should never call this method if your video source is housed in
        /// a VideoViewerItem. Calling the method GetDisplayTimestampAdjusted on VideoViewerItem is the preferred method to get the
        /// nearest image to a specific DateTime.
        /// </summary>
        /// <remarks>
        /// This can be used when playing playback mpeg streams since these can be quite difficult to get the exact
        /// image at the exact time when examining some files.  Using this method will give you the previous image, or the next image to the video
        /// source at the time specified.
        /// The method will attempt to retrieve the closest matching image before the time requested, firstly within 1 second before, secondly within 2 seconds before,
        /// unless the VMS server settings have been changed.
        /// </remarks>
        /// <param name="dateTime"></param>
        /// <returns>The video data</returns>
        public abstract object GetNearest(DateTime dateTime);

        /// <summary>
        /// Abstract with no summary here; each derived source decides how "at or before" is
        /// resolved.
        /// </summary>
        public abstract object GetAtOrBefore(DateTime dateTime);

        /// <summary>
        /// Get the next data in the sequence.
        /// </summary>
        /// <remarks>
        /// Example: jpeg images in sequence, following a previous call to Get or GetNearest.
        /// </remarks>
        /// <returns>The video data</returns>
        public abstract object GetNext();

        /// <summary>
        /// Get next Video data, starting at exact time given,
        /// if there are frames avilable before that time those should not be included.
        /// If exact time is not possible, next available video data will be returned.
        /// </summary>
        public abstract List<object> Get(DateTime dateTime, TimeSpan maxTimeAfter, int maxCountAfter);

        /// <summary>
        /// Initialise a video source.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214", Justification = "The Item is not actually overloaded - so this works fine.  virtual not taken out to avoid issues with compatibility")]
        public VideoSource(Item item)
        {
            Item = item;
        }

        /// <summary>
        /// Initialize communication with the video source
        /// </summary>
        public virtual void Init()
        {
            // Guard makes repeated Init calls harmless: without it each call would add another
            // receiver and only the last handle would be kept for Close.
            if (_regObj1 == null)
                // Register for changes in Item configurations...
                _regObj1 = EnvironmentManager.Instance.RegisterReceiver(
                    SystemConfigChangedEvent,
                    new Messaging.MessageIdFilter(Messaging.MessageId.System.LocalConfigurationChangedIndication)
                );
        }

        /// <summary>
        /// Close communication with the video source.
        /// Re-open the communication with Init()
        /// </summary>
        public virtual void Close()
        {
            // Called even when Init never ran, so the handle passed may be null. Clearing it
            // afterwards lets a later Init register again.
            EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
            _regObj1 = null;
        }

        /// <summary>
        /// The item (camera) reference for this video source.
        /// </summary>
        public virtual Item Item { get; internal set; }

        #region EM callback

        /// <summary>
        /// Keeps Item pointing at the current configuration after a local configuration change.
        /// Always returns null; the return value carries nothing.
        /// </summary>
        private object SystemConfigChangedEvent(Messaging.Message message, FQID dest, FQID sender)
        {
            // Message data that is not a List<FQID> (including null) is ignored and Item is left
            // unchanged.
            var l = message.Data as List<FQID>;

            //find new reference for Item...
            if (l != null && Item != null)
                foreach (var fqid in l)
                {
                    // Matches on ObjectId plus the very same UserContext instance (reference
                    // comparison via the object casts), so an item with the same id from another
                    // server context is not taken. A null UserContext is excluded because it is
                    // dereferenced next.
                    if (fqid.ObjectId == Item.FQID.ObjectId && (object)fqid.ServerId.UserContext == (object)Item.FQID.ServerId.UserContext && Item.FQID.ServerId.UserContext != null)
                    {
                        Item item = Item.FQID.ServerId.UserContext.Configuration.GetItem(fqid);
                        if (item != null)
                        {
                            // Only the FQID is replaced, the Item object itself stays the same, so
                            // anyone holding this Item sees the refreshed reference.
                            Item.FQID = item.FQID;
                        }
                        // Stops at the first match even when the lookup returned null; later
                        // entries in the list are never examined.
                        break;
                    }
                }
            return null;
        }
        #endregion
    }
}
