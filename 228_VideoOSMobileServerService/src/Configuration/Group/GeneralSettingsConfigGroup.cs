/*
 * Gathers the server's general settings sections into one configuration group named
 * GeneralSettings. The constructor creates each section with its defaults and then lists them all
 * in Items. Code that walks Items therefore sees the same instances that the typed properties
 * expose. All setters are private, so the set of sections is fixed once the group is built.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Group;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Server.Service.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration.Group
{
    public class GeneralSettingsConfigGroup : IConfigGroup
    {
        public LoginSection Login { get; private set; }
        public CommunicationSection Communication { get; private set; }
        public WebServerSection WebServer { get; private set; }
        public ChallengesConfig Challenges { get; private set; }
        public JsonCommandsConfig JsonCommands { get; private set; }
        public MaximumConnectionAllowedSection MaximumConnections { get; private set; }

        public TimeoutConfig ConnectionTimeout { get; private set; }

        public AudioSection AudioSection { get; private set; }
        public AccessControlSection AccessControlSection { get; private set; }
        public MediaProcessingSection MediaProcessing { get; private set; }

        public PerformanceSection Performance { get; private set; }

        public ParallelismSection Parallelism { get; private set; }

        public GeneralSettingsConfigGroup()
        {
            Login = new LoginSection();
            Communication = new CommunicationSection();
            WebServer = new WebServerSection();
            Challenges = new ChallengesConfig();
            JsonCommands = new JsonCommandsConfig();
            MaximumConnections = new MaximumConnectionAllowedSection();
            // Unlike the other sections, the connection timeout is built here with an explicit
            // default of five minutes and the name ConnectionTimeout.
            ConnectionTimeout = new TimeoutConfig(TimeSpan.FromMinutes(5), "ConnectionTimeout");
            AudioSection = new AudioSection();
            AccessControlSection = new AccessControlSection();
            MediaProcessing = new MediaProcessingSection();
            Performance = new PerformanceSection();
            Parallelism = new ParallelismSection();
            // Items must be filled after every section is created. A section exposed as a property
            // but left out of this list would not be reached through Items.
            Items = new List<IConfigSection> {Login, Communication, WebServer, Challenges, JsonCommands, MaximumConnections, ConnectionTimeout, AudioSection, AccessControlSection, MediaProcessing, Performance, Parallelism};
        }

        public List<IConfigSection> Items { get; private set; }
        public string GroupName => "GeneralSettings";
    }
}
