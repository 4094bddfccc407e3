/*
 * Declares two contracts: a per-object match test, and a try-style parser turning an XML string
 * into an int pair.
 */
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    interface ISearchPredicate
    {
        bool IsMatch(IMetadataFrameObject frameObject);
    }

    interface IOnvifIntRangeParser
    {
        bool TryParseIntRange(string xmlString, out (int,int) result);
    }
}
