using System.IO;
using System.Xml;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification;
using VideoOS.RemoteClient.Application.UI.Options;
using Xunit;

namespace VideoOS.Tests.ClientApplication
{
    /// <summary>The desktop client's (240) own rules behind its settings, offline project and privacy mask jobs.</summary>
    public class ClientApplicationTests
    {
        [Fact]
        public void AnEmptyPlainPrivacyMaskClearsTheMask()
        {
            var mask = new PrivacyMask();
            mask.SetPrivacyMask("2x2;01;10", true);

            mask.SetPrivacyMask("", false);

            Assert.False(mask.HasMask);
        }

        [Fact]
        public void APathStoredRelativeToTheProjectsDataFolderIsReadBackInThatFolder()
        {
            string dataDirectory = Path.Combine(Path.GetTempPath(), "ClientProject");
            string image = Path.Combine(dataDirectory, "image.jpg");

            string stored = OfflineUtil.GetRelativePathIfPossible(image, dataDirectory);

            Assert.Equal("image.jpg", stored);
            Assert.Equal(image, OfflineUtil.GetAbsolutePath(stored, dataDirectory));
        }

        [Fact]
        public void ClearingTheVerificationListLeavesNoSourceSelected()
        {
            var items = new VerificationItemViewModelCollection();
            items.Add(new VerificationItemViewModel(null, null) { IsSelectedForVerification = true });
            Assert.True(items.HasSelectedItems);

            items.Clear();

            Assert.False(items.HasSelectedItems);
        }

        [Fact]
        public void OpeningTheOptionsOfAnIntegerOptionKeepsItFollowingTheServer()
        {
            var option = new IntegerOption(OptionId.SashForwardIdMapEnable, OptionGroup.Application, "Option", 5, 0) { AvailableOnServer = true };

            var setting = new SettingModelInteger(option);

            Assert.True(setting.FollowServer);
            Assert.Equal(OptionBase.FollowServerType.Enabled, option.FollowServer);
        }

        // A stored view item whose type is not among the loaded view item plug-ins becomes an
        // unknown view item, and its type is never built.
        [Fact]
        public void AStoredViewItemOfATypeOutsideThePluginsIsNotBuilt()
        {
            var definition = new XmlDocument();
            definition.LoadXml("<viewitem id=\"" + System.Guid.NewGuid() + "\" type=\"" + typeof(ViewItemOutsideThePlugins).AssemblyQualifiedName + "\" displayname=\"Other\"><iteminfo /><properties /></viewitem>");

            // (ViewItemBase.GenerateViewItem: 026 also compiles a ViewItemBase, so the test does not name the type.)
            object viewItem = typeof(ContentTypeBase).Assembly.GetType("VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase")
                .GetMethod("GenerateViewItem", new[] { typeof(XmlNode) }).Invoke(null, new object[] { definition.DocumentElement });

            Assert.Equal("UnknownViewItem", viewItem.GetType().Name);
            Assert.Equal(0, ViewItemOutsideThePlugins.Built);
        }

        private sealed class ViewItemOutsideThePlugins
        {
            internal static int Built;

            public ViewItemOutsideThePlugins(XmlNode viewItemNode)
            {
                Built++;
            }
        }
    }
}
