using System;
using VideoOS.Common.Definition;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard;
using Xunit;

namespace VideoOS.Tests.Dashboard
{
	public class SystemMonitorDashboardTests
	{
		private static readonly Guid Item = Guid.NewGuid();
		// The recording and failover service types (VideoOS.Common.Services.ServiceTypes, which the LPR plug-in also declares).
		private static readonly Guid RecordingService = new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E");
		private static readonly Guid FailoverService = new Guid("3C944CF2-668F-4956-9EBE-A1C3F6BD6CD4");

		private static SystemState StateOf(int stateType, int state, double triggerValue = 0)
		{
			return new SystemState { Id = Item, StateType = stateType, State = state, TriggerValue = triggerValue, UpdateDateTime = new DateTime(2024, 1, 31, 12, 0, 0, DateTimeKind.Utc) };
		}

		// The state service's states become the dashboard's camera: its counter state (2 warning, 3 critical) and the detailed
		// camera state that the trigger value carries, with its tooltip; a state that has not come is Unknown.
		[Fact]
		public void CurrentStatesBecomeTheCamerasStates()
		{
			var camera = new DashboardDataProviderBase().NewCamera(Item, "Camera 1", new IState[]
			{
				StateOf(PerformanceStateRuleConfigType.CameraLiveFps, 2),
				StateOf(PerformanceStateRuleConfigType.HostOnline, 2),
				StateOf(PerformanceStateRuleConfigType.CameraState, 3, 7),
			});

			Assert.Equal(State.Warning, camera.LiveFps);
			Assert.Equal(State.Unknown, camera.RecordingFps);
			Assert.Equal(State.Error, camera.CameraState);
			Assert.Equal(CameraState.ConnectionBroken, camera.CameraDetailedState);
			Assert.False(string.IsNullOrEmpty(camera.TooltipCameraState));
			Assert.Contains(camera.UpdateTime.ToLocalTime().ToString(System.Globalization.CultureInfo.CurrentCulture), camera.TooltipServerWarning);

			var unreported = new DashboardDataProviderBase().NewCamera(Item, "Camera 2", null);
			Assert.Equal(CameraState.NoConnection, unreported.CameraDetailedState);
			Assert.Equal(string.Empty, unreported.TooltipCameraState);
			Assert.Equal(string.Empty, unreported.TooltipServerWarning);
		}

		// A server's error state is its error state's own state while that has a trigger value, else its service state; its
		// report follows its service type.
		[Fact]
		public void ServerErrorStateAndReportFollowTheirSources()
		{
			var server = new DashboardDataProviderBase().NewServer(Item, "Server 1",
				new ServerType { ServerTypeId = RecordingService }, new IState[] { StateOf(PerformanceStateRuleConfigType.ServiceAvailable, 1) });

			Assert.Equal(State.Ok, server.ErrorState);
			server.ServerErrorState = StateOf(18, 3, 0);
			Assert.Equal(State.Ok, server.ErrorState);
			server.ServerErrorState = StateOf(18, 3, 4);
			Assert.Equal(State.Error, server.ErrorState);

			Assert.Equal(ServerType.ReportNameRecorderOverview, server.Report);
			Assert.Equal(ServerType.ReportNameFailoverOverview, new ServerType { ServerTypeId = FailoverService }.Report);
			Assert.Equal(ServerType.ReportNameServerOverview, new ServerType().Report);
		}
	}
}
