namespace VideoOS.Common.SharedComponent.Options
{
    // The option enums that ResourcesUtility localizes and that ClientOptionEnums.cs does not hold.
    // Their names give the resource keys ("ClientProfileValue" + value); the values are the ones
    // their callers name.

    /// <summary>
    /// The client profile settings. Its values come with its callers (080, 082, 240), none of which
    /// is built yet.
    /// </summary>
    public enum OptionId
    {
        /// <summary>
        /// Whether access requests are shown as notifications (266 reads it by its number, 137).
        /// </summary>
        SashForwardIdMapEnable = 137
    }

    public enum OptionShowHide
    {
        Show,
        Hide
    }

    public enum OptionYesNo
    {
        Yes,
        No
    }

    public enum OptionInclude
    {
    }

    /// <summary>
    /// How server errors are shown
    /// </summary>
    public enum OptionServerErrors
    {
        ShowAsOverlay,
        AsBlackImageWithOverlay,
        Hidden
    }

    /// <summary>
    /// The spacing between the items of a view
    /// </summary>
    public enum OptionViewGridSpacer
    {
        Hide,
        Pixel1,
        Pixel2,
        Pixel3,
        Pixel4
    }

    public enum OptionStartView
    {
        Last,
        LiveView,
        PlaybackView,
        OnVMSServerLoadLastSavedView
    }

    public enum OptionPrintReportHeadline
    {
        Default,
        DefaultProductName,
        UserDefinedText,
        RemovedFromPrintout
    }

    public enum OptionMaxDecodingThreads
    {
        Auto
    }

    public enum OptionTimeZone
    {
        Local
    }

    public enum OptionRequired
    {
        NotRequired,
        Optional,
        Required
    }

    public enum OptionSkipGaps
    {
        DoSkip
    }

    public enum OptionPtzPointAndClickMode
    {
        VirtualJoystick,
        NewPtzStyle
    }
}
