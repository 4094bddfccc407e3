namespace VideoOS.Common.Controls
{
    /// <summary>
    /// The help form under the name that the admin client's dialogs derive from
    /// (VideoOS.Common.Controls.HelpForm): the help form of VideoOS.Utilities.Help, which opens the
    /// form's help topic through CorporateHelp.
    /// </summary>
    public class HelpForm : VideoOS.Utilities.Help.HelpForm
    {
    }
}
