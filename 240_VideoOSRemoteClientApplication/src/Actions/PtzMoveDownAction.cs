/*
 * Turns one relative down step of a PTZ camera into a single method built on PtzMoveActionBase,
 * and MethodInfo hands that method out by reflection. The method passes PtzMoveRelativeTypes.Down,
 * aliased from the platform SDK config namespace, to ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveDownAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveDownAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("22AF2923-29CF-4338-BFD1-7185C1B8E72E");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // GetMethod matches this string exactly and returns null if the method is renamed
            // without it.
            get { return GetType().GetMethod("PtzMoveDown"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveDown(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // An omitted id equals Guid.Empty and calls the one-argument overload, so
            // PtzMoveDown(Guid.Empty, true) drops the true.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Down);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Down, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
