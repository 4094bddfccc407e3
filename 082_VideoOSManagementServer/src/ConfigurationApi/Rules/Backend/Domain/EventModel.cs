/*
 * Describes the event that triggers a rule part by event group, plugin group id and event type id,
 * plus its sources. Each source flags whether its item is a group.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
  public class EventModel
  {
    public EventGroupType EventGroupType { get; set; }

    public Guid PluginEventGroupId { get; set; }

    public Guid EventType { get; set; }

    public IEnumerable<EventSource> EventSources { get; set; }
  }

  public class EventSource
  {
    public Guid Id { get; set; }

    public string ItemType { get; set; }

    public bool IsGroup { get; set; }
  }
}
