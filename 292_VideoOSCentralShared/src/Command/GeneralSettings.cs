using System;
using System.Collections;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// General Settings that were formerly maintaind in Ailes command line, these are used by the Alarm Directory to decide if alarms should be autoclosed.
    /// </summary>
    [Serializable]
    public class GeneralSettings
    {
        ///<summary>
        /// <c>true</c> if tracing should be enabled
        /// </summary>
        public bool trace;
        /// <summary>
        /// If set to zero the color will be used also as the background of the text.
        /// </summary>
        public int transperantTextBackground;

        /// <summary>
        /// Number of days alarms will be kept, can then be cleaned up.
        /// Alarms that are closed will be cleaned up at shortest possible time, the events will also be cleared but he alarm and history is still available.
        /// </summary>
        public int daysToKeepLog = 30;
        /// <summary>
        /// Number of days closed alarms will be kept, can then be cleaned up.
        /// </summary>
        public int daysToKeepClosed = 1;
        /// <summary>
        /// Number of days if alarms are intended to be autoclosed but without a specification when this should happen, i.e. no time restriction on the alarm.
        /// In that situation this value will be used but if this value is 0 no cleaning up will happen for such alarms.
        /// </summary>
        public int daysToKeepOther = 30;

        /// <summary>
        /// Name of the font used in the mobile client
        /// </summary>
        public string fontName = "Arial";
        /// <summary>
        /// Size of the font used in the mobile client
        /// </summary>
        public float fontSize = 8;
        /// <summary>
        /// Style/weigt of the font used in the mobile client
        /// </summary>
        public string fontStyle = "";

        ///<summary>
        /// Licensed mobile servers (not used)
        /// </summary>
        public string SLC = "";
        ///<summary>
        /// Licensed event servers (not used)
        /// </summary>
        public string ELK = "";

        ///<summary>
        /// Will be overwritten but the servers actual DemoMode value. default is <c>true</c>
        /// </summary>
        public bool DemoMode = true;
        /// <summary>
        /// Number of Event/Alarm servers configured (not used)
        /// </summary>
        public int ELKservers;
        /// <summary>
        /// Number of days Event/Alarm servers store in Demo mode
        /// </summary>
        public long DemoTimeOutDays;

        /// <summary>
        /// Key String Value structure that was previously used by Ailes, the information is used by the rule engine.
        /// </summary>
        public Hashtable serverInfo = new Hashtable();

        /// <summary>
        /// <c>true</c> means that alarms can animate between last received blink setting. <c>false</c>means that alarms can NEVER animate. Only applicable to the Alarm List view
        /// </summary>
        public bool animatedAlarms;
        /// <summary>
        /// <c>true</c> means that an operational error can animate between last received blink setting. <c>false</c>means that operational error can NEVER animate. Only applicable to the Alarm List view
        /// </summary>
        public bool animatedOperationalErrors;
    }
}
