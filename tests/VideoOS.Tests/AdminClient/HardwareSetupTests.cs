/*
 * Exercises the hardware setup dialog's view model against a fake model that records the
 * credentials it receives and signals when it is called. Dialog builds the view model first and
 * selects devices afterwards, so the view model must observe selection changes on the device
 * objects themselves. Valid credentials passed to ConfigureCommand switch the dialog to
 * ApplyingChanges and call ConfigureAllSelectedHardwareAsync. ReportProgress calls per device id
 * then move the bar, and the dialog returns to EditCredentials once every device in the run
 * reports 100. Invalid credentials set error flags on their fields and never reach the model.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Administration.WpfControls.HardwareSetupDialog;
using Xunit;

namespace VideoOS.Tests.AdminClient
{
    /// <summary>
    /// The admin client's hardware setup dialog (128): the new credentials are checked before the
    /// selected devices are configured with them, and the devices' progress reports drive the bar
    /// until the run ends.
    /// </summary>
    public class HardwareSetupTests
    {
        private sealed class Model : IHardwareSetupModel
        {
            /// <summary>
            /// The tests wait on this flag because the command may call the model on another
            /// thread.
            /// </summary>
            public readonly ManualResetEventSlim Called = new ManualResetEventSlim();
            public string UserName;
            public string Password;

            /// <summary>
            /// Only the second device has a user name, and that decides whether the dialog asks for
            /// one.
            /// </summary>
            public IList<HardwareSetupDevice> Devices { get; } = new List<HardwareSetupDevice>
            {
                new HardwareSetupDevice { DeviceId = 1 },
                new HardwareSetupDevice { DeviceId = 2, UserName = "root" },
                new HardwareSetupDevice { DeviceId = 3 },
            };

            public Task ConfigureAllSelectedHardwareAsync(string newUserName, string newPassword)
            {
                UserName = newUserName;
                Password = newPassword;
                Called.Set();
                return Task.CompletedTask;
            }
        }

        private static HardwareSetupDialogViewModel Dialog(Model model, params int[] selected)
        {
            var dialog = new HardwareSetupDialogViewModel(null, model);
            foreach (var index in selected)
                model.Devices[index].Selected = true;
            return dialog;
        }

        [Fact]
        public void TheSelectedDevicesAreConfiguredWithTheNewCredentialsAndTheirProgressEndsTheRun()
        {
            var model = new Model();
            var dialog = Dialog(model, 0, 1);
            dialog.NewUserName = "admin";
            dialog.NewPassword = "pa55word";
            dialog.ConfirmPassword = "pa55word";

            Assert.True(dialog.ConfigureCommand.CanExecute(null));
            dialog.ConfigureCommand.Execute(null);
            Assert.Equal(HardwareSetupDialogViewModel.DialogMode.ApplyingChanges, dialog.Mode);
            Assert.False(dialog.IsCloseEnabled);
            // The model call may come on another thread, so the test waits up to ten seconds for
            // it.
            Assert.True(model.Called.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("admin", model.UserName);
            Assert.Equal("pa55word", model.Password);

            // The bar is the mean of the devices in the run; a device outside it changes nothing.
            dialog.ReportProgress(1, 100);
            // Device 3 is not selected, so this report leaves the bar at 50: device 1 at 100 and
            // device 2 at 0 average to 50.
            dialog.ReportProgress(3, 100);
            Assert.Equal(50, dialog.ProgressBarValue);
            Assert.True(dialog.ProgressBarVisible);
            // With devices 1 and 2 both at 100 the mean reaches 100, which ends the run and hides
            // the bar.
            dialog.ReportProgress(2, 100);
            Assert.Equal(100, dialog.ProgressBarValue);
            Assert.Equal(HardwareSetupDialogViewModel.DialogMode.EditCredentials, dialog.Mode);
            Assert.False(dialog.ProgressBarVisible);
        }

        [Fact]
        public void CredentialsThatBreakARuleStopTheRunWithTheirFieldsError()
        {
            var model = new Model();
            var dialog = Dialog(model, 0);
            // All cases reuse one dialog, so each Execute must recompute every error flag rather
            // than keep flags from the case before. A 33-character user name and a 29-character
            // password already break the length rules. An empty password also flags its
            // confirmation.
            var cases = new[]
            {
                // user name, password, confirmation, which fields are wrong (user, password, confirmation)
                Tuple.Create("", "pa55word", "pa55word", "U"),
                Tuple.Create(new string('a', 33), "pa55word", "pa55word", "U"),
                Tuple.Create("ad\tmin", "pa55word", "pa55word", "U"),
                Tuple.Create("ad:min", "pa55word", "pa55word", "U"),
                Tuple.Create("admin", "", "", "PC"),
                Tuple.Create("admin", new string('p', 29), new string('p', 29), "P"),
                Tuple.Create("admin", "pa55wörd", "pa55wörd", "P"),
                Tuple.Create("admin", "pa55/word", "pa55/word", "P"),
                Tuple.Create("admin", "pa55word", "pa55wort", "C"),
            };
            foreach (var c in cases)
            {
                dialog.NewUserName = c.Item1;
                dialog.NewPassword = c.Item2;
                dialog.ConfirmPassword = c.Item3;
                dialog.ConfigureCommand.Execute(null);
                Assert.Equal(c.Item4.Contains("U"), dialog.NewUserNameErrorExists);
                Assert.Equal(c.Item4.Contains("P"), dialog.NewPasswordErrorExists);
                Assert.Equal(c.Item4.Contains("C"), dialog.ConfirmPasswordErrorExists);
                Assert.Equal(HardwareSetupDialogViewModel.DialogMode.EditCredentials, dialog.Mode);
            }
            // No case passed validation, so the model was never called.
            Assert.False(model.Called.IsSet);
        }

        [Fact]
        public void AUserNameIsAskedForOnlyWhenASelectedDeviceHasNone()
        {
            var model = new Model();
            var dialog = Dialog(model);
            // With no device selected there is nothing to configure, so the command is disabled.
            Assert.False(dialog.ConfigureCommand.CanExecute(null));

            model.Devices[1].Selected = true;
            // Device 2 already has a user name, so only a password is asked for.
            Assert.False(dialog.IsUserNameEnabled);
            Assert.True(dialog.IsPasswordEnabled);
            // One selected device without a user name is enough to enable the field, and
            // deselecting it disables the field again.
            model.Devices[0].Selected = true;
            Assert.True(dialog.IsUserNameEnabled);
            model.Devices[0].Selected = false;
            Assert.False(dialog.IsUserNameEnabled);

            dialog.NewUserName = "";
            dialog.NewPassword = "pa55word";
            dialog.ConfirmPassword = "pa55word";
            dialog.ConfigureCommand.Execute(null);
            // An empty user name is not an error while its field is disabled.
            Assert.False(dialog.NewUserNameErrorExists);
            Assert.True(model.Called.Wait(TimeSpan.FromSeconds(10)));
        }
    }
}
