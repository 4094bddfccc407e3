/*
 * Registers a search toolbar action under a fixed Guid and name. Init and Close do nothing, and
 * each call to GenerateSearchToolbarPluginInstance returns a new instance.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchToolbar
{
    using System;
    using System.Windows;

    using VideoOS.Platform.Search;

    public class AlarmsAgentSearchToolbarPlugin: SearchToolbarPlugin
    {
        public override Guid Id { get; protected set; } = new Guid("27E3E804-4DAD-4AD9-BFE2-27BAF6026B52");

        public override string Name { get; protected set; } = "AlarmsAgent Search Toolbar Action";

        public override void Init()
        {

        }

        public override void Close()
        {

        }

        public override SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance()
        {
            return new AlarmsAgentSearchToolbarPluginInstance();
        }
    }
}
