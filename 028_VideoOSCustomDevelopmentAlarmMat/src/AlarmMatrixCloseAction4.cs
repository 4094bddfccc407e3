/*
 * This is the fourth and last close action, with index 3. Like the other three it reports itself
 * in the application group and posts the close-alarm message, here with 3 as its data.
 */
using System;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;

namespace VideoOS.CustomDevelopment.AlarmMatrix.SmartClientActions
{
    public class AlarmMatrixCloseAction4 : ActionBase
    {
        internal static Guid _id = new Guid("4F01C2A8-990F-4422-8820-BCAA6655ABB6");


        /// <summary>
        /// Besides serving as the message data, this index picks the label at
        /// Constants.CloseActions[3], so that collection needs at least four entries for
        /// DisplayName to succeed.
        /// </summary>
        internal static int _actionIndex = 3;
        internal static string _actionName = "AlarmMatrixCloseAction" + (_actionIndex + 1);
        internal static string _className = _actionName;

        public override Guid Id
        {
            get { return _id; }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.ApplicationGroup; }
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("ExecutCloseAlarmAction"); }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override string DisplayName
        {
            get { return Constants.CloseActions[_actionIndex]; }
        }

        public override string Name
        {
            get { return _actionName; }
        }

        /// <summary>
        /// Takes no parameters and returns nothing; its whole effect is the posted message, and a
        /// thrown exception is only logged under "AlarmMatrixCloseAction4".
        /// </summary>
        public void ExecutCloseAlarmAction()
        {
            try
            {
                EnvironmentManager.Instance.PostMessage(new Message(Constants.CloseAlarmActionDRARIVELMessage, _actionIndex));
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ExecutCloseAlarmAction", ex);
            }

        }
    }
}
