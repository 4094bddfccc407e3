/*
 * Describes a workspace panel: its Guid identity, the string key its pane state is stored under,
 * an optional OptionId, whether it must stay minimally visible, and a typed view of that key.
 * BuiltInPanelIds supplies fixed Guids for the built-in panels.
 */
using System;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// Each Guid is a fixed, read-only literal, distinct from the others, so a panel can be matched
    /// by identity.
    /// </summary>
    public static class BuiltInPanelIds
    {
        public static readonly Guid Audio = new Guid("11A10807-8F87-4E5E-A012-B620775F5955");
        public static readonly Guid Event = new Guid("298AB204-6CDD-451B-BEE4-96CF0D3E2C65");
        public static readonly Guid Output = new Guid("8949E8E0-153D-4F84-A54F-6768CD6CBDA6");
        public static readonly Guid Overlay = new Guid("933D2F7C-0879-478D-B7AF-C751589568B4");
        public static readonly Guid Platform = new Guid("D3E4C92B-F740-444D-BF25-7FB00853ACB3");
        public static readonly Guid Project = new Guid("EF1CF0B4-7316-4F02-ACBE-963A8876C57E");
        public static readonly Guid Properties = new Guid("674F42C7-A50D-481A-8BF7-E5413341C180");
        public static readonly Guid System = new Guid("36A7DA3F-D817-4302-8043-8781E815FF43");
        public static readonly Guid Views = new Guid("B0BF7422-DC2B-405C-87DC-441190B99CC9");
    }

    public class PanelDescriptor : IPanelDescriptor
    {
        private OptionId _optionId;
        /// <summary>
        /// Records whether OptionId has ever been assigned, so callers can tell an unset descriptor
        /// from one explicitly given the default OptionId. Nothing resets it to false.
        /// </summary>
        private bool _optionIdSet;

        /// <summary>
        /// This GUID identifies the panel.
        /// </summary>
        public Guid Guid { get; set; }

        public string PaneStateKey { get; set; }

        public OptionId OptionId
        {
            get { return _optionId; }
            set
            {
                _optionId = value;
                _optionIdSet = true;
            }
        }

        public bool OptionIdSet
        {
            get { return _optionIdSet; }
        }

        public bool MinimumVisible { get; set; }

        public BuiltInPaneStateKey BuiltInPaneStateKey
        {
            get
            {
                BuiltInPaneStateKey paneStateKey;
                // Enum.TryParse accepts the exact member name or a numeric string. Null, empty or
                // unrecognised text yields Unknown. The setter stores the member name, so a value
                // that is set and then read comes back unchanged.
                if (Enum.TryParse(PaneStateKey, out paneStateKey))
                {
                    return paneStateKey;
                }
                return BuiltInPaneStateKey.Unknown;
            }
            set { PaneStateKey = value.ToString(); }
        }
    }
}
