/*
 * Gives UI components an automation peer whose read-only Value pattern returns a serialized
 * description of the owning element. GetPattern hands out the peer itself for the Value pattern.
 * Reading Value passes the owner, the subclass's path patterns and the shared options to
 * AutomationObjectSerializer, with JsonSerializer as the formatter. JsonSerializer is static and
 * shared by every peer, so it has to be assigned before Value is read if JSON output is wanted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Automation.Serialization;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    /// <summary>
    /// Custom Automation Peer implementation for UI Components.
    /// </summary>
    internal abstract class VideoOSAutomationPeerBase : FrameworkElementAutomationPeer, IValueProvider
    {
        /// <summary>
        /// Used by every call to GetValue, including the peers that call it directly, so changing a
        /// flag here changes the output of all of them.
        /// </summary>
        internal static readonly AutomationObjectSerializationOptions SerializationOptions = new AutomationObjectSerializationOptions
        {
            IncludeTypeName = true,
            IncludeAssemblyQualifiedTypeName = true,
            IncludeHashCode = true,
            IncludeToStringValue = true
        };

        internal static Func<object, string> JsonSerializer { get; set; }

        internal static string GetValue(System.Windows.UIElement owner,
            List<AutomationObjectSerializationPath> patterns = null)
        {
            // If JsonSerializer is unset or returns null, the formatter yields the text "JSON
            // serialization not initialized" instead of JSON.
            return AutomationObjectSerializer.Serialize(owner, patterns, SerializationOptions, obj => JsonSerializer?.Invoke(obj) ?? "JSON serialization not initialized");
        }


        public string Value => GetValue(this.Owner, GetAutomationPathPatterns());

        public bool IsReadOnly => true;

        internal VideoOSAutomationPeerBase(FrameworkElement owner)
            : base(owner)
        { }

        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
                return this;
            return base.GetPattern(patternInterface);
        }

        public void SetValue(string value)
        {
            throw new InvalidOperationException("The value is read-only.");
        }

        /// <summary>
        /// Sealed so every derived peer falls back the same way: an element whose name is null,
        /// empty or whitespace is announced by its runtime type name.
        /// </summary>
        protected sealed override string GetNameCore()
        {
            var name = base.GetNameCore();

            return string.IsNullOrWhiteSpace(name) ? GetClassNameCore() : name;
        }

        protected sealed override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        /// <summary>
        /// The default is an empty list; overrides can return paths such as those built by
        /// GenerateActionsPaths.
        /// </summary>
        protected virtual List<AutomationObjectSerializationPath> GetAutomationPathPatterns()
        {
            return new List<AutomationObjectSerializationPath>();
        }

        protected static List<string> GenerateActionsSubPaths(string actionsPropertyName)
        {
            List<string> patterns = new List<string>();
            // The doubled braces produce literal braces, so for "Actions" the last two entries are
            // "Actions[].{Actions[]}.*" and "Actions[].{Actions[]}.Tag.*", where the brace-wrapped
            // step is parsed as recursive.
            patterns.Add($"{actionsPropertyName}[].*");
            patterns.Add($"{actionsPropertyName}[].Tag.*");
            patterns.Add($"{actionsPropertyName}[].{{Actions[]}}.*");
            patterns.Add($"{actionsPropertyName}[].{{Actions[]}}.Tag.*");
            return patterns;
        }

        protected static List<AutomationObjectSerializationPath> GenerateActionsPaths(string prePath, string actionsPropertyName)
        {
            var patterns = new List<AutomationObjectSerializationPath>();
            // With prePath "Content" and actionsPropertyName "Items", the first path is
            // "Content.Items[].*".
            patterns.Add(new AutomationObjectSerializationPath($"{prePath}.{actionsPropertyName}[].*"));
            patterns.Add(new AutomationObjectSerializationPath($"{prePath}.{actionsPropertyName}[].Tag.*"));
            patterns.Add(new AutomationObjectSerializationPath($"{prePath}.{actionsPropertyName}[].{{Actions[]}}.*"));
            patterns.Add(new AutomationObjectSerializationPath(
                $"{prePath}.{actionsPropertyName}[].{{Actions[]}}.Tag.*"));
            return patterns;
        }
    }
}
