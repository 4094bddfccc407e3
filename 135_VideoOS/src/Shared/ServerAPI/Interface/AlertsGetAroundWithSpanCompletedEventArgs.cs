/*
 * Defines the result contract for an asynchronous alerts query, whose Result yields alert
 * occurrences, and the handler delegate that receives it.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.CodeDom.Compiler;
namespace VideoOS.Shared.ServerAPI.Interface {
    public interface IAlertsGetAroundWithSpanCompletedEventArgs : IAsyncCompletedEventArgs {
        IAlertOccurrence[] Result { get; }
    }
    public delegate void AlertsGetAroundWithSpanCompletedEventHandler(object sender, IAlertsGetAroundWithSpanCompletedEventArgs e);
}
