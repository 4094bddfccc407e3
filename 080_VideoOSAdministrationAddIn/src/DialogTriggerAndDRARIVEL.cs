using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks whether a rule's sources are the triggering source, the sources named in the event's
    /// metadata, no source, or sources that the source picker then selects.
    /// </summary>
    public class DialogTriggerAndDRARIVEL : DialogChoice<DialogTriggerAndDRARIVEL.SourceChoice>
    {
        public enum SourceChoice
        {
            TriggeringSource,
            SourcesFromMetadata,
            EmptySources,
            SelectSources,
        }

        public DialogTriggerAndDRARIVEL(bool useTriggerSource, bool useEmptySource, bool useSourcesFromMetadata)
        {
            AddOption(SourceChoice.TriggeringSource, Pickers.TriggeringSource, useTriggerSource);
            AddOption(SourceChoice.SourcesFromMetadata, Pickers.SourcesFromMetaData, useSourcesFromMetadata);
            AddOption(SourceChoice.EmptySources, Pickers.EmptySources, useEmptySource);
            AddOption(SourceChoice.SelectSources, "Select sources...", true);
        }

        public SourceChoice Choice
        {
            get { return Selected; }
            set { Selected = value; }
        }
    }
}
