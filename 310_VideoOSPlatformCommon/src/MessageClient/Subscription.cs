/*
 * One local subscriber: its id, topic, async receiver, and the type its message data is
 * deserialized to.
 */
using VideoOS.Platform.Messaging;
using System;

namespace VideoOS.Platform.Common.MessageClient
{
  class Subscription
  {
    public Guid Id { get; set; }
    public string Topic { get; set; }
    public MessageReceiverAsync ReceiverAsync { get; set; }

    public Type Type { get; set; }
  }
}
