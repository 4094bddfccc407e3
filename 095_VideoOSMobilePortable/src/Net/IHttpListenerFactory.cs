/*
 * Creates an IHttpListener for the given set of prefixes.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Net {
    public interface IHttpListenerFactory {
        IHttpListener CreateListener(IEnumerable<string> prefixes);
    }
}
