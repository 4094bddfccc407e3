/*
 * A toolbar button that cycles the font size of one Transact view item. Init reads the saved size,
 * subscribes to theme changes so the icon matches the theme, and announces itself with a
 * ToolbarCreated message. The single reply to that message becomes the message id that Activate
 * uses to send each new size to the view item. Close drops the theme subscription.
 */
using System;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Client.Export;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.ClientPlugin.Resources;
using VideoOS.Transact.ClientPlugin.Utilities;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    public class ChangeFontViewItemToolbarPluginInstance : ViewItemToolbarPluginInstance
    {
        private object _themeChangedReceiver;
        private Item _viewItemInstance;
        private Item _window;
        private FontSize _currentFontSize;
        private readonly IFontSizeIconProvider _fontSizeIconProvider;
        private string _identifier;

        public ChangeFontViewItemToolbarPluginInstance()
        {
            _fontSizeIconProvider = new FontSizeIconProvider();
        }

        public override void Init(Item viewItemInstance, Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;

            Title = Strings.ReceiptFontSizeToolbarPluginTitle;
            Tooltip = Strings.ReceiptFontSizeToolbarPluginTooltip;
            string fontSizeValue;
            // A missing "_fontSize" property or a value that doesn't parse as a FontSize falls
            // back to Small.
            if (!viewItemInstance.GetViewItemProperties().TryGetValue("_fontSize", out fontSizeValue) ||
                !Enum.TryParse(fontSizeValue, out _currentFontSize))
            {
                _currentFontSize = FontSize.Small;
            }
            _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangedReceiver, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));

            Icon = _fontSizeIconProvider.GetImage(_currentFontSize, ClientControl.Instance.Theme.ThemeType);

            var message = new Message(TransactClientPluginDefinition.ToolbarCreated)
            {
                Data = new ToolbarCreatedMessageData
                {
                    ToolbarIdentifier = Guid.NewGuid(),
                    ViewItemInstanceFQID = _viewItemInstance.FQID,
                    WindowFQID = _window.FQID
                }
            };

            // Exactly one receiver must answer, because Single throws otherwise. Its reply, as a
            // string, is the message id used by Activate.
            _identifier = EnvironmentManager.Instance.SendMessage(message).Single().ToString();
        }

        public override void Close()
        {
            if (_themeChangedReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
                _themeChangedReceiver = null;
            }
        }

        public override void Activate()
        {
            // This method only sends the new size; it writes no view-item property itself.
            _currentFontSize = FontSizeIterator.Next(_currentFontSize);

            var message = new Message(_identifier)
            {
                Data = new FontSizeMessageData
                {
                    FontSize = _currentFontSize,
                    ViewItemInstanceFQID = _viewItemInstance.FQID,
                    WindowFQID = _window.FQID
                }
            };
            EnvironmentManager.Instance.SendMessage(message);

            Icon = _fontSizeIconProvider.GetImage(_currentFontSize, ClientControl.Instance.Theme.ThemeType);
        }

        private object ThemeChangedReceiver(Message message, FQID sender, FQID related)
        {
            // Redraws the icon for the current size in the new theme; null means no reply.
            Icon = _fontSizeIconProvider.GetImage(_currentFontSize, ClientControl.Instance.Theme.ThemeType);
            return null;
        }
    }
}
