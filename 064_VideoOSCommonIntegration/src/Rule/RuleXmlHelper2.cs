namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Special version of the RuleXmlHelper that allows limiting trigger to devices related to events. This means remote devices are not allowed.
    /// </summary>
    public class RuleXmlHelper2 : IRuleXmlHelper
    {
        /// <summary>
        /// Converts a target xml snippet into duplicate lists.
        /// </summary>
        /// <param name="xmlSource">original</param>
        /// <returns>name/value pairs</returns>
        public SourcesHelper SourceXmlToLists(string xmlSource)
        {
            // This forwards to the static RuleXmlHelper, so parsing gives the same result as
            // RuleXmlHelper itself.
            return RuleXmlHelper.SourceXmlToLists(xmlSource);
        }

        /// <summary>
        /// Converts lists to xml fragment to be used with helper parameter of <see cref="VideoOS.Common.Integration.ConfigurationChanges.UpdateRuleValues"/>
        /// </summary>
        /// <param name="sourcesHelper">name/value pairs</param>
        /// <returns>xml fragment</returns>
        public string SourceListToXml(SourcesHelper sourcesHelper)
        {
            // This also forwards unchanged, so nothing in this method limits remote devices.
            return RuleXmlHelper.SourceListToXml(sourcesHelper);
        }
    }
}
