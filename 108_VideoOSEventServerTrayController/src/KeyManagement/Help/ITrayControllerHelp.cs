namespace VideoOS.Event.Server.TrayController.KeyManagement.Help
{
    /// <summary>
    /// The help that the tray controller's forms open.
    /// </summary>
    internal interface ITrayControllerHelp
    {
        void Initialize();

        void ShowHelpTopic(string internalTopicId);
    }
}
