/*
 * Puts a thumbnail viewer into a WPF content holder and keeps the viewer's state as XML. Init
 * picks a state in this order: the saved string, then the state manager's shared preview state,
 * then a new default. It builds the viewer with its view model and hands it to the WPF holder.
 * BuildState writes the state under a "root" element, which is the element Init reads back. Close
 * writes the state back to the state manager only for the main controller manager, then closes the
 * viewer and disposes the view model. Init must run before Close or BuildState, because both use
 * the viewer without a null check.
 */
using System.Windows.Controls;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels;
using System.IO;
using System.Text;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.SequenceExplorerType
{
    /// <summary>
    /// Content holder for thumbnail explorer
    /// </summary>
    public class SequenceExplorerContentHolderWpf : ContentHolderWpfBase
    {
        /// <summary>
        /// Usegridspacer - no
        /// </summary>
        public override bool UseGridSpacer => false;

        /// <summary>
        /// The toolbar is enabled = no
        /// </summary>
        public override bool ToolBarEnabled => false;

        /// <summary>
        /// Set the Thumbview control on the holder
        /// </summary>
        /// <param name="ctrl"></param>
        internal void SetWpfControl(Control ctrl)
        {
            // The content is registered under the name "SequenceExplorer", the same name
            // SequenceExplorerViewItem passes to its base.
            SetContent(ctrl, "SequenceExplorer");
        }
    }

    /// <summary>
    /// Sequence/explorer holder in Remote Client
    /// </summary>
    public class SequenceExplorerContentHolder : ContentHolderBase
    {        
        /// <summary>
        /// Created in Init and set to null in Close. Print tolerates null, but Close and BuildState
        /// expect the viewer to exist.
        /// </summary>
        private ThumbViewer _thumbViewer;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewItem">View item</param>
        /// <param name="controllerManager">Controller</param>
        public SequenceExplorerContentHolder(ViewItemBase viewItem, IControllerManager controllerManager)
            : base(viewItem, controllerManager, new SequenceExplorerContentHolderWpf())
        {
        }

        /// <summary>
        /// Is this item selectable for export.
        /// </summary>
        public override bool Selectable
        {
            get { return false; }
        }

        /// <summary>
        /// Initialize the thumbnail control
        /// </summary>
        /// <param name="state">Saved state</param>
        public override void Init(string state)
        {
            SequencePreviewState sequencePreviewState = null;
            if (!string.IsNullOrEmpty(state))
            {
                // Only an XmlException is caught. It discards the saved state so the fallbacks
                // below apply, and any other exception propagates.
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(state);
                    var explorerStateDocument = doc.SelectSingleNode("root");
                    sequencePreviewState = new SequencePreviewState();
                    sequencePreviewState.Deserialize(explorerStateDocument);
                }
                catch (XmlException)
                {
                    sequencePreviewState = null;
                }
            }

            if (sequencePreviewState == null)
            {
               // The cast assumes the state manager returns a SequencePreviewState for this key. A
               // null result falls through to a new default state.
               sequencePreviewState = (SequencePreviewState)_controllerManager.ApplicationController.StateManager.GetState(StateTypes.SequencePreviewState);
            }
            if (sequencePreviewState == null)
            {
               sequencePreviewState = new SequencePreviewState();
            }            

            _thumbViewer = new ThumbViewer();
            var viewmodel = new SequenceExplorerViewModel(_thumbViewer, _controllerManager);
            // DataContext is set before Initialize, so the view model is already attached when the
            // viewer applies the state.
            _thumbViewer.DataContext = viewmodel;
            _thumbViewer.Initialize(sequencePreviewState);

            ((SequenceExplorerContentHolderWpf)WpfControl).SetWpfControl(_thumbViewer);
        }

        /// <summary>
        /// Close thumbnail control
        /// </summary>
        public override void Close()
        {
            // Only the main controller manager writes the viewer state back. Other managers
            // therefore do not overwrite the shared state that Init falls back to.
            if (_controllerManager.IsMainControllerManager)
            {
                _controllerManager.ApplicationController.StateManager.SetState(_thumbViewer.BuildState());
            }
            // The view model is taken from DataContext before the viewer is closed and released,
            // so it can still be disposed afterwards.
            SequenceExplorerViewModel vm = _thumbViewer.DataContext as SequenceExplorerViewModel;
            _thumbViewer.Close();
            _thumbViewer = null;
            if (vm != null)
            {
                vm.Dispose();
                vm = null;
            }
            base.Close();
        }

        /// <summary>
        /// Builds the current thumbnail state
        /// </summary>
        /// <param name="includePropertiesNotPersistedBetweenSessions">Should not persisting properties be added to the state, like sequence data?</param>
        /// <returns>Current state</returns>
        public override string BuildState(bool includePropertiesNotPersistedBetweenSessions)
        {
            SequencePreviewState state = _thumbViewer.BuildState();

            // The state is written into memory and then reloaded into an XmlDocument to return the
            // markup as a string. Flush and resetting the position to 0 are needed before Load,
            // otherwise the reader would start at the end of the stream.
            using (var ms = new MemoryStream())
            {
                var tw = new XmlTextWriter(ms, Encoding.UTF8);
                tw.WriteStartDocument(true);
                tw.WriteStartElement("root");

                // The flag is passed straight to the state's serializer, which decides what extra
                // data it writes.
                state.Serialize(tw, includePropertiesNotPersistedBetweenSessions);

                tw.WriteEndElement();
                tw.WriteEndDocument();
                tw.Flush();
                ms.Position = 0;

                var doc = new XmlDocument();
                doc.Load(ms);
                return doc.OuterXml;
            }
        }

        /// <summary>
        /// Print thumbnail explorer
        /// </summary>
        public override void Print()
        {
            if (_thumbViewer != null)
            {
                _thumbViewer.Print();
            }
        }
    }
}
