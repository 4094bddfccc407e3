using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;

using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.Data.Options
{
    /// <summary>
    /// Some of these values may also be set on server
    /// </summary>
    [DebuggerDisplay("{OptionGroup} {OptionId} {DisplayTitle} {Order}")]
    public abstract class OptionBase : ICloneable
    {
        /// <summary>
        /// Written as the "version" attribute on every Option element, so the saved XML records
        /// which layout it uses.
        /// </summary>
        private int _version = 1;

        protected abstract void SerializeChildren(XmlWriter xmlTextWriter);

        protected abstract void DeserializeChildren(XmlNode xmlNode);

        public enum FollowServerType
        {
            /// <summary>
            /// Option should never use the server value
            /// </summary>
            Disabled = 0,

            /// <summary>
            /// Option will use server value if set (on sc) and dont want to overwrite locale settings
            /// </summary>
            Enabled = 1,

            /// <summary>
            /// Option will always use the server value (on sc) and discard locale settings
            /// </summary>
            Forced = 2,
        }

        /// <summary>
        /// Identifies an option that was introduced with a specific version of the product.
        /// </summary>
        public enum OptionAddedVersions
        {
            /// <summary>
            /// From first released version to 2020 R3
            /// </summary>
            To2020R3,

            /// <summary>
            /// From version 2021 R1 and onwards
            /// </summary>
            From2021R1,
        }

        private int _order;
        private OptionId _optionId;
        private OptionGroup _optionGroup;
        private string[] _displayTitle;
        private bool _isDirty;
        private bool _readOnly;
        private bool _hideInOptionsDialog;
        private bool _availableOnServer;
        private FollowServerType _followServer = FollowServerType.Enabled;

        /// <summary>
        /// Identifies if an option was newly added to a product version.
        /// </summary>
        public OptionAddedVersions OptionAddedVersion { get; set; } = OptionAddedVersions.From2021R1;

        #region constructor

        /// <summary>
        /// Wraps the single title in a one-element array so that DisplayTitle is always an array,
        /// whichever constructor is used.
        /// </summary>
        public OptionBase(OptionId optionId, OptionGroup optionGroup, string displayTitle, int order, bool readOnly = false, bool hideInOptionsDialog = false, bool availableOnServer = false, FollowServerType followServer = FollowServerType.Enabled)
        {
            _order = order;
            _optionId = optionId;
            _displayTitle = new String[] { displayTitle };
            _optionGroup = optionGroup;
            _readOnly = readOnly;
            _followServer = followServer;
            _availableOnServer = availableOnServer;
            _hideInOptionsDialog = hideInOptionsDialog;
        }

        /// <summary>
        /// Keeps the caller's array itself rather than a copy, so later changes to that array show
        /// up in DisplayTitle.
        /// </summary>
        public OptionBase(OptionId optionId, OptionGroup optionGroup, string[] displayTitle, int order, bool readOnly = false, bool hideInOptionsDialog = false, bool availableOnServer = false, FollowServerType followServer = FollowServerType.Enabled)
        {
            _order = order;
            _optionId = optionId;
            _displayTitle = displayTitle;
            _optionGroup = optionGroup;
            _readOnly = readOnly;
            _hideInOptionsDialog = hideInOptionsDialog;
            _followServer = followServer;
            _availableOnServer = availableOnServer;
        }

        #endregion constructor

        #region public properties

        /// <summary>
        /// Set by every value change and by a FollowServer change. Nothing in this class ever
        /// clears it.
        /// </summary>
        public bool IsDirty
        {
            get => _isDirty; set { _isDirty = value; }
        }

        public int Order => _order;

        public OptionId OptionId => _optionId;

        public OptionGroup OptionGroup => _optionGroup;

        public string[] DisplayTitle => _displayTitle;

        public bool ReadOnly => _readOnly;

        public bool HideInOptionsDialog { get => _hideInOptionsDialog; set { _hideInOptionsDialog = value; } }

        public FollowServerType FollowServer
        {
            // Marks the option dirty only on a real change, so setting the same value again leaves
            // IsDirty alone.
            get => _followServer; set
            {
                if (_followServer != value)
                {
                    _followServer = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Set if this option is available on the server
        /// This value is only used by SC
        /// </summary>
        public bool AvailableOnServer
        {
            get => _availableOnServer; set { _availableOnServer = value; }
        }

        #endregion public properties

        #region public methods

        /// <summary>
        /// Set local value based on server value
        /// This method is only used by SC
        /// </summary>
        /// <returns>true if changed</returns>
        public virtual bool ApplyServerValue()
        {
            // By default there is no server value to take, so it reports no change.
            return false;
        }

        internal void Serialize(XmlWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("Option");
            xmlTextWriter.WriteAttributeString("version", _version.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("optionId", _optionId.ToString());
            // Only a bool is stored, so Enabled and Forced are both written as "True". After a
            // load, Forced becomes Enabled.
            xmlTextWriter.WriteAttributeString("followServer", (_followServer != FollowServerType.Disabled).ToString(CultureInfo.InvariantCulture));
            SerializeChildren(xmlTextWriter);
            xmlTextWriter.WriteEndElement();
        }

        internal void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // A missing attribute (null reference) or a value that is not "True" or "False"
                // goes to the catch, so it falls back to Enabled.
                bool follow = Boolean.Parse(xmlNode.Attributes["followServer"].InnerText.ToString());
                // Going through the property rather than the field marks the option dirty whenever
                // the loaded setting differs.
                FollowServer = follow ? FollowServerType.Enabled : FollowServerType.Disabled;
            }
            catch (Exception)
            {
                FollowServer = FollowServerType.Enabled;
            }
            // Runs even when the followServer attribute failed to parse, so the subclass value is
            // still loaded.
            DeserializeChildren(xmlNode);
        }

        /// <summary>
        /// Apply option value based on other option
        /// </summary>
        /// <param name="other"></param>
        /// <returns>true if changed</returns>
        public virtual bool ApplyOption(OptionBase other)
        {
            // Follow mode is copied before the value. The result is true if either one changed.
            bool changed = false;
            if (other.FollowServer != FollowServer)
            {
                FollowServer = other.FollowServer;
                changed = true;
            }

            // Uses |= and not ||, so the value is always applied even when FollowServer already
            // changed.
            changed |= ApplyOptionValue(other);

            return changed;
        }

        protected abstract bool ApplyOptionValue(OptionBase other);

        public abstract object Clone();

        #endregion public methods
    }

    /// <summary>
    /// Holds information about a settings change (i.e. Fired OnOptionsChanged)
    /// </summary>
    public class OptionChangedEventArgs : EventArgs
    {
        private readonly HashSet<OptionId> _optionIds;
        private readonly OptionChangeReason _reason;

        public IEnumerable<OptionId> OptionIds => _optionIds;

        public OptionChangeReason Reason => _reason;

        /// <summary>
        /// Initializes a new instance of the OptionChangedEventArgs class with a single OptionId
        /// </summary>
        /// <param name="optionId">The OptionId that is part of this change</param>
        /// <param name="reason">Reason why thit the OnOptionsChanged was fired.</param>
        public OptionChangedEventArgs(OptionId optionId, OptionChangeReason reason)
        {
            // A set, so passing the same id twice still lists it only once in OptionIds.
            _optionIds = new HashSet<OptionId>
            {
                optionId
            };
            _reason = reason;
        }

        /// <summary>
        /// Initializes a new instance of the OptionChangedEventArgs class with multiple OptionIds
        /// </summary>
        /// <param name="optionIds">One or more OptionIds that is part of this change</param>
        /// <param name="reason">Reason why thit the OnOptionsChanged was fired.</param>
        public OptionChangedEventArgs(IEnumerable<OptionId> optionIds, OptionChangeReason reason)
        {
            // Duplicates in the input collapse to one entry. A null sequence throws here.
            _optionIds = new HashSet<OptionId>(optionIds);
            _reason = reason;
        }

        /// <summary>
        /// Called to determine whether or not a specific OptionId is part of this change or not.
        /// </summary>
        /// <param name="optionId"></param>
        /// <returns></returns>
        public bool HasOptionChanged(OptionId optionId)
        {
            return _optionIds.Contains(optionId);
        }
    }
}
