using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an MailNotificationProfile configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MailNotificationProfile : IConfigurationItem
    {
        private ObservableCollection<string> _Recipients = null;

        /// <summary>
        /// Creates proxy object MailNotificationProfile.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="mailNotificationProfile">The contents of the item.</param>
        public MailNotificationProfile(ServerId serverId, ConfigurationItem mailNotificationProfile): base(serverId, mailNotificationProfile)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public MailNotificationProfile(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public MailNotificationProfile(FQID fqid) : base(fqid)
        { }


        #region Properties

        /// <summary>
        /// Time the Mail notification profile was last modified
        /// [RO]
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                DateTime resultVal;
                // Parsed with the current culture, unlike the numeric properties that write with
                // the invariant culture.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out resultVal))
                {
                    return resultVal;
                }
                // An unparsable or missing value reads as DateTime.MinValue and not as an error.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Id of Mail notification profile
        /// [RO]
        /// </summary>
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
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
                // Cached on first read with one change handler attached, so every later read
                // shares the same instance.
                if (_Recipients == null)
                {
                    _Recipients = Wrapper.GetPropertyArrayString("Recipients");
                    _Recipients.CollectionChanged += _Recipients_CollectionChanged;
                }
                return _Recipients;
            }
        }
		
        /// <summary>
        /// Each change to the recipient list writes the full list back to the wrapper.
        /// </summary>
        void _Recipients_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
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
                // Integer properties are parsed with the current culture; a missing or unparsable
                // value reads as 0.
                string propVal = Wrapper.GetPropertyValue("TimeBetweenMails");
                int intVal = 0;
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                // Written with the invariant culture, so a value such as 1500 is stored as "1500"
                // with no group separator.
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
                // bool.TryParse accepts "True" or "False" in any letter case; anything else reads
                // as false.
                string propVal = Wrapper.GetPropertyValue("IncludeImages");
                bool boolVal = false;
                if (bool.TryParse(propVal, out boolVal))
                {
                    return boolVal;
                }
                return false;
            }
            set
            {
                // bool.ToString gives "True" or "False", which bool.TryParse in the getter reads
                // back.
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
                if (bool.TryParse(propVal, out boolVal))
                {
                    return boolVal;
                }
                return false;
            }
            set
            {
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
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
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
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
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
                if (int.TryParse(propVal, out intVal))
                {
                    return intVal;
                }
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("FrameRate",value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
		#endregion
    }
}
