/*
 * Gives the name of an Item and the name of its parent, found through ItemProviderStatic. A null
 * item or missing parent yields an empty string rather than null.
 */
using VideoOS.Platform;
using VideoOS.Platform.Data;
using System;

namespace VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers
{
    public class SourceMessageInfo : ISourceMessageInfo
    {
        private Item _source;

        public SourceMessageInfo(Item source)
        {
            _source = source;
        }

        public Tuple<string, string> GetSourceAndParent()
        {
            return new Tuple<string, string>(GetSource(), GetParent());
        }

        public string GetParent()
        {
            // Skips the parent lookup entirely when there is no item to look up.
            if (_source != null)
            {
                var parent = ItemProviderStatic.GetParent(_source);
                return parent == null ? "" : parent.Name;
            }
            return "";
        }

        public string GetSource()
        {
            return _source == null ? "" : _source.Name;
        }
    }
}
