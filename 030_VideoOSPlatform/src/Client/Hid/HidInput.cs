namespace VideoOS.Platform.Client.Hid
{
    using System;

    /// <summary>
    /// A base type for all HID triggers
    /// </summary>
    public abstract class HidInput
    {
        /// <summary>
        /// Predefined action id for no action
        /// </summary>
        public static readonly Guid ActionNoAction = new Guid("76BCDB6B-8FD1-43C7-891C-1D5B6B71ECED");

        /// <summary>
        /// The id that uniquely identifies this HID trigger
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The name displayed in UI for this HID trigger
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// If the HID trigger has supported actions, i.e. the configuration supports mapping an action to the HID trigger, a default action can be set.
        /// </summary>
        public Guid DefaultActionId { get; }

        /// <summary>
        /// A event that fires when the value for the HID trigger has changed.
        /// </summary>
        internal event EventHandler<HidValueChangedEventArgs> ValueChangedEvent;

        internal HidInput(Guid id, string name, Guid defaultActionId)
        {
            Id = id;
            Name = name;
            DefaultActionId = defaultActionId;
        }

        internal void FireValueChangedEvent(HidValueChangedEventArgs e)
        {
            // With no subscribers this does nothing. Handlers run synchronously on the thread that
            // set the value.
            ValueChangedEvent?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Contains information about a pressed/released state and optional value parameters. Used by HID trigger values of type <see cref="HidButtonInput"/>
    /// </summary>
    public sealed class HidButtonValueData
    {
        /// <summary>
        /// Used to check the pressed/released state of the trigger.
        /// </summary>
        public bool IsPressed { get; }

        /// <summary>
        /// Value parameters can only be set if they are supported by the HID trigger. Otherwise empty.
        /// </summary>
        public string Parameters { get; }

        /// <summary>
        /// Predefined object that represents a trigger in the pressed state.
        /// </summary>
        public static HidButtonValueData Pressed = new HidButtonValueData(true);

        /// <summary>
        /// Predefined object that represents a trigger in the released state.
        /// </summary>
        public static HidButtonValueData Released = new HidButtonValueData(false);

        /// <summary>
        /// Create a new instance of HidButtonValueData. It is possible to set a pressed/released state and value parameters if they are supported.
        /// </summary>
        /// <param name="isPressed">default value is false, i.e. released state</param>
        /// <param name="parameters">optional value parameters</param>
        public HidButtonValueData(bool isPressed = false, string parameters = "")
        {
            IsPressed = isPressed;
            // Null parameters are stored as empty, so a null argument and "" compare equal in
            // Equals.
            Parameters = parameters ?? string.Empty;
        }

        public override bool Equals(object obj)
        {
            // Only an exact type match can be equal; the class is sealed, so this just rejects
            // other types and null.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var v = (HidButtonValueData)obj;
            // Equality is by content, so new HidButtonValueData(true) equals the shared Pressed
            // instance.
            return IsPressed == v.IsPressed && Parameters == v.Parameters;
        }

        public override int GetHashCode()
        {
            // The hash combines the same two fields that Equals compares. For example, with
            // Parameters "" having hash h and IsPressed true, the result is (391 + h) * 23 + 1.
            return (17 * 23 + (Parameters != null ? Parameters.GetHashCode() : 0)) * 23 + IsPressed.GetHashCode();
        }
    }

    /// <summary>
    /// A HID trigger with a button value type.
    /// A button value is either in the pressed or released state.
    /// </summary>
    public sealed class HidButtonInput : HidInput
    {
        /// <summary>
        /// The trigger starts in the released state with empty parameters.
        /// </summary>
        HidButtonValueData _valueData = new HidButtonValueData(false);

        /// <summary>
        /// Init action id for a HID trigger that triggers the configured/targeted recorder camera to start recording
        /// </summary>
        public static readonly Guid ActionStartRecording = new Guid("2C8C6992-72F3-41f4-AACD-11CBFD24E86D");

        /// <summary>
        /// Init action id for a HID trigger that triggers the configured/targeted recorder camera to stop recording
        /// </summary>
        public static readonly Guid ActionStopRecording = new Guid("3CF50B99-26DD-4E04-A0A8-52E1180E205E");

        /// <summary>
        /// Init action id for a HID trigger that toggles between start and stop recording for one or more targeted recorder cameras
        /// </summary>
        public static readonly Guid ActionToggleRecording = new Guid("A76DE0FF-3123-478A-ADD0-8128FF58DF7C");

        /// <summary>
        /// Init action id for a HID trigger that triggers the configured/targeted camera(s) to play video forward in browse mode (playback).
        /// </summary>
        public static readonly Guid ActionPlayForward = new Guid("144F4A1D-FC2C-41a5-B978-F8D42151F27F");

        /// <summary>
        /// Init action id for a HID trigger that triggers the configured/targeted camera(s) to play video backwards in browse mode (playback).
        /// </summary>
        public static readonly Guid ActionPlayBackwards = new Guid("0B0AE2A6-CD42-4d74-9803-5DD0C11DABCF");

        /// <summary>
        /// Init action id for a HID trigger that sets the configured/targeted camera(s) to stop playback and move to live view.
        /// </summary>
        public static readonly Guid ActionStopPlayback = new Guid("7D721F53-ECD0-4736-B108-3AE369595444");

        /// <summary>
        /// Init action id for a HID trigger that toggles between start and stop playback (browse mode) for one or more targeted camera(s)
        /// </summary>
        public static readonly Guid ActionTogglePlayback = new Guid("FFC30AFF-D155-4b91-A234-8375033EA4E3");

        /// <summary>
        /// Init action id for a HID trigger that sets the configured/targeted camera(s) to play the next frame
        /// </summary>
        public static readonly Guid ActionNextFrame = new Guid("04610607-C457-4ba7-B3BD-2168A6B7E263");

        /// <summary>
        /// Init action id for a HID trigger that sets the configured/targeted camera(s) to play the previous frame
        /// </summary>
        public static readonly Guid ActionPreviousFrame = new Guid("BCB98436-DA4C-491d-8789-A534D87C731A");

        /// <summary>
        /// Init action id for a HID trigger that sets the configured/targeted camera(s) to go to next sequence
        /// </summary>
        public static readonly Guid ActionNextSequence = new Guid("E8598AB4-88EB-49b7-AE57-0DF063A46D02");

        /// <summary>
        /// Init action id for a HID trigger that sets the configured/targeted camera(s) to go to the previous sequence
        /// </summary>
        public static readonly Guid ActionPreviousSequence = new Guid("AFCDEF26-D34C-49f0-BDAF-87815731B531");

        /// <summary>
        /// Init action id for a HID trigger that sets the configured/targeted microphone to output audio
        /// </summary>
        public static readonly Guid ActionOutgoingAudio = new Guid("6DF0A15F-CFDA-4eba-A3C9-71B47E3955D8");

        /// <summary>
        /// Init action id for a HID trigger that starts database activity, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionDatabaseStart = new Guid("CE891D7A-0C96-429b-A438-7C584C41DC78");

        /// <summary>
        /// Init action id for a HID trigger that stops database activty, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionDatabaseEnd = new Guid("1AF3F763-99BC-4837-9586-CA66A0327B9F");

        /// <summary>
        /// Init action id for a HID trigger that sets selection on item above currently selected item, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionMoveViewItemSelectionUp = new Guid("D155348B-E990-4332-862F-51D160FFF250");

        /// <summary>
        /// Init action id for a HID trigger that sets selection on item left of currently selected item, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionMoveViewItemSelectionLeft = new Guid("16DD9CC6-03A0-4330-890B-1F72B2DED290");

        /// <summary>
        /// Init action id for a HID trigger that sets selection on item below currently selected item, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionMoveViewItemSelectionDown = new Guid("B183C00A-3A6C-4a50-B5DC-D61847FC2625");

        /// <summary>
        /// Init action id for a HID trigger that sets selection on item right of currently selected item, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionMoveViewItemSelectionRight = new Guid("D5C26632-1492-4eca-A546-5ADAC7551288");

        /// <summary>
        /// Init action id for a HID trigger that sets camera to full screen mode or back, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionToggleSelectedViewItemMaximizedState = new Guid("CF3931AF-ECE1-46a7-91C2-DF5BDFEC1A4F");

        /// <summary>
        /// Init action id for a HID trigger that zooms in the selected camera, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionZoomInStepwise = new Guid("D06DDA54-09C8-4330-9EFB-32DBE7E17B24");

        /// <summary>
        /// Init action id for a HID trigger that zooms out the selected camera, used by for example PTZ control
        /// </summary>
        public static readonly Guid ActionZoomOutStepwise = new Guid("6A7F1F06-71DD-42b2-B39A-F41DBC0E69BC");

        /// <summary>
        /// Init action id for a HID trigger that moves the timeline one step forward
        /// </summary>
        public static readonly Guid ActionBrowsePlayForwardToggle = new Guid("F309634B-4DED-4BEA-BDDD-9CA7D6472060");

        /// <summary>
        /// Init action id for a HID trigger that sets selection to previous tab
        /// </summary>
        public static readonly Guid ActionMoveTabSelectionPrevious = new Guid("461BBF7B-4B9B-496C-A78B-48F0176D8817");

        /// <summary>
        /// Init action id for a HID trigger that sets selection to next tab
        /// </summary>
        public static readonly Guid ActionMoveTabSelectionNext = new Guid("34AA0246-8BBF-4DF4-A742-BB88AF909A25");

        /// <summary>
        /// Init action id for a HID trigger that that increases the span of the time line
        /// </summary>
        public static readonly Guid ActionIncreaseTimelineSpan = new Guid("B537B73D-AE8A-413F-9021-BA892541626E");

        /// <summary>
        /// Init action id for a HID trigger that that decreases the span of the time line
        /// </summary>
        public static readonly Guid ActionDecreaseTimelineSpan = new Guid("11D8A5D4-6059-4DB9-8541-DD82FFE2E71F");

        /// <summary>
        /// Create a new instance of a HidButtonInput object.
        /// </summary>
        /// <param name="id">A unique id to identify the object</param>
        /// <param name="name">The name displayed for the object</param>
        /// <param name="defaultActionId">An optional value that denotes the default action that should be linked to this HID trigger when it is first added to a configuration</param>
        public HidButtonInput(Guid id, string name, Guid defaultActionId) : base(id, name, defaultActionId)
        {
        }

        /// <summary>
        /// Create a new instance of a <see cref="HidButtonInput"/> object.
        /// </summary>
        /// <param name="id">A unique id to identify the object</param>
        /// <param name="name">The name displayed for the object</param>
        public HidButtonInput(Guid id, string name) : base(id, name, ActionNoAction)
        {
        }

        /// <summary>
        /// Create a new instance of a HidButtonInput object.
        /// </summary>
        /// <param name="id">A unique id to identify the object</param>
        /// <param name="name">The name displayed for the trigger object</param>
        /// <param name="defaultActionId">An optional value that denotes the default action that should be linked to this HID trigger when it is first added to a configuration</param>
        /// <param name="supportValueParameters">Will HID trigger event values support value parameters</param>
        public HidButtonInput(Guid id, string name, Guid defaultActionId, bool supportValueParameters) : base(id, name, defaultActionId)
        {
            // The other constructors leave this false.
            SupportValueParameters = supportValueParameters;
        }

        /// <summary>
        /// Indicates if trigger events from this trigger when received on the Management Client will include value parameters.
        /// This property will not indicate if the HID trigger value object supports value parameters or not.
        /// </summary>
        public bool SupportValueParameters { get; }

        /// <summary>
        /// Gets or sets the value of the HID trigger.
        /// </summary>
        public HidButtonValueData Value
        {
            get
            {
                return _valueData;
            }
            set
            {
                if (value == null)
                {
                    // A null value is rejected; use HidButtonValueData.Released to clear a press.
                    throw new ArgumentNullDRARIVELException("Value");
                }

                // Setting a value equal to the current one, such as pressing twice, fires no
                // event. Only real state changes are reported.
                if (_valueData.Equals(value))
                {
                    return;
                }

                _valueData = value;
                // The field is updated before the event fires, so handlers that read Value see the
                // new state.
                FireValueChangedEvent(new HidButtonValueChangedEventArgs(this, value));
            }
        }
    }
}
