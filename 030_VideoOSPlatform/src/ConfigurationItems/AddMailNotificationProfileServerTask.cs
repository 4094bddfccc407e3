/*
 * Collects the settings for adding a mail notification profile and runs the add on the server.
 * Each property reads and writes a named string value in the shared Wrapper. Text fields pass
 * through unchanged, numbers and flags are converted to and from strings, and the recipient list
 * is fetched once and copied back on every change. Setters mark the Wrapper dirty, and Execute
 * sends "AddMailNotificationProfile" through the same Wrapper, returning the result as a plain
 * ServerTask.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ServerTask specialization.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddMailNotificationProfileServerTask : ServerTask
    {
        /// <summary>
        /// Cached recipient list; null until Recipients is first read.
        /// </summary>
        private ObservableCollection<string> _Recipients = null;

        /// <summary>
        /// Logic constructor - not intended to be used directly.
        /// </summary>
        /// <param name="paramWrapper">wrapper object</param>
        internal AddMailNotificationProfileServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper): base(paramWrapper)
        {}

        /// <summary>
        /// Execute original ServerTask method
        /// </summary>
        /// <returns>New server task</returns>
        public ServerTask Execute()
        {
            // Runs on the same Wrapper the setters write to, and wraps the returned Wrapper in a
            // new ServerTask instead of returning this object.
            return new ServerTask(Wrapper.ExecuteMethod("AddMailNotificationProfile",null));
        }


        #region Properties
        /// <summary>
        /// 
        /// [RO]
        /// </summary>
        public string Id
        {
            get
            {
                // There is no setter, so Id can only be read back from the Wrapper.
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// 
        /// [RW]
        /// </summary>
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }

            set
            {
                Wrapper.SetPropertyValue("Name", value);
                // Flags the Wrapper as changed after the value is stored; every setter in this
                // class does these two steps in this order.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// 
        /// [RW]
        /// </summary>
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
        /// Subject line in the notification email
        /// [RW]
        /// </summary>
        public string Subject
        {
            get
            {
                return Wrapper.GetPropertyValue("Subject");
            }

            set
            {
                Wrapper.SetPropertyValue("Subject", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Content of the notification email
        /// [RW]
        /// </summary>
        public string MessageText
        {
            get
            {
                return Wrapper.GetPropertyValue("MessageText");
            }

            set
            {
                Wrapper.SetPropertyValue("MessageText", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Recipients of the notification email
        /// [RW]
        /// </summary>
        public ObservableCollection<string> Recipients
        {
            get
            {
                if (_Recipients == null)
                {
                    // The first read fetches the list from the Wrapper; later reads return the
                    // same instance, so edits made through it are kept.
                    _Recipients = Wrapper.GetPropertyArrayString("Recipients");
                    // Subscribed only when the list is first created, so each change causes one
                    // write-back.
                    _Recipients.CollectionChanged += _Recipients_CollectionChanged;
                }
                return _Recipients;
            }
        }
		
        void _Recipients_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Sends the whole current list, not just the changed entry, so after Add, Remove or
            // Clear the Wrapper holds the complete recipient list.
            Wrapper.SetPropertyArrayString("Recipients", _Recipients);
        }

        /// <summary>
        /// Minimum time between mails
        /// [RW]
        /// </summary>
        public int TimeBetweenMails
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("TimeBetweenMails");
                int intVal = 0;
                // Parsed with the current culture. Text that is missing, non-numeric such as
                // "abc", or beyond int range such as "3000000000" fails TryParse and reads as 0,
                // the same as a stored "0".
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                // Written with the invariant culture, so 30 is stored as "30" whatever the local
                // number format.
                Wrapper.SetPropertyValue("TimeBetweenMails",value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Specifies if the notification email should contain images
        /// [RW]
        /// </summary>
        public bool IncludeImages
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("IncludeImages");
                bool boolVal = false;
                // bool.TryParse accepts "true" or "False" in any letter case; anything else,
                // including null, reads as false.
                if (bool.TryParse(propVal, out boolVal))
                {
                    return boolVal;
                }
                return false;
            }
            set
            {
                // bool.ToString stores "True" or "False", which the getter above parses back.
                Wrapper.SetPropertyValue("IncludeImages",value. ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Number of images to include in the notification email
        /// [RW]
        /// </summary>
        public int NumberOfImages
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("NumberOfImages");
                int intVal = 0;
                // Same parse-or-0 rule as TimeBetweenMails: "5" gives 5 and an empty value gives
                // 0.
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("NumberOfImages",value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Specifies if images should be embedded in the notification email
        /// [RW]
        /// </summary>
        public bool EmbedImages
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("EmbedImages");
                bool boolVal = false;
                // Same rule as IncludeImages: only parseable true text reads as true.
                if (bool.TryParse(propVal, out boolVal))
                {
                    return boolVal;
                }
                return false;
            }
            set
            {
                // Stored as "True" or "False", the same format as IncludeImages.
                Wrapper.SetPropertyValue("EmbedImages",value. ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Time between images that appear in the notification email
        /// [RW]
        /// </summary>
        public int TimeBetweenImages
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("TimeBetweenImages");
                int intVal = 0;
                // Non-numeric or out-of-range text reads as 0, as in TimeBetweenMails.
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                // Invariant-culture string, as for the other int settings.
                Wrapper.SetPropertyValue("TimeBetweenImages",value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Specifies if AVI should be include in the notification email
        /// [RW]
        /// </summary>
        public bool IncludeAVI
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("IncludeAVI");
                bool boolVal = false;
                // Unparseable text reads as false, as for the other flags.
                if (bool.TryParse(propVal, out boolVal))
                {
                    return boolVal;
                }
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("IncludeAVI",value. ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Time before the triggering event that the AVI attachment should represent
        /// [RW]
        /// </summary>
        public int TimeBeforeEvent
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("TimeBeforeEvent");
                int intVal = 0;
                // Parse-or-0 as above: "10" gives 10, "ten" gives 0.
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                // A negative value such as -5 is stored as "-5" under the invariant culture.
                Wrapper.SetPropertyValue("TimeBeforeEvent",value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Time after the triggering event that the AVI attachment should represent
        /// [RW]
        /// </summary>
        public int TimeAfterEvent
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("TimeAfterEvent");
                int intVal = 0;
                // Same parse-or-0 rule; "-5" parses as -5 because int.TryParse allows a leading
                // sign.
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("TimeAfterEvent",value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Contains the frame rate for AVI attachment
        /// [RW]
        /// </summary>
        public int FrameRate
        {
            get
            {
                string propVal = Wrapper.GetPropertyValue("FrameRate");
                int intVal = 0;
                // Same parse-or-0 rule; a stored "12.5" is not a whole number and reads as 0.
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                // Stored with the invariant culture like every other int setter here.
                Wrapper.SetPropertyValue("FrameRate",value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        #endregion
    }
}
