/*
 * Converts rule source XML to a SourcesHelper of lists and back.
 */
namespace VideoOS.Common.Integration.Rule
{
    public interface IRuleXmlHelper
    {
        SourcesHelper SourceXmlToLists(string xmlSource);

        string SourceListToXml(SourcesHelper sourcesHelper);
    }
}
