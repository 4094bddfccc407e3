/*
 * Resolves display names for a source known only by FQID, looking up the item and its parent
 * through ItemProviderStatic on every call. A lookup that finds nothing yields an empty string
 * instead of null. GetSourceAndParent returns the source name followed by the parent name.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers
{
    public class GroupSourceMessageInfo : ISourceMessageInfo
    {
        private FQID _source;

        public GroupSourceMessageInfo(FQID source)
        {
            _source = source;
        }

        public Tuple<string, string> GetSourceAndParent()
        {
            return new Tuple<string, string>(GetSource(), GetParent());
        }

        public string GetParent()
        {
            var parent = ItemProviderStatic.GetParent(_source);
            return parent == null ? "" : parent.Name;
        }

        public string GetSource()
        {
            var item = ItemProviderStatic.GetItem(_source);
            return item == null ? "" : item.Name;
        }
    }
}
