/*
 * Holds three independent flags for whether the system, audit and rule log tabs are shown; as a
 * struct it is copied by value.
 */
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LogViewer.UI.ViewModels
{
    public struct TabVisibility
    {
        public bool IsSystemLogVisible { get; set; }
        public bool IsAuditLogVisible { get; set; }
        public bool IsRuleLogVisible { get; set; }
    }
}
