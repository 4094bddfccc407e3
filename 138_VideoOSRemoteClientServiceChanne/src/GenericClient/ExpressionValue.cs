/*
 * Gives public, editable access to a match expression built from a contract match expression,
 * exposing only its operator name and data string.
 */
using System.ServiceModel.Channels;

using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    public class ExpressionValue
    {
        private MatchExpression matchExpression = null;

        /// <summary>
        /// Copies the operator name and the data item's Key; the item's Value is not kept, and a
        /// null Data throws NullReferenceException.
        /// </summary>
        internal ExpressionValue(SCHmatchExpression schMatchExpression)
        {
            MatchExpression expression = new MatchExpression();
            expression.OperatorName = schMatchExpression.OperatorName;
            expression.Data = schMatchExpression.Data.Key;

            matchExpression = expression;
        }

        public string OperatorName
        {
            get { return matchExpression.OperatorName; }
            set { matchExpression.OperatorName = value; }
        }

        public string Data
        {
            get { return matchExpression.Data; }
            set { matchExpression.Data = value; }
        }
    }
}
