// ReSharper disable once CheckNamespace
namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// Kind of access control command. RuleCommand is 0 and SystemCommand is 1.
    /// </summary>
    public enum AccessControlCommandType
	{
        RuleCommand,
		SystemCommand
    }
}
