/*
 * Exposes a WPF scroll viewer to UI Automation, keeping the base scrolling behaviour while adding
 * a fallback name and a read-only Value pattern. The Value text is produced by
 * VideoOSAutomationPeerBase.GetValue with the owner and a null second argument.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Automation.Serialization;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Controls.View;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSScrollViewerAutomationPeer : ScrollViewerAutomationPeer, IValueProvider
    {
        internal VideoOSScrollViewerAutomationPeer(System.Windows.Controls.ScrollViewer owner) : base(owner)
        {
        }

        /// <summary>
        /// A name that is null, empty or whitespace is replaced by the owner's type name, so
        /// clients do not see a blank name.
        /// </summary>
        protected override string GetNameCore()
        {
            var name = base.GetNameCore();
            if (!string.IsNullOrWhiteSpace(name))
            {
                return name;
            }
            return GetClassNameCore();
        }

        /// <summary>
        /// Owner.GetType() gives the concrete type, so a ScrollViewer subclass reports the subclass
        /// name.
        /// </summary>
        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        #region IValueProvider

        /// <summary>
        /// The value cannot be changed through automation; this always throws
        /// InvalidOperationException, matching IsReadOnly being true.
        /// </summary>
        public void SetValue(string value)
        {
            throw new InvalidOperationException();
        }

        public string Value => VideoOSAutomationPeerBase.GetValue(Owner, null);


        public bool IsReadOnly => true;

        #endregion

        #region AutomationPeer overrides


        /// <summary>
        /// Value requests get this peer; all other patterns, including scrolling, are answered by
        /// the base peer.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }
        #endregion
    }
}
