/*
 * Step that writes a setting's new value through ServerConfigHelper and writes its old value back
 * on rollback.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.Portable.Utilities.Transaction;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{
    public class SetInConfigFileTransactionStep<T> : BaseTransactionStep
    {
        IMetaChannelSetting<T> _setting;

        public SetInConfigFileTransactionStep(IMetaChannelSetting<T> setting) : base(true)
        {
            _setting = setting;
        }

        /// <summary>
        /// Both directions share this path; a non-Successful return code becomes
        /// ChangePortException with the helper's error text, and the catch passes every exception
        /// on to the caller.
        /// </summary>
        TransactionResult ChangeSetting(T value)
        {
            try
            {
                // Any return code other than Successful is treated as a failure.
                if (ServerConfigHelper.ChangeConnectionSetting(_setting, value, out var error) != PortChangeReturnCode.Successful)
                {
                    throw new ChangePortException(error);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return TransactionResult.Ok;
        }

        public override TransactionResult Action()
        {
            return ChangeSetting(_setting.NewValue);
        }

        public override TransactionResult Rollback()
        {
            // Rollback uses the same check, so a failed restore also throws.
            return ChangeSetting(_setting.OldValue);
        }
    }
}
