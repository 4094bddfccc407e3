/*
 * Reports that a move hardware wizard page failed to load. It carries the page, its own WizardData
 * built from the caller's data, and a debug message. The two shorter constructors pass an empty
 * string for whichever text they lack. All three fields are NonSerialized, so only the base
 * exception data survives serialization.
 */
using System;
using System.Globalization;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	[Serializable]
	public class MoveHardwarePageLoadException : WizardPageLoadException
	{
		[NonSerialized]
		private readonly string					m_debugMessage;
		[NonSerialized]
		private readonly MoveHardwareWizardPage	m_page;
		[NonSerialized]
		private readonly WizardData				m_wizardData;

		internal MoveHardwarePageLoadException(MoveHardwareWizardPage page, WizardData data, string debugMessage) : this(page, data, string.Empty, null, debugMessage) { }
		internal MoveHardwarePageLoadException(MoveHardwareWizardPage page, WizardData data, string message, Exception innerException) : this(page, data, message, innerException, string.Empty) { }
		internal MoveHardwarePageLoadException(MoveHardwareWizardPage page, WizardData data, string message, Exception innerException, string debugMessage) : base(message, innerException)
		{
			m_page	= page;

			if (data != null)
			{
				// Builds a separate WizardData from the passed one; a null argument leaves
				// WizardData null.
				m_wizardData = new WizardData(data);
			}

			m_debugMessage = debugMessage;
		}

		public MoveHardwareWizardPage Page
		{
			get
			{
				return m_page;
			}
		}

		internal WizardData WizardData
		{
			get
			{
				return m_wizardData;
			}
		}

		public override string ToString()
		{
			// Invariant culture keeps this text the same on every locale; m_page is formatted
			// through its own ToString.
			return string.Format(CultureInfo.InvariantCulture, "Move Hardware Page Load Failed : {0}. {1} ({2})", m_page, Message, m_debugMessage);
		}
	}
}
