/*
 * Dispatches incoming protocol commands by their type string. Bodies of type ack.v1, msg.v1 and
 * hello.v1 are converted to their DTOs and raised as the matching event, and any other type is
 * ignored. Conversion goes through a replaceable convertor that defaults to JObject.ToObject.
 * Everything runs synchronously, so handlers have finished before ProcessMessageAsync returns its
 * completed task.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.WebSockets;

namespace VideoOS.Platform.Common.MessageClient
{
  class IncomingCommandProcessor : IIncomingCommandProcessor
  {    
    private readonly Func<JObject, Type, object> _convertor;

    /// <summary>
    /// Overload that lets the conversion be swapped; a null convertor is rejected.
    /// </summary>
    internal IncomingCommandProcessor(Func<JObject, Type, object> convertor)
    {
      _convertor = convertor ?? throw new ArgumentNullException(nameof(convertor));
    }

    public IncomingCommandProcessor() : this((jObject, type) => jObject.ToObject(type))
    {
    }

    public event EventHandler<MessageCommandBodyDto> MessageReceived;

    public event EventHandler<HelloCommandBodyDto> HelloReceived;

    public event EventHandler<AckCommandBodyDto> AckReceived;

    public Task ProcessMessageAsync(CommandDto command, CancellationToken cancellationToken)
    {
      switch (command.Type)
      {
        case "ack.v1":
          OnReceived(command.Body, AckReceived);
          break;
        case "msg.v1":
          OnReceived(command.Body, MessageReceived);
          break;
        case "hello.v1":
          OnReceived(command.Body, HelloReceived);
          break;
      }

      return Task.CompletedTask;
    }
    
    private T ConvertToObject<T>(JObject input) => (T)_convertor(input, typeof(T));

    private void OnReceived<T>(JObject body, EventHandler<T> handler)
    {
      T typedBody;
      try
      {
        typedBody = ConvertToObject<T>(body);
      }
      catch (Exception ex)
      {
        // A body that fails to convert is logged and dropped without raising the event. With the
        // default convertor, a null body also ends up here, because ToObject is then called on
        // null.
        EnvironmentManager.Instance?.Log(true, "MessageClient", $"Exception occurred while trying to deserialize {Commands.MessageV1}: {ex}");
        return;
      }

      handler?.Invoke(this, typedBody);
    }

    public void Dispose()
    {
    }
  }
}
