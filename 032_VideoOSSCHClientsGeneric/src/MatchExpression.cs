/*
 * Pairs a key/value item with the name of a comparison operator, forming one condition of a
 * message watch.
 */
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public class MatchExpression
    {
        public MessageData Data { get; private set; }
        public string OperatorName { get; private set; }

        public MatchExpression(string key, string operatorName, string value)
        {
            //if any .... is empty or null -> exception
            if (string.IsNullOrEmpty(operatorName))
            {
                throw new ServiceChannelException("A null or empty parameter is not allowed in a MatchExpression constructor.");
            }
            Data = new MessageData(key, value);
            OperatorName = operatorName;
        }
    }
}
