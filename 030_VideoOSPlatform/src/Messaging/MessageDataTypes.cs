using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// MessageCommunication allows every party involved to filter incoming messages based on origin (i.e. MessageSenderFQID). 
    /// It is possible, however, to create more advanced filters for incoming messages depending on several factors such as whether the message is intended for the entire system, 
    /// or for specific items in the system. In this case, you need to create a class that inherits from this class (MessageFilter) and then registers it when registering for messages.
    /// </summary>
    public abstract class MessageFilter
    {
        /// <summary>
        /// This can be overridden in a derived class. It is used to filter messages based on the message itself as well as sender (FQID) and receiver (FQID) of the message.
        /// The default implementation accepts all messages.
        /// </summary>
        /// <param name="message">The message to filter.</param>
        /// <param name="destination">The destination of the message.</param>
        /// <param name="sender">The sender of the message.</param>
        /// <returns>Return true of the message is for this filter, false if not accepted.</returns>
        public virtual bool Match(Message message, FQID destination, FQID sender)
        {
            // The base filter accepts every message whatever its destination and sender. A derived
            // filter narrows this by overriding Match and returning false for messages it should
            // not receive.
            return true;
        }
    }   

    /// <summary>
    /// This object can be used as the data for commands of type VideoOS.Platform.Messaging.MessageId.Device.CommandDriver
    /// </summary>
    public class DriverCommandData
    {
        /// <summary>
        /// When this object is used for input data for 
        /// <see cref="VideoOS.Platform.Messaging.MessageId.Device.CommandDriver"/>
        /// a property (instance of object) is added to track when it has been used by the received message.
        /// When data is used for sending the message, this property is null and must not be used.
        /// </summary>
        public object SyncObject { get; set; }

        /// <summary>
        /// This property is used by the CommandDriver 
        /// <see cref="VideoOS.Platform.Messaging.MessageId.Device.CommandDriver"/>
        /// message when sending data to the Driver Commands destination:
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// This property is used by the CommandDriver
        /// <see cref="VideoOS.Platform.Messaging.MessageId.Device.CommandDriver"/>
        /// message when sending a string version of the Driver Command parameter to the Driver Commands destination:
        /// </summary>
        public string Parameter { get; set; }
    }

    /// <summary>
    /// This object must be used to send the Driver Response, <see cref="VideoOS.Platform.Messaging.MessageId.Device.ResponseDriver"/>,
    /// to the Driver Commands destinaltion.
    /// A receiver of the Driver Commands command must wait for the Driver Response, <see cref="VideoOS.Platform.Messaging.MessageId.Device.ResponseDriver"/>,
    /// to the Driver Commands destinaltion. 
    /// It will then get the same object returned with added information.
    /// </summary>
    public class DriverResponseData
    {
        /// <summary>
        /// When this object is used for input data for
        /// <see cref="VideoOS.Platform.Messaging.MessageId.Device.CommandDriver"/> 
        /// a property (instance of object) is added to track when it has been used by the received message.
        /// This should be linked to the SyncObject property of the DriverCommandData input object.
        /// When sending the message the Success and ErrorText must be set.
        /// </summary>
        public object SyncObject { get; set; }

        /// <summary>
        /// This property is used by the ResponseDriver
        /// <see cref="VideoOS.Platform.Messaging.MessageId.Device.ResponseDriver"/>
        /// message when sending information to the receiver of the Driver Commands message.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        /// When the Driver Command is successfully executed, this property must be set to true.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// If the the Driver Command is not successfully executed (Success is false),
        /// this should contain the error text.
        /// </summary>
        public string ErrorText { get; set; }
    }

    /// <summary>
    /// Input data to the AddToExportCommand, as described in <see cref="VideoOS.Platform.Messaging.MessageId.SmartClient.AddToExportCommand"/>:
    /// the cameras and intervals to add to the export list.
    /// </summary>
    public class AddToExportCommandData
    {
        /// <summary>
        /// The camera and the interval of each clip to export.
        /// </summary>
        public IEnumerable<(FQID fqid, Util.TimeInterval interval)> ItemsToExport { get; set; }

        /// <summary>
        /// Whether the host confirms each added clip with a toast.
        /// </summary>
        public bool ShowConfirmationToasts { get; set; }
    }

    /// <summary>
    /// This class is used as input data to the ShowTextCommand, as described in <see cref="VideoOS.Platform.Messaging.MessageId.Display.ShowTextCommand"/>.
    /// </summary>
    public class VideoWallShowTextCommandData
    {
        /// <summary>
        ///  The text to show
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Position of the text to show (default top left, 0)
        /// </summary>
        public int Position { get; set; }
    }


    /// <summary>
    /// This class is used as input to the SetCamerasCommand, as described in <see cref="VideoOS.Platform.Messaging.MessageId.Display.SetCamerasCommand"/>.
    /// </summary>
    public class VideoWallSetLayoutAndCamerasCommandData
    {
        /// <summary>
        /// FQID of layout
        /// </summary>
        public FQID LayoutFQID { get; set; }

        /// <summary>
        /// Camera FQIDs used for layout.
        /// </summary>
        public System.Collections.ObjectModel.Collection<FQID> CameraFQIDList { get; set; }

        /// <summary>
        /// The zero-based position of the camera within the layout.
        /// </summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// This class is used as input to the SetCamerasCommand, as described in <see cref="VideoOS.Platform.Messaging.MessageId.Display.SetCamerasCommand"/>.
    /// </summary>
    public class VideoWallSetCamerasCommandData
    {
        /// <summary>
        /// Camera FQIDs used for layout.
        /// </summary>
        public System.Collections.ObjectModel.Collection<FQID> CameraFQIDList { get; set; }

        /// <summary>
        /// The zero-based position of the camera within the layout.
        /// </summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// This class is used as input to the ApplyLayoutCommand, as described in <see cref="VideoOS.Platform.Messaging.MessageId.Display.ApplyLayoutCommand"/>.
    /// </summary>
    public class VideoWallSetLayoutCommandData
    {
        /// <summary>
        /// FQID of layout
        /// </summary>
        public FQID LayoutFQID { get; set; }
    }

    /// <summary>
    /// This class is used as input to the RemoveCamerasCommand, as described in <see cref="VideoOS.Platform.Messaging.MessageId.Display.RemoveCamerasCommand"/>.
    /// </summary>
    public class VideoWallRemoveCamerasCommandData
    {
        /// <summary>
        /// Camera FQIDs to be removed from layout.
        /// </summary>
        public System.Collections.ObjectModel.Collection<FQID> CameraFQIDList { get; set; }
    }

    /// <summary>
    /// This class is used as input to the ApplyXmlCommand, as described in <see cref="VideoOS.Platform.Messaging.MessageId.Display.ApplyXmlCommand"/>.
    /// </summary>
    public class VideoWallApplyXmlCommandData
    {
        /// <summary>
        /// Xml
        /// </summary>
        public string Xml { get; set; }

        /// <summary>
        /// The zero-based position where the workspace will be inserted (first workspace has Position=0).
        /// If insert at current position, this field should be set to 0.
        /// </summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// This object holds information about each view item in the video wall, as well as the view item that holds them,
    /// and the FQID of the video wall object. 
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class VideoWallIndicationData
    {
        /// <summary>
        /// default constructor needed for deserialization
        /// </summary>
        public VideoWallIndicationData()
        { 
        }

        /// <summary>
        /// Constructor public
        /// </summary>
        /// <param name="actionId">The ActionId</param>
        /// <param name="fqid">The FQID</param>
        /// <param name="viewItemInformationArray">Array of ViewItemInformation to land in the data</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "viewItemInformationArray")]
        public VideoWallIndicationData(string actionId, FQID fqid, ViewItemInformation[] viewItemInformationArray)
        {
            // The values are stored as given, with no checks. Null or blank values are kept, and
            // the doc comment expects ActionId to be blank.
            ActionId = actionId;
            // This is the FQID of the control that holds the indicating view item. Receivers
            // compare it to decide whether their own view item sent the indication.
            FQID = fqid;
            // The array reference is stored directly, not copied, so changes the caller makes to
            // the array elements later are visible through this property.
            ViewItemInformationArray = viewItemInformationArray;
        }

        /// <summary>
        /// This member is not used at present. It must should be blank.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ActionId { get; set; }

        /// <summary>
        /// This is the FQID of the UserControl that holds the view item with the ViewItemIndication, 
        /// usually a VideoViewItem (CameraViewItem). This member can be used to find if your specific 
        /// view item was sending the SetCameraPosition , trigger paused/continued etc.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public FQID FQID { get; set; }

        /// <summary>
        /// This is an array with information about each viewitem in the selected Layout.
        /// For Smart Walls, the layout selected may not fill the entire Smart Wall, in which case, 
        /// there are View Items that are not sent over. In addition, the VideoViewItem supports PicutureInPicture 
        /// (which isn't shown or used in the Management application), so a layout of size 1 leads to an array of 2, 
        /// with the sub-view item being an Image in this scenario. 
        /// For Image view items and similar, there is no FQID and no Properties/Attributes collection.
        /// </summary>
        /// <value>The view item information array.</value>
        [System.Runtime.Serialization.DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public ViewItemInformation[] ViewItemInformationArray { get; set; }

        /// <summary>
        /// The ToXml method will return a string with the ViewItems Xml (from the ViewItemManager). 
        /// Each view item will be in a seperate 'viewitem' start/end tags. See the ToXml method in the ViewItemInformation class.
        /// </summary>
        public string ToXml()
        {
            // The result is one 'viewitems' root element that wraps every item, so the output can
            // be parsed as a single XML document.
            System.Text.StringBuilder xml = new System.Text.StringBuilder();
            xml.Append("<viewitems>");
            // Items are written in array order, so the XML lists view items in the same order as
            // ViewItemInformationArray.
            foreach (ViewItemInformation vii in ViewItemInformationArray)
            {
                // The second argument is false here but true in ViewItemInformation.ToXml, so an
                // item written inside this list is rendered differently from the same item written
                // on its own.
                xml.Append(VideoOS.Platform.Util.ViewItemUtility.ConvertToXml(vii, false));
            }
            // The closing tag is always written, so an empty array still gives a matched
            // '<viewitems></viewitems>' pair.
            xml.Append("</viewitems>");
            return xml.ToString();
        }
    }

    /// <summary>
    /// Holding items for View Item indication - see ViewItemIndication 
    /// <see cref="VideoOS.Platform.Messaging.MessageId.SmartClient.ViewItemIndication"/>
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ViewItemInformation
    {
        /// <summary>
        /// default constructor needed for deserialization
        /// </summary>
        public ViewItemInformation()
        {
        }

        /// <summary>
        /// Constructor to intialize data members - note: this constructor converts to strings
        /// </summary>
        public ViewItemInformation(System.Drawing.Rectangle rectangle, Guid viewItemType, System.Collections.Generic.Dictionary<string, string> properties, System.Collections.Generic.Dictionary<string, string> attributes)
        {
            // Only the four int fields are copied into MyRectangle, so the stored value no longer
            // depends on System.Drawing.Rectangle being serializable. For example, a rectangle at
            // (10, 20) sized 640x480 is kept as X=10, Y=20, Width=640, Height=480.
            Rectangle = new MyRectangle() { X = rectangle.X, Y = rectangle.Y, Width = rectangle.Width, Height = rectangle.Height };
            ViewItemType= viewItemType;

            // Each dictionary is flattened into an array of MyKeyValue pairs, because a
            // DataContract member here holds arrays of serializable pairs rather than a
            // Dictionary.
            List<MyKeyValue> propertiesList = new System.Collections.Generic.List<MyKeyValue>();
            // A null properties dictionary is allowed and gives an empty array, so Properties is
            // never null after this constructor runs.
            if (properties != null)
            {
                // Pairs are added in the dictionary's enumeration order, so the array order
                // follows the dictionary and is not sorted by key.
                foreach (string key in properties.Keys)
                {
                    // Keys cannot repeat here because they come from a dictionary, so each key
                    // appears at most once in the array.
                    propertiesList.Add(new MyKeyValue() { Key = key, Value = properties[key] });
                }
            }
            // ToArray takes a snapshot, so later changes to the caller's dictionary do not reach
            // this instance.
            Properties = propertiesList.ToArray();

            // Attributes follow the same rules as Properties: null input gives an empty array,
            // never a null one.
            List<MyKeyValue> attributesList = new System.Collections.Generic.List<MyKeyValue>();
            if (attributes != null)
            {
                // As with Properties, the pairs keep the source dictionary's enumeration order.
                foreach (string key in attributes.Keys)
                {
                    attributesList.Add(new MyKeyValue() { Key = key, Value = attributes[key] });
                }
            }
            // The private setter means that, after construction, Attributes is replaced only by
            // this constructor or by deserialization.
            Attributes = attributesList.ToArray();
        }

        /// <summary>
        /// The Rectangle instance shows the size of the Rectangle.
        /// Note: Rectangle is not a type that can be potentially serialized over the .Net Remoting channel. You have to 
        /// use the specified internal constructors when creating an instance of this class, ViewItem, when you receiving the ViewItemIndication.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public MyRectangle Rectangle { get; private set; }

        /// <summary>
        /// ViewItemType's are also a Plugin Category (which is not visible in the Plugins Properties). 
        /// Based on this Guid, you can see what type of ViewItem this instance is. Example: An Image (the logo in the layout) 
        /// is of type ImageViewItemDefinition.CategoryId Mentioned Guids can be found in the ViewItemManager class.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Guid ViewItemType { get; private set; }

        /// <summary>
        /// This is the ViewItems 'attributes'. These are mostly used by Plugin developers to store data in views and have it 
        /// persist to the server. Currently show only to the Plugin developer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [System.Runtime.Serialization.DataMember]
        public MyKeyValue[] Attributes { get; private set; }

        /// <summary>
        /// ViewItem Properties. These can be needed for finding the csOLEEventID streamed event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [System.Runtime.Serialization.DataMember]
        public MyKeyValue[] Properties { get; private set; }

        /// <summary>
        /// This object can also be transformed into Xml (ViewItemInformation only), as done in the ToXml method. 
        /// The ToXml method will return a string with Xml, which is very similar to the Xml found for the view item in the ViewItemManager.
        /// </summary>
        public string ToXml()
        {
            // Passing true gives the stand-alone form of a single view item, unlike the per-item
            // form (false) used when VideoWallIndicationData builds its 'viewitems' list.
            return VideoOS.Platform.Util.ViewItemUtility.ConvertToXml(this, true);
        }
    }

    /// <summary>
    /// Serializable form of System.Drawing.Rectangle
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MyRectangle
    {
        /// <summary>
        /// The X
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int X { get; internal set; }

        /// <summary>
        /// The Y
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int Y { get; internal set; }

        /// <summary>
        /// The Width
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int Width { get; internal set; }

        /// <summary>
        /// The Height
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int Height { get; internal set; }
    }

    /// <summary>
    /// Key/Value Pair that are serializable. Used in Dictionaries.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MyKeyValue
    {
        /// <summary>
        /// Key
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Data for alarm changes, added, removed or modified.
    /// The ChangeHint field data member will have a value that indicates which
    /// type of change this is.
    /// </summary>
    [Serializable]
    public class ChangedAlarmData
    {
        /// <summary>
        /// Single alarm, single id
        /// </summary>
        public const string ChangeHintSingleAlarm = "SingleAlarm";
        /// <summary>
        /// Multiple alarms deleted for one or more sources
        /// </summary>
        public const string ChangeHintMultipleAlarmsDeleted = "MultipleAlarmsDeleted";
        /// <summary>
        /// Mass update of alarm fields for all alarms from one source.
        /// </summary>
        public const string ChangeHintMassUpdateForSource = "MassUpdateForSource";

        /// <summary>
        /// The id of the alarm
        /// Filled in when only one alarm is included 
        /// Hint: ChangeHintSingleAlarm
        /// </summary>
        public Guid AlarmId;
        /// <summary>
        /// Source that is targeted
        /// (Alarms from other sources will not be affected.)
        /// Filled in when only one source is influenced, 
        /// Hint: ChangeHintSingleAlarm
        /// Hint: ChangeHintMassUpdateForSource
        /// </summary>
        public Guid SourceId;
        /// <summary>
        /// Time up to which alarms are removed.
        /// Hint:  ChangeHintMultipleAlarmsDeleted
        /// Hint: ChangeHintMassUpdateForSource
        /// </summary>
        public DateTime AlarmsDeletedBefore;
        /// <summary>
        /// Time up to which alarms that are previously already closed are removed
        /// (Alarms closed after that will not be removed.)
        /// Hint: ChangeHintMassUpdateForSource
        /// </summary>
        public DateTime AlarmsDeletedBeforeClosed;

        /// <summary>
        /// Set containing hints about what type of update is send by the server.
        /// </summary>
        public string ChangeHint;
    }

    /// <summary>
    /// Data for alarm history changes
    /// </summary>
    [Serializable]
    public class ChangedAlarmHistoriesData
    {
        /// <summary>
        /// List of alarm changes
        /// </summary>
        public ChangedAlarmHistoryData[] Data;
    }
    /// <summary>
    /// Data for Analytics Events
    /// </summary>
    [Serializable]
    public class AnalyticsMessageData
    {
        /// <summary>
        /// Name of the analytics event
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// Id of the analytics event
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Description of the analytics event
        /// </summary>
        public String Description { get; set; }
    }
    /// <summary>
    /// Data for alarm history changes
    /// </summary>
    [Serializable]
    public class ChangedAlarmHistoryData
    {
        /// <summary>
        /// Id of the alarm that is changed or added.
        /// </summary>
        public Guid AlarmId;
        /// <summary>
        /// Name of the person causing the change or addition. (Blank if not via client.)
        /// </summary>
        public string Author;
        /// <summary>
        /// Time the change occurred in server time.
        /// </summary>
        public DateTime Time;
        /// <summary>
        /// It is possible to track certain information changes on the alarms.
        /// (So that not all changes to an alarm is stored as additions in histories.)
        ///  
        /// Possible values: 
        /// "StateName" - occurance when a user changes the occurance state this alarm is in 
        ///          (example values: New, Acknowledged)
        /// "Owner" - versus "AssignedToTime", that records the action of assigning the 
        ///          alarm to someone. Owner is wiped back to blank after the assigned time.
        /// "Priority" - as with "Owner", this field change is only recorded when a new priority value is assigned.
        /// "DateModified" - array of changes that caused the updated time stamp to occur in the alarm.
        /// New values may be added by later version change to track more items by this mechanism.
        /// (Not currently used.)
        /// </summary>
        public string AlarmUpdateKey;
        /// <summary>
        /// New value for the key. Only AlarmUpdatedKeys possible values are set.
        /// </summary>
        public string AlarmUpdateValue;
    }

    /// <summary>
    /// PTZ Command Data
    /// </summary>
    public class PTZMoveCommandData
    {
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string Down = "Down";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string DownLeft = "DownLeft";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string DownRight = "DownRight";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string Home = "Home";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string Left = "Left";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string Right = "Right";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string Up = "Up";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string UpLeft = "UpLeft";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string UpRight = "UpRight";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string ZoomIn = "ZoomIn";
        /// <summary>
        /// Move PTZ the specified direction
        /// </summary>
        public const string ZoomOut = "ZoomOut";

    }

    /// <summary>
    /// Lens control command data
    /// </summary>
    public class LensCommandData
    {
        /// <summary>
        /// Adjust brightness
        /// </summary>
        public const string BrightnessDown = "BrightnessDown";
        /// <summary>
        /// Adjust brightness
        /// </summary>
        public const string BrightnessReset ="BrightnessReset";
        /// <summary>
        /// Adjust brightness
        /// </summary>
        public const string BrightnessUp = "BrightnessUp";
        /// <summary>
        /// Adjust focus
        /// </summary>
        public const string FocusAuto = "FocusAuto";
        /// <summary>
        /// Adjust focus
        /// </summary>
        public const string FocusDown = "FocusDown";
        /// <summary>
        /// Adjust focus
        /// </summary>
        public const string FocusDownStart = "FocusDownStart";
        /// <summary>
        /// Adjust focus
        /// </summary>
        public const string FocusStop = "FocusStop";
        /// <summary>
        /// Adjust focus
        /// </summary>
        public const string FocusUp = "FocusUp";
        /// <summary>
        /// Adjust focus
        /// </summary>
        public const string FocusUpStart = "FocusUpStart";
        /// <summary>
        /// Adjust gain
        /// </summary>
        public const string GainDown = "GainDown";
        /// <summary>
        /// Adjust gain
        /// </summary>
        public const string GainReset = "GainReset";
        /// <summary>
        /// Adjust gain
        /// </summary>
        public const string GainUp = "GainUp";
        /// <summary>
        /// Adjust iris
        /// </summary>
        public const string IrisDown = "IrisDown";
        /// <summary>
        /// Adjust iris
        /// </summary>
        public const string IrisReset = "IrisReset";
        /// <summary>
        /// Adjust iris
        /// </summary>
        public const string IrisUp = "IrisUp";
        /// <summary>
        /// Adjust shutter
        /// </summary>
        public const string ShutterDown = "ShutterDown";
        /// <summary>
        /// Adjust shutter
        /// </summary>
        public const string ShutterReset = "ShutterReset";
        /// <summary>
        /// Adjust shutter
        /// </summary>
        public const string ShutterUp = "ShutterUp";
    }


    /// <summary>
    /// Playback Command Data
    /// </summary>
    public class PlaybackCommandData
    {
        /// <summary>
        /// The command (use PlaybackData.Commands)
        /// </summary>
        public string Command;

        /// <summary>
        /// The optional DateTime
        /// </summary>
        public DateTime DateTime;

        /// <summary>
        /// The optinal speed (can be 0.0)
        /// </summary>
        public double Speed;
    }

    /// <summary>
    /// Playback Data
    /// </summary>
    public class PlaybackData
    {
        /// <summary>
        /// Start of recording (no parameter)
        /// </summary>
        public const string Begin = "Begin";
        /// <summary>
        /// End of recording (no parameter)
        /// </summary>
        public const string End = "End";
        /// <summary>
        /// DateTime from PlaybackCommandData.DateTime
        /// </summary>
        public const string Goto = "Goto";
        /// <summary>
        /// The next frame (according to selected sequence)
        /// (no parameter)
        /// </summary>
        public const string Next = "Next";
        /// <summary>
        /// The next recording sequence
        /// (no parameter)
        /// </summary>
        public const string NextSequence = "NextSequence";
        /// <summary>
        /// Same as PlayForward
        /// (no parameter)
        /// </summary>
        public const string Play = "Play";
        /// <summary>
        /// Play Forward
        /// (no parameter)
        /// </summary>
        public const string PlayForward = "PlayForward";
        /// <summary>
        /// Play Reverse
        /// (no parameter)
        /// </summary>
        public const string PlayReverse = "PlayReverse";
        /// <summary>
        /// Play Stop (Pause)
        /// (no parameter)
        /// </summary>
        public const string PlayStop = "PlayStop";
        /// <summary>
        /// The previous frame (according to selected sequence)
        /// (no parameter)
        /// </summary>
        public const string Previous = "Previous";
        /// <summary>
        /// The previous recording sequence
        /// (no parameter)
        /// </summary>
        public const string PreviousSequence = "PreviousSequence";
        /// <summary>
        /// Speed of recording (using PlaybackCommandData.Speed) Sets playback speed to specific value (1.0 for normal speed)
        /// (Still uses Play mode as set)
        /// </summary>
        public const string Speed = "Speed";
        /// <summary>
        /// Play mode for recording
        /// 
        /// This constant string was used to pass ple mode information via the playback mechanism
        /// However, to avoid having functionality in our client that depends on a View to operate (having the user
        /// unable to synronize using only the specific camera), this should no longer be used.
        /// This constant is kept for compatibility with old plugins
        /// 
        /// Use the PlaybackPlayModeData class instead
        /// 
        /// (using PlaybackCommandData.Speed to select mode:
        /// PlaybackData.PlayForward
        /// PlaybackData.PlayReverse
        /// PlaybackData.PlayStop
        /// PlaybackData.Custom)
        /// </summary>
        [Obsolete("Use the PlaybackPlayModeData instead")]
        public const string PlayMode = "PlayMode";

    }

    /// <summary>
    /// Playback Play Mode Data
    /// </summary>
    public class PlaybackPlayModeData
    {
        /// <summary>
        /// Forwards play mode
        /// </summary>
        public const string Forward = "Forward";
        /// <summary>
        /// Stop - pause
        /// </summary>
        public const string Stop = "Stop";
        /// <summary>
        /// Reverse play mode 
        /// </summary>
        public const string Reverse = "Reverse";
        /// <summary>
        /// Custom - whatever speed set inbetween stop and run fields
        /// </summary>
        public const string Custom = "Custom";
    }

    /// <summary>
    /// Contains information on recorded frames
    /// </summary>
    public class PlaybackTimeInformationData
    {
        /// <summary>
        /// Item holding the recordings (camera)
        /// </summary>
        public FQID Item;

        /// <summary>
        /// Time of previous recorded frame for this item
        /// </summary>
        public DateTime PreviousTime;

        /// <summary>
        /// Time of current recorded frame for this item
        /// </summary>
        public DateTime CurrentTime;

        /// <summary>
        /// Time of next recorded frame for this item
        /// </summary>
        public DateTime NextTime;
    }

    /// <summary>
    /// Clear Indicator Command Data
    /// </summary>
    public class ClearIndicatorCommandData
    {
        /// <summary>
        /// Event Indications are reset in all views containing the current active camera.
        /// </summary>
        public const string ClearEventIndicatorOnSelectedCamera = "ClearEventIndicatorOnSelectedCamera";

        /// <summary>
        /// All Event Indications are reset in the current active view.
        /// </summary>
        public const string ClearEventIndicatorInView = "ClearEventIndicatorInView";

        /// <summary>
        /// All Event Indications are reset in all views containing the current active camera.
        /// </summary>
        public const string ClearAllIndicatorsOnSelectedCamera = "ClearAllIndicatorsOnSelectedCamera";

        /// <summary>
        /// All Event Indications are reset in the current active view.
        /// </summary>
        public const string ClearAllIndicatorsInView = "ClearAllIndicatorsInView";

        /// <summary>
        /// All Motion Detected Indications are reset in all views containing the current active camera.
        /// Note: Motion Detected is obsolete. Ignored.
        /// </summary>
        public const string ClearMotionOccurredOnSelectedCamera = "ClearMotionOccurredOnSelectedCamera";

        /// <summary>
        /// All Motion Detected Indications are reset in the current active view.
        /// </summary>
        public const string ClearMotionOccurredInView = "ClearMotionOccurredInView";
    }
}
