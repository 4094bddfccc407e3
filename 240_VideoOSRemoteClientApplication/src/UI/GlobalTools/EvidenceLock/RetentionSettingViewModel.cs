/*
 * Holds the set of retention options offered for an evidence lock, either converted from a server
 * setting or passed in directly.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    [DebuggerDisplay("RetentionOptions = {RetentionOptions}")]
    public class RetentionSettingViewModel
    {
        private readonly IEnumerable<RetentionOptionViewModel> _retentionOptions;

        /// <summary>
        /// Select is deferred, so each enumeration of RetentionOptions builds fresh view models
        /// from the server options. Value equality keeps instances from different passes
        /// comparable.
        /// </summary>
        public RetentionSettingViewModel(RetentionSetting serverSetting)
            : this(serverSetting.RetentionOptions.Select(ro => new RetentionOptionViewModel(ro)))
        {
        }

        public RetentionSettingViewModel(IEnumerable<RetentionOptionViewModel> retentionOptions)
        {
            _retentionOptions = retentionOptions;
        }

        public IEnumerable<RetentionOptionViewModel> RetentionOptions => _retentionOptions;
    }
}
