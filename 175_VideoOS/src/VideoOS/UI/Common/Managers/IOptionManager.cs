/*
 * Lets plug-ins read client options, open the options dialog at a given group, and learn when
 * options load or change; each change notification carries the set of affected option ids.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.UI.Common.Managers
{
    /// <summary>
    /// The client's options as its plug-ins read them (240's OptionManagerAdapter hands them on).
    /// </summary>
    public interface IOptionManager
    {
        event EventHandler<OptionChangedEventArgs> OptionChanged;

        event EventHandler OptionsLoaded;

        /// <summary>
        /// The value comes back as a plain Enum, so callers cast it to the option's concrete enum
        /// type.
        /// </summary>
        Enum GetOptionValue(OptionId optionId);

        void ShowOptionsDialog(OptionGroup optionGroup);
    }

    public enum OptionChangeReason
    {
        UserChange
    }

    public class OptionChangedEventArgs : EventArgs
    {
        private readonly HashSet<OptionId> _optionIds;

        public OptionChangedEventArgs(IEnumerable<OptionId> optionIds, OptionChangeReason reason)
        {
            // Copying into a HashSet drops duplicate ids and makes HasOptionChanged a
            // constant-time lookup; a null sequence throws here.
            _optionIds = new HashSet<OptionId>(optionIds);
            Reason = reason;
        }

        public IEnumerable<OptionId> OptionIds => _optionIds;

        public OptionChangeReason Reason { get; }

        public bool HasOptionChanged(OptionId optionId)
        {
            return _optionIds.Contains(optionId);
        }
    }
}
