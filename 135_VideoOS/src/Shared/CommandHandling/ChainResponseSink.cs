/*
 * Forwards a child command's responses to a parent sink, mapping them through the command's
 * ResponseMapper when the caller asks and stamping the command's token on responses that carry
 * none.
 */
using System;

namespace VideoOS.Shared.CommandHandling
{
    public class ChainResponseSink : IResponseSink
    {
        private Command _command;
        private IResponseSink _parentSink;
        private bool _mapResponse;

        public ChainResponseSink(Command command, IResponseSink parentSink, bool mapResponse)
        {
            _command = command;
            _parentSink = parentSink;
            _mapResponse = mapResponse;
        }

        public void AddResponse(Response response, bool mapResponse)
        {
            Response currentResponse = response;

            if (mapResponse)
            {
                currentResponse = _command.ResponseMapper(response);
            }

            if(currentResponse.Token == Guid.Empty)
            {
                currentResponse.Token = _command.Token;
            }

            // The parent is told to map according to the constructor's flag, not the flag this
            // call received.
            _parentSink.AddResponse(currentResponse, _mapResponse);
        }

        public void ProcessSync(Command command, bool mapResponse)
        {
            _parentSink.ProcessSync(command, mapResponse);
        }

        public void ProcessAsync(Command command, bool mapResponse)
        {
            _parentSink.ProcessAsync(command, mapResponse);
        }
    }
}
