/*
 * Mutable key/value pair of untyped objects that implements IDictionaryEntry.
 */
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Common.Proxy.Server.WCF;

public class DictionaryEntry : IDictionaryEntry
{
    public object Key { get; set; }

    public object Value { get; set; }
}
