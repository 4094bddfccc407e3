/*
 * Looks up one named entry in the triggering event's metadata and pushes it as a typed value
 * token. The name is popped from the result stack and one token is pushed back, so the stack depth
 * stays the same. A missing metadata table, an absent name or an unrecognised data type each yield
 * a NullValueToken.
 */
using System.Collections;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("GetMetaDataFunctionToken")]
    class GetMetaDataFunctionToken : FunctionToken, IEvaluate
    {
        GetMetaDataFunctionToken()
        {
        }

        public static GetMetaDataFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // The key must be a StringValueToken; any other token type makes this cast throw.
            StringValueToken parameter0 = (StringValueToken)resultStack.Pop();

            EventMetaData output;
           
            ValueToken newToken = null;

            if (triggerEvent.MetaData != null && triggerEvent.MetaData.TryGetValue(parameter0.Value, out output))
            {
                // DataType picks the token class. For example, an Int entry becomes an
                // IntegerValueToken holding GetValueAsInt().
                switch (output.DataType)
                {
                    case EventMetaData.DataTypeEnum.Bool:
                        newToken = new BooleanValueToken(output.GetValueAsBool());
                        break;
                    case EventMetaData.DataTypeEnum.Int:
                        newToken = new IntegerValueToken(output.GetValueAsInt());
                        break;
                    case EventMetaData.DataTypeEnum.Double:
                        newToken = new DoubleValueToken(output.GetValueAsDouble());
                        break;
                    case EventMetaData.DataTypeEnum.String:
                        newToken = new StringValueToken(output.GetValueAsString());
                        break;
                    default:
                        newToken = new NullValueToken();
                        break;
                }
            }
            else
            {
                newToken = new NullValueToken();
            }

            resultStack.Push(newToken);
        }

        private static GetMetaDataFunctionToken _instance = new GetMetaDataFunctionToken();

    }
}
