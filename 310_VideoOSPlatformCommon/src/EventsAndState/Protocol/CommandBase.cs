using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Base for outgoing commands; the Command string names the operation on the wire.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        public CommandBase(string command)
        {
            Command = command;
        }

        public string Command { get; set; }

        public ulong CommandId { get; set; }

        public string ToJson()
        {
            // Camel-case naming makes CommandId serialize as "commandId", the key MessageParser
            // looks for in responses.
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings() { ContractResolver = new DefaultContractResolver() { NamingStrategy = new CamelCaseNamingStrategy() } });
        }
    }
}
