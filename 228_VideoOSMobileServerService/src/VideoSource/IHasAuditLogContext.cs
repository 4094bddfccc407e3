/*
 * Carries a settable user context used for audit logging.
 */
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    public interface IHasAuditLogContext
    {
        UserContext AuditLogContext { get; set; }
    }
}
