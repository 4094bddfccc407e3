/*
 * Newtonsoft.Json shapes of the messaging protocol. Every frame is a CommandDto envelope, and its
 * type string tells which body class the Body JObject converts to. Properties marked
 * Required.Always make deserialization throw when their key is missing or null, while
 * Required.Default ones may be absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace VideoOS.Platform.Common.MessageClient
{
  class CommandDto
  {
    [JsonProperty("id", Required = Required.Always)]
    public Guid Id { get; set; }
        
    [JsonProperty("type", Required = Required.Always)]
    public string Type { get; set; }
        
    /// <summary>
    /// Kept as raw JSON so the envelope can be parsed before the body's type is known.
    /// </summary>
    [JsonProperty("body", Required = Required.Default)]
    public JObject Body { get; set; }
  }

  class PublishCommandBodyDto
  {
    [JsonProperty("topic", Required = Required.Always)]
    public string Topic { get; set; } 
        
    [JsonProperty("data", Required = Required.Default)]
    public JObject Data { get; set; }
  }
  
  class MessageCommandBodyDto
  {
    [JsonProperty("topic", Required = Required.Always)]
    public string Topic { get; set; }

    /// <summary>
    /// When "seq" is absent, Sequence keeps its default of 0.
    /// </summary>
    [JsonProperty("seq", Required = Required.Default)]
    public int Sequence { get; set; }

    /// <summary>
    /// When "data" is absent, Data stays null.
    /// </summary>
    [JsonProperty("data", Required = Required.Default)]
    public JObject Data { get; set; }
  }
  
  class SubscribeCommandBodyDto
  {
    [JsonProperty("topic", Required = Required.Always)]
    public string Topic { get; set; }
  }

  class HelloCommandBodyDto
  {
    [JsonProperty("sessionId", Required = Required.Always)]
    public Guid SessionId { get; set; }
    
    [JsonProperty("pulsePeriodSeconds", Required = Required.Always)]
    public int PulsePeriodSeconds { get; set; }
  }

  class UnsubscribeCommandBodyDto
  {
    [JsonProperty("topic", Required = Required.Always)]
    public string Topic { get; set; }
  }

  class PulseCommandBodyDto
  {
    [JsonProperty("seq", Required = Required.Always)]
    public int Sequence { get; set; }
  }

  class AckCommandBodyDto
  {
    [JsonProperty("ackId", Required = Required.Always)]
    public Guid AckId { get; set; }
  }
}
