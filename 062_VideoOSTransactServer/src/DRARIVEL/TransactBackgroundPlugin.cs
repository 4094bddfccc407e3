/*
 * Registers a background plugin that targets only the Service environment and is identified by a
 * fixed id and the plain product name; its Init and Close do nothing, so it holds no state and
 * does no work.
 */
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Transact.Common;
using VideoOS.Transact.Server.Resources;

namespace VideoOS.Transact.Server.DRARIVEL
{
    internal class TransactBackgroundPlugin : BackgroundPlugin
    {
        public override string Name => OemResources.TransactProductNamePlain;

        public override System.Guid Id => Constants.TransactBackgroundPluginId;

        public override System.Collections.Generic.List<EnvironmentType> TargetEnvironments { get; } = new System.Collections.Generic.List<EnvironmentType>() { EnvironmentType.Service };

        public override void Init() { }
        public override void Close() { }
    }
}
