using System;

namespace VideoOS.Management.Server.ConfigurationApi
{
	/// <summary>
	/// The class contains public constants that can be used as id of the AlarmDefinition during API calls.
	/// </summary>
	public static class AlarmDefinitionConstants
	{
		/// <summary>
		/// ID of the system event - used as event type group id.
		/// </summary>
		public const string SystemEventType = @"System Event";

		/// <summary>
		/// ID of the system alarm.
		/// </summary>
        public const string SystemAlarmType = @"System Alarm";

        /// <summary>
        /// ID of the alarm definition rule type.
        /// </summary>
        public static readonly Guid AlarmRuleType_AlarmDefinition = new Guid("4547F085-8B68-4639-826F-8722AFB0FFC5");

		/// <summary>
		/// ID of the sound notification - Asterisk.
		/// </summary>
		public static readonly Guid SoundNotification_Asterisk = new Guid("7369EC94-AEBD-461C-98C7-F316875B4B46");

		/// <summary>
		/// ID of the sound notification - Beep.
		/// </summary>
		public static readonly Guid SoundNotification_Beep = new Guid("E5E42849-5095-4E35-9AE9-745316CC0789");

		/// <summary>
		/// ID of the sound notification - Exclamation.
		/// </summary>
		public static readonly Guid SoundNotification_Exclamation = new Guid("35F31EE4-B145-40C9-8DF4-E094502BDA36");

		/// <summary>
		/// ID of the sound notification - Hand.
		/// </summary>
		public static readonly Guid SoundNotification_Hand = new Guid("10037f60-987d-4632-a70a-867dd78d060c");

		/// <summary>
		/// ID of the sound notification - question.
		/// </summary>
		public static readonly Guid SoundNotification_Question = new Guid("8125F132-6AF2-4C77-A6DC-0B3607E66D18");

		/// <summary>
		/// ID of the Priority high
		/// </summary>
		public static readonly Guid PriorityHigh = new Guid("8188FF24-B5DA-4C19-9EBF-C1D8FC2CAA75");

		/// <summary>
		/// ID of the Priority medium
		/// </summary>
		public static readonly Guid PriorityMedium = new Guid("9AD9338B-22BA-4F2E-BF62-E6948AE99BBF");

		/// <summary>
		/// ID of the Priority low
		/// </summary>
		public static readonly Guid PriorityLow = new Guid("34F1F987-6854-44FB-88A5-DAA0ADD1E38A");

		/// <summary>
		/// ID of the state new
		/// </summary>
		public static readonly Guid StateNew = new Guid("60AB3977-090A-4381-A644-8BB51AF2FDAA");

		/// <summary>
		/// ID of the state In progress
		/// </summary>
		public static readonly Guid StateInProgress = new Guid("D9D8E200-B335-476B-BD8B-B85B8EFC41B6");

		/// <summary>
		/// ID of the state onhold.
		/// </summary>
		public static readonly Guid StateOnHold = new Guid("A6B840A5-B48A-49CF-A83C-B2A0B010BEED");

		/// <summary>
		/// ID of the state closed.
		/// </summary>
		public static readonly Guid StateClosed = new Guid("E9DEEC24-E845-4946-AEA2-C7C43D916D40");

		#region Event type groups

		/// <summary>
		/// Id of the System event group
		/// </summary>
		public static readonly Guid SystemEventsGroup = new Guid("B1CA6710-F244-4CE2-8DAF-662E342C405A");

		/// <summary>
		/// Id of the device event group
		/// </summary>
		public static readonly Guid DeviceEventsGroup = new Guid("1EACBCAD-D566-4375-834B-CFBE3D937CAA");

		/// <summary>
		/// Id of the hardware event group
		/// </summary>
		public static readonly Guid HardwareEventsGroup = new Guid("6B90AEE7-E6A5-4B5C-82AA-1686C19AFE19");

		/// <summary>
		/// Id of the recording server event group
		/// </summary>
		public static readonly Guid RecordingServerEventsGroup = new Guid("64D2C24B-A92F-48A0-B9CA-707AF7828D67");

		/// <summary>
		/// Id of the external event group
		/// </summary>
		public static readonly Guid ExternalEventsGroup = new Guid("5946B6FA-44D9-4F4C-82BB-46A17B924265");

        /// <summary>
        /// Id of the unknown event group
        /// </summary>
        public static readonly Guid UnknownEventGroup = Guid.Empty;

		/// <summary>
		/// The id of the access control event category.
		/// </summary>
		public static readonly Guid AccessControlCategoryEventGroup = new Guid("921F36DC-8D7A-4895-BB9B-265D44F9E784");

		/// <summary>
		/// The id of the access control event group.
		/// </summary>
		public static readonly Guid AccessControlEventGroup = new Guid("D29800D6-2FE9-4410-90F3-A88BB342AB32");

        /// <summary>
        /// Id of the system monitor event group.
        /// </summary>
        public static readonly Guid SystemMonitorEventsGroup = new Guid("2FB8E979-188E-44CC-B1B7-A7ED9C91E5C0");

        /// <summary>
        /// Id of the Analytics event group.
        /// </summary>
        public static readonly Guid AnalyticsEventsGroup = new Guid("a96692c8-51b1-4f87-b12c-0d3d9cbfc5a4");

        /// <summary>
        /// Id of the LPR event group.
        /// </summary>
        public static readonly Guid LprEventsGroup = new Guid("6530AFE1-BD9D-447C-A796-380CBAD2D11C");

        /// <summary>
        /// Id of the transact event group.
        /// </summary>
        public static readonly Guid TransactEventsGroup = new Guid("69d5a520-576c-4040-9fcc-f4442aa21438");

        #endregion

        #region EventTypeOptions

        /// <summary>
        /// Event type - id of the built-in external event. 
        /// </summary>
        public static readonly Guid ExternalEventType = new Guid("0FCB1955-0E80-4FD4-A78A-DB47EE89700C");

		#endregion

        /// <summary>
        /// Id of the default retention group.
        /// </summary>
        public static readonly Guid DefaultRetentionGroupId = new Guid("60CB1591-1424-4A0F-BF5A-A75112DCAED1");
	}

    /// <summary>
    /// The class contains public constants that can be used as id of alarm actions in the Management Server
    /// </summary>
    public static class AlarmActionConstants
    {
        /// <summary>
        /// UID of alarm action that enables explicit map definition when working as part of alarm definition
        /// </summary>
        public static readonly Guid AlarmActionMapChange = new Guid("6EDB0B0A-7CC7-4D24-9AC6-5A95D22931F6");
    }
}
