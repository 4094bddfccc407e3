/*
 * Contract for adding a named string header, in a given namespace, to outgoing messages.
 */
namespace VideoOS.WebService.Common;

public interface IAdditionalMessageHeaders
{
    void AddMessageHeader(string ns, string name, string content);
}
