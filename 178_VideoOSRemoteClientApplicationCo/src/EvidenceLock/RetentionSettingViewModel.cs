using System.Collections.Generic;
using System.Linq;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// The RetentionSetting viewmodel. Hides the underlying ServerAPI RetentionSetting class and allows for addition
    /// of ViewModel-related properties.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("RetentionOptions = {RetentionOptions}")]
    public class RetentionSettingViewModel
    {
        private readonly IEnumerable<RetentionOptionViewModel> _retentionOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionSettingViewModel"/> class.
        /// </summary>
        public RetentionSettingViewModel(RetentionSetting serverSetting)
            : this(serverSetting.RetentionOptions.Select(ro => new RetentionOptionViewModel(ro)))
        {
            // No statements
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionSettingViewModel" /> class.
        /// </summary>
        public RetentionSettingViewModel(IEnumerable<RetentionOptionViewModel> retentionOptions)
        {
            // The sequence is stored by reference. When built from a server setting, the Select is
            // lazy, so each enumeration of RetentionOptions creates new view models. Comparisons
            // still work because RetentionOptionViewModel compares by value.
            _retentionOptions = retentionOptions;
        }

        /// <summary>
        /// Gets the <see cref="RetentionOption"/>s of this <see cref="RetentionSettingViewModel"/>.
        /// </summary>
        public IEnumerable<RetentionOptionViewModel> RetentionOptions
        {
            get { return _retentionOptions; }
        }
    }
}
