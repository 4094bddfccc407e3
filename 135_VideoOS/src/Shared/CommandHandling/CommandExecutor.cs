using System;
using System.Diagnostics;

namespace VideoOS.Shared.CommandHandling
{
    //=========================================================================
//
// ICommandExecutor
//
// This interface is responsible for the most basic form of command execution
//
//=========================================================================
    public interface ICommandExecutor
    {
        /// <summary>
        /// Ends the executor; no Process call is expected after Close.
        /// </summary>
        void Close();

        /// <summary>
        /// Runs one command through the given handler, which adds its responses to the supplied
        /// sink.
        /// </summary>
        void Process(Command command,ICommandHandler commandHandler,IResponseSink responseSink);
    }
    //=========================================================================
//
// ICommandHandler
//
// This interface is responsible for handling of a spesific command
//
//=========================================================================
    public interface ICommandHandler
    {
        /// <summary>
        /// Each command may get its own copy, so handler state is not shared between commands.
        /// </summary>
        ICommandHandler Clone();

        /// <summary>
        /// Responses go to the sink rather than a return value, so one command can yield none, one
        /// or many.
        /// </summary>
        void Execute(Command command,IResponseSink responseSink);
    }
    //=========================================================================
//
// IContinuousResponsesHandler
//
// This interface is responsible for being able to keep active
// until "last" response is received.
//
// The "HandleResponse" is called once for every incomming response
// before IsLastExpectedResponse is used to determine if processing
// should be completed for the continuous response.
//
//=========================================================================
    public interface IContinuousResponsesHandler
    {
        /// <summary>
        /// Called once for every incoming response, before IsLastExpectedResponse decides whether
        /// processing ends.
        /// </summary>
        bool HandleResponse(VideoOS.Shared.CommandHandling.Command command,VideoOS.Shared.CommandHandling.Response response);
        /// <summary>
        /// Returning true ends the continuous handling for this command.
        /// </summary>
        bool IsLastExpectedResponse(VideoOS.Shared.CommandHandling.Command command,VideoOS.Shared.CommandHandling.Response response);
    }
    //=========================================================================
//
// ICommandSender
//
// This interface is responsible for distribution of commands and
// collecting the responses.
//
//=========================================================================
    public interface ICommandSender
    {
        /// <summary>
        /// Drops any further responses for the command token, so the callback is no longer invoked
        /// for them.
        /// </summary>
        void DiscardResponse(System.Guid commandToken);
        /// <summary>
        /// The callback receives each response together with the command that produced it.
        /// </summary>
        void SendCommand(object sendInfo,Command command,ResponseDelegate responseCallback);
    }
    //=========================================================================
//
// IResponseHandler
//
// This interface is responsible for handling of a specific response
//
//=========================================================================
    public interface IResponseHandler
    {
        void HandleResponse(Command command,Response response);
    }
    //=========================================================================
//
// IResponseSink
//
// This interface is used by the ICommandHandler to add responses and
// to decide if they're to be processed synchronous or asynchronously
//
//=========================================================================
    public interface IResponseSink
    {
        /// <summary>
        /// The mapResponse flag is passed on to decide whether the response is mapped.
        /// </summary>
        void AddResponse(Response response,bool mapResponse);
        /// <summary>
        /// Sync and async differ only in whether the caller waits for processing.
        /// </summary>
        void ProcessSync(Command command,bool mapResponse);
        void ProcessAsync(Command command,bool mapResponse);
    }
    //=========================================================================
//
// Response Delegate
//
// This delegate type is used by the Response Handling
//
//=========================================================================
    public delegate void ResponseDelegate(Command command,Response response);
}
