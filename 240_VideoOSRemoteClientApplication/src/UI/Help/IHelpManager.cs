namespace VideoOS.RemoteClient.Application.UI.Help
{
    /// <summary>
    /// The client's help manager as the application registers and resolves it: the <see cref="HelpManager"/>
    /// that HelpManagerClassFactory creates and initializes (the product version is filled into the
    /// online help URL before it, so this help manager has none of its own).
    /// </summary>
    public interface IHelpManager
    {
        bool ShowHelp(int topicId);
    }
}
