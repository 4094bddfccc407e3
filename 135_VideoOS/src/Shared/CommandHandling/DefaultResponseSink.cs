namespace VideoOS.Shared.CommandHandling
{
    /// <summary>
    /// 	<para>The default response sink in respect to command processing.</para>
    /// </summary>
    /// <remarks>
    /// 	<para>This default response sink should normally be used for each command execution. It will erase the response 
    /// token before dispatching the response to the concrete response sink. As the client is not aware of the token, this 
    /// is normally the expected behavour. When user initiated non-command invocation of a command, as well as specialized 
    /// response sinks in special situation might use alternatives.</para>
    /// </remarks>
    public class DefaultResponseSink : IResponseSink
    {
        #region Private fields

        private readonly Command _command;
        private readonly ResponseDelegate _responseCallback;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultResponseSink"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
		/// <param name="responseCallback">The response callback.</param>
        public DefaultResponseSink(Command command, ResponseDelegate responseCallback)
        {
            _command = command;
            _responseCallback = responseCallback;
        }

        /// <summary>
        /// Posts a response to the response sink. A null response (mapped) indicates that the response should be ignored.
        /// </summary>
        /// <param name="response">The response to post.</param>
        /// <param name="mapResponse">Indicates wether the response should be mapped using the command response mapper before processed. This should be set to false when the response already is mapped or = real server response that should not be mapped.</param>
        /// <seealso cref="Command.ResponseMapper"/>
        /// <seealso cref="DefaultCommandResponseMapper"/>
        public void AddResponse(Response response, bool mapResponse)
        {
            Response mappedResponse = response;
            if (mapResponse)
                mappedResponse = _command.ResponseMapper(response);
            if (mappedResponse == null)
                return;
            // The response token is set to the command's token after mapping, whatever token the
            // response carried before.
            mappedResponse.Token = _command.Token;
            // With no callback, the response is processed this far and then discarded.
            if (_responseCallback != null)
                _responseCallback.Invoke(_command, mappedResponse);
        }

        /// <summary>
        /// Processes the specified command synchronously.
        /// </summary>
        /// <param name="command">The command to process.</param>
        /// <param name="mapResponse">Indicates wether the response should be mapped using the command response mapper before processed. This should be set to false when the response already is mapped or = real server response that should not be mapped.</param>
        public void ProcessSync(Command command, bool mapResponse)
        {
            // The local handler sends each response back into this sink with the chosen mapping
            // flag.
            CommandProcessor.ProcessSync(command, new LocalResponseHandler(this, mapResponse));
        }

        /// <summary>
        /// Processes the specified command asynchronously.
        /// </summary>
        /// <param name="command">The command to process.</param>
        /// <param name="mapResponse">Indicates wether the response should be mapped using the command response mapper before processed. This should be set to false when the response already is mapped or = real server response that should not be mapped.</param>
        public void ProcessAsync(Command command, bool mapResponse)
        {
            CommandProcessor.ProcessAsync(command, new LocalResponseHandler(this, mapResponse));
        }

        private class LocalResponseHandler : IResponseHandler
        {
            #region Member variables

            private readonly DefaultResponseSink _responseSink;
            private readonly bool _mapResponse;

            #endregion

            public LocalResponseHandler(DefaultResponseSink responseSink, bool mapResponse)
            {
                _responseSink = responseSink;
                _mapResponse = mapResponse;
            }

            public void HandleResponse(Command command, Response response)
            {
                // The command argument is not used. The response is stamped with the command this
                // sink was created with.
                _responseSink.AddResponse(response, _mapResponse);
            }

        }
        
    }
}
