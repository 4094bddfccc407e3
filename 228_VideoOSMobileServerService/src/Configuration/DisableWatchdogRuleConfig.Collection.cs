/*
 * Turns the rule's video parameters into a command and writes that command's input parameters into
 * the section. If there are no video parameters, nothing is written and the method returns false.
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    public partial class DisableWatchdogRuleConfig
    {
        /// <summary>
        /// Writes the rule's video parameters back as the keys InitFromCollection reads.
        /// </summary>
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            if (VideoParams == null)
            {
                return false;
            }
            var command = new Command();
            VideoParams.ConvertToCommand(ref command);
            foreach (var pair in command.GetDictionary(Command.ParamsType.Input))
            {
                // A key that is already in the section is overwritten; other keys in the section
                // are left as they are.
                serverSection[pair.Key] = pair.Value;
            }
            return true;
        }
    }
}
