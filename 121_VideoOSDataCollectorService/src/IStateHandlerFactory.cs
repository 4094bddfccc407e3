/*
 * Creates a state handler for a rule, optionally triggering per value.
 */
namespace VideoOS.DataCollector.Service;

public interface IStateHandlerFactory
{
    IStateHandler CreateStateHandler(bool triggerPerValue, IRule rule);
}
