/*
 * Wraps another response as the result of setting a user security token; ToString gives this
 * type's name, then " -> " and the inner response's text when one is present.
 */
using System;

namespace VideoOS.Common.Integration.Command
{
	[Serializable]
	public class SetUserSecurityTokenResponse : ResponseBase
	{
		private ResponseBase _response;

        public ResponseBase Response { get { return _response; } }
        
        public SetUserSecurityTokenResponse(ResponseBase reponse)
		{
			_response=reponse;
		}
        public override string ToString()
        {
            String s = GetType().Name;
            if (_response != null)
                s = s + @" -> " + _response.ToString();
            return s;
        }
    }
}
