/*
 * Value pair of an action's full name and its raw semicolon-separated parameter string; stored as
 * binding values and written as the action and parameter attributes.
 */
namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    internal struct ParamAction
    {
        private string _actionFullName;
        private string _actionParameter;

        public ParamAction(string actionFullName, string actionParameter)
        {
            _actionFullName = actionFullName;
            _actionParameter = actionParameter;
        }

        public string ActionFullName => _actionFullName;

        public string ActionParameter => _actionParameter;
    }
}
