/*
 * Changes the server's two ports from inside an elevated process. The public constructor flattens
 * both port settings into thirteen string parameters, and the internal constructor receives those
 * strings back. ChangePorts rebuilds a setting for each port whose value differs and wraps each
 * setting in a port-change transaction. It then merges their steps into one transaction and runs
 * it. ProcessTransactionResult turns the outcome into queued user messages, the service is
 * restarted, and only then are the messages shown. The same certificate utilities object is handed
 * to every port transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Mobile.Helpers.Certificates;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using VideoOS.Mobile.TrayController.Common.Properties;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;
using VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps;
using static VideoOS.Mobile.Portable.Utilities.Transaction.TransactionResult;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class ChangePortsAction: ElevatedAction
    {
        /// <summary>
        /// Delay in seconds that ChangePorts sleeps right after ServerConfig.Init and before
        /// building any transaction.
        /// </summary>
        private const int SecondsToDelay = 5;

        /// <summary>
        /// Main constructor for deserialization from params.
        /// </summary>
        internal ChangePortsAction(IList<string> actionParams, ICertificateUtils certificateUtils) 
            : base(actionParams)
        {
            CertificateUtils = certificateUtils;
        }

        /// <summary>
        /// Constructor for parameter serialization
        /// </summary>
        public ChangePortsAction(IChangePortsActionParams changePortsActionParams, ICertificateUtils certificateUtils) : base()
        {
            // Order matters because ChangePorts reads the entries back by index: old ports at 0-1,
            // new ports at 2-3, config path at 4, service name at 5, the port 0 locator at 6-8,
            // the port 1 locator at 9-11 and the manager name at 12, for thirteen entries in all.
            Params.Add(changePortsActionParams.Port0.OldValue.ToString());
            Params.Add(changePortsActionParams.Port1.OldValue.ToString());
            Params.Add(changePortsActionParams.Port0.NewValue.ToString());
            Params.Add(changePortsActionParams.Port1.NewValue.ToString());
            Params.Add(changePortsActionParams.ConfigPath);
            // FullServiceName is static state set by ElevatedAction.Init, so Init must run before
            // this constructor; otherwise a null entry is stored, which QuoteArgument later sends
            // as an empty quoted argument.
            Params.Add(FullServiceName);

            // The connection type is stored by its enum name, such as HttpSecured, and parsed back
            // with Enum.TryParse.
            Params.Add(changePortsActionParams.Port0.ConnectionType.ToString());
            Params.Add(changePortsActionParams.Port0.ConfigXmlNodeName);
            Params.Add(changePortsActionParams.Port0.ConfigXmlAttributeKey);

            Params.Add(changePortsActionParams.Port1.ConnectionType.ToString());
            Params.Add(changePortsActionParams.Port1.ConfigXmlNodeName);
            Params.Add(changePortsActionParams.Port1.ConfigXmlAttributeKey);

            Params.Add(changePortsActionParams.MobileServerManagerName);

            CertificateUtils = certificateUtils;
        }

        public override TrayActionType ActionType => TrayActionType.ChangeServerPorts;

        protected ICertificateUtils CertificateUtils { get; }

        internal override Action Action => ChangePorts;

        private void ChangePorts()
        {
            // Any count other than exactly thirteen does not match the layout the serialization
            // constructor writes, so an error is reported and no port is changed.
            if (Params.Count != 13)
            {
                TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
                return;
            }
            // int.Parse throws on non-numeric text, and the exception propagates out of
            // ChangePorts.
            int port0Old = int.Parse(Params[0]);
            int port1Old = int.Parse(Params[1]);
            int port0New = int.Parse(Params[2]);
            int port1New = int.Parse(Params[3]);
            string configPath = Params[4];
            string serviceName = Params[5];
            // If the name does not parse, port0ConnType keeps its default, Http, the first enum
            // member; the same holds for port 1.
            Enum.TryParse(Params[6], out ConnectionType port0ConnType);
            string port0xmlNodeName = Params[7];
            string port0XmlAttributeKey = Params[8];
            Enum.TryParse(Params[9], out ConnectionType port1ConnType);
            string port1xmlNodeName = Params[10];
            string port1XmlAttributeKey = Params[11];
            string mobileServerManagerName = Params[12];

            ServerConfig.Init(configPath);

            // Messages are gathered as deferred actions so they can be invoked after the service
            // restart at the end.
            var messageToUser = new List<Action>();
            var changePortTransactions = new List<ChangePortTransactionExt>();

            Thread.Sleep(TimeSpan.FromSeconds(SecondsToDelay));
            // A port whose old and new values match is left untouched: 8081 to 8081 adds no
            // transaction, while 8082 to 9000 adds one.
            if (port0Old != port0New)//port has changed
            {
                var port0Setting = new MetaChannelSetting<int>
                {
                    ConnectionType = port0ConnType,
                    ConfigXmlNodeName = port0xmlNodeName,
                    ConfigXmlAttributeKey = port0XmlAttributeKey,
                    OldValue = port0Old,
                    NewValue = port0New
                };
                changePortTransactions.Add(
                    new ChangePortTransactionExt(
                        port0Setting,
                        serviceName,
                        CertificateUtils));

            }

            if (port1Old != port1New)
            {
                var port1Setting = new MetaChannelSetting<int>
                {
                    ConnectionType = port1ConnType,
                    ConfigXmlNodeName = port1xmlNodeName,
                    ConfigXmlAttributeKey = port1XmlAttributeKey,
                    OldValue = port1Old,
                    NewValue = port1New
                };
                changePortTransactions.Add(
                    new ChangePortTransactionExt(
                        port1Setting,
                        serviceName,
                        CertificateUtils));

            }

            // When no port changed there is no transaction, no restart and no message.
            if (changePortTransactions.Any())
            {
                // Each port transaction exposes its own step sequence, and these sequences are
                // merged into one list so that both port changes run in a single Transaction whose
                // one result covers both.
                var allSteps = ConsecutiveElementAggregator.Aggregate(changePortTransactions
                     .Select(portTransaction => portTransaction.TransactionSteps));

                var aggregatedTransaction = new Transaction();
                aggregatedTransaction.Steps.AddRange(allSteps);

                var transactionResult = aggregatedTransaction.Execute();

                messageToUser.AddRange(ProcessTransactionResult(transactionResult, aggregatedTransaction, mobileServerManagerName));

                // The restart follows every result, successful or not, once at least one port
                // changed.
                RestartService(serviceName);
            }

            // Messages run only now, after RestartService returns, so the user hears the outcome
            // after the restart attempt.
            messageToUser.ForEachCatched(message => message.Invoke());
        }

        /// <summary>
        /// Maps the transaction outcome to deferred messages. Failure causes are checked in a fixed
        /// order: certificate binding failure, then a port bound to another certificate, then a
        /// certificate not found. Only the first match is reported, and any other failure gets the
        /// generic port-change error. For example, inner exceptions holding both a binding failure
        /// and a not-found failure yield only the binding warning.
        /// </summary>
        private IEnumerable<Action> ProcessTransactionResult(TransactionResult transactionResult, Transaction transaction, string mobileServerManagerName)
        {
            var messageToUser = new List<Action>();
            if (transactionResult != Ok)
            {
                // Read only on a non-Ok result; the inner exceptions of the failed execution are
                // searched by type.
                if (transaction.FailedExecution.Exception.InnerExceptions.Any(e => e is CouldNotBindCertificateException))
                {
                    messageToUser.Add(() => TrayUtil.ReportWarning(
                        string.Format(Messages.MsgCannotBindCertificateGeneral,
                            mobileServerManagerName)));
                }
                else if (transaction.FailedExecution.Exception.InnerExceptions.Any(e => e is PortNotFreeForCertificateException))
                {
                    messageToUser.Add(() => TrayUtil.ReportError(
                        string.Format(Messages.MsgPortIsBoundToAnotherCertificate,
                            mobileServerManagerName)));
                }
                else if (transaction.FailedExecution.Exception.InnerExceptions.Any(e => e is CouldNotFindCertificateException))
                {
                    messageToUser.Add(() => TrayUtil.ReportWarning(
                        string.Format(Messages.MsgCannotFindCertificateBoundOnSecuredPort,
                            mobileServerManagerName)));
                }
                else
                {
                    messageToUser.Add(() => TrayUtil.ReportError(Messages.MsgErrorChangingPort));
                }

                // A failed rollback, shown by a recorded exception or a recorded step, adds a
                // second error about recovering the port settings.
                if (transaction.FailedRollback.Exception != null || transaction.FailedRollback.Step != null)
                {
                    messageToUser.Add(() => TrayUtil.ReportError(Messages.MsgPortSettingsRecoveryFailed));
                }
            }

            // Ok gives only this notice and Failed gives only the error messages; a result that is
            // neither gets both the error messages and this notice.
            if (transactionResult != Failed)
            {
                messageToUser.Add(() => TrayUtil.ReportInfo(Messages.MsgPortChangedSrvRestarted));
            }

            return messageToUser;
        }
    }
}
