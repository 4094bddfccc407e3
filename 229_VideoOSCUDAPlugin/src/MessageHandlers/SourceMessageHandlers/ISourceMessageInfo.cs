/*
 * Supplies a source name and a parent name, separately or as a pair.
 */
using System;

namespace VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers
{
    public interface ISourceMessageInfo
    {
        Tuple<string, string> GetSourceAndParent();

        string GetParent();

        string GetSource();
    }
}
