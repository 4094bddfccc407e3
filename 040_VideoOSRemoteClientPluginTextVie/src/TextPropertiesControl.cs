/*
 * Builds the properties panel for a text view item. A view model wrapping the item is bound to a
 * TextPropertiesUserControl. When the view model reports an accepted edit, the item is marked
 * modified through NotifyModified.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.TextViewItem.UIElements;
using VideoOS.RemoteClient.Plugin.TextViewItem.ViewModels;

namespace VideoOS.RemoteClient.Plugin.TextViewItem
{
    public sealed class TextPropertiesControl : ContentPropertiesControlBase
    {
        public TextPropertiesControl(TextViewItem textViewItem, IWorkroom workroom)
            : base(textViewItem, workroom)
        {
            TextPropertiesViewModel textPropertiesViewModel = new TextPropertiesViewModel(textViewItem);
            TextPropertiesUserControl textPropertiesUserControl = new TextPropertiesUserControl
            {
                DataContext = textPropertiesViewModel,
            };

            _uiComponentControl.SetContent(textPropertiesUserControl, "TextViewItem");

            textPropertiesViewModel.UpdateEvent += TextPropertiesControl_UpdateEvent;
        }

        /// <summary>
        /// Runs only after the editor dialog was accepted, because the view model raises
        /// UpdateEvent only in that case.
        /// </summary>
        private void TextPropertiesControl_UpdateEvent(object sender, EventArgs e)
        {
            _viewItem.NotifyModified();
        }
    }
}
