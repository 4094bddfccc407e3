using System;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Event.SearchToolbar
{
    //Optional, defining the controls for your search agent. Add implementation of SearchToolbarPlugin here
    //If you want to add some plugin buttons to your search results, implement SearchToolbarPlugin base class
  public class EventsAgentSearchToolbarPlugin : SearchToolbarPlugin
  {
    /// <summary>
    /// Fixed Guid identifies the toolbar plug-in across sessions.
    /// </summary>
    public override Guid Id { get; protected set; } = new Guid("67472110-1C1F-4A91-9525-720F82E88ECC");

    public override string Name { get; protected set; } = "EventsAgent Search Toolbar Action";

      /// <summary>
      /// Nothing to set up or release; each toolbar instance is created on demand below.
      /// </summary>
      public override void Init()
      {
      }

      public override void Close()
      {
      }

      public override SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance()
      {
          return new EventsAgentSearchToolbarPluginInstance();
      }
  }
}
