namespace VideoOS.UI.Common.WPF.Utilities.PopupWindow
{
    /// <summary>
    /// The captions of the buttons that the pop-up windows and wizards share.
    /// </summary>
    public static class PopupWindow
    {
        public static string PreviousStepButtonText { get { return "< Previous"; } }

        public static string NextStepButtonText { get { return "Next >"; } }

        public static string FinishStepButtonText { get { return "Finish"; } }

        public static string CancelButtonText { get { return "Cancel"; } }

        public static string CloseButtonText { get { return "Close"; } }
    }
}
