namespace VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   The WPF view item's strings; the texts it shares with the WinForms view item (306) are the same.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternative alarm list height (%):.
        /// </summary>
        internal static string AlarmListHeight {
            get {
                return ResourceManager.GetString("AlarmListHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the alarm.
        /// </summary>
        internal static string CloseAlarmAction {
            get {
                return ResourceManager.GetString("CloseAlarmAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close alarm.
        /// </summary>
        internal static string ListViewAlarmListCloseMenuItem {
            get {
                return ResourceManager.GetString("ListViewAlarmListCloseMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live on left, playback on right.
        /// </summary>
        internal static string LiveOnLeftPlaybackOnRight {
            get {
                return ResourceManager.GetString("LiveOnLeftPlaybackOnRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live only.
        /// </summary>
        internal static string LiveOnly {
            get {
                return ResourceManager.GetString("LiveOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live on top, playback on bottom.
        /// </summary>
        internal static string LiveOnTopPlaybackOnBottom {
            get {
                return ResourceManager.GetString("LiveOnTopPlaybackOnBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode.
        /// </summary>
        internal static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display latest alarm.
        /// </summary>
        internal static string ModeDisplayLatestAlarm {
            get {
                return ResourceManager.GetString("ModeDisplayLatestAlarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch between alarms.
        /// </summary>
        internal static string ModeSwitchBetweenAlarms {
            get {
                return ResourceManager.GetString("ModeSwitchBetweenAlarms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do nothing.
        /// </summary>
        internal static string NoCloseAction {
            get {
                return ResourceManager.GetString("NoCloseAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        internal static string Orientation {
            get {
                return ResourceManager.GetString("Orientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Playback on left, live on right.
        /// </summary>
        internal static string PlaybackOnLeftLiveOnRight {
            get {
                return ResourceManager.GetString("PlaybackOnLeftLiveOnRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Playback only.
        /// </summary>
        internal static string PlaybackOnly {
            get {
                return ResourceManager.GetString("PlaybackOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Playback on top, live on bottom.
        /// </summary>
        internal static string PlaybackOnTopLiveOnBottom {
            get {
                return ResourceManager.GetString("PlaybackOnTopLiveOnBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show alarm list.
        /// </summary>
        internal static string ShowAlarmList {
            get {
                return ResourceManager.GetString("ShowAlarmList", resourceCulture);
            }
        }
    }
}
