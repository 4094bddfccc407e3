using System;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Wizards
{
    /// <summary>
    /// Represents metadata associated with page id.
    /// </summary>
	public class WizardPageMetadata
	{	
		/// <summary>
		/// The action a page gets when no action is given in the constructor.
		/// </summary>
		public const PageSpecialAction	DefaultAction	= PageSpecialAction.None;
		/// <summary>
		/// Default navigation behavior is disabling page navigation while page is busy.
		/// </summary>
		public const PageSpecialFunctions DefaultFunctions = PageSpecialFunctions.NoCloseWhenBusy;

		/// <summary>
		/// The metadata cannot change after construction, so an instance can be shared.
		/// </summary>
		private readonly PageSpecialAction		m_action;
		private readonly PageSpecialFunctions	m_functions;
		private readonly int					m_id;
		
		/// <summary>
		/// Initializes a new instance of <see cref="WizardPageMetadata"/> class.
		/// </summary>
		/// <param name="pageId">Page id. This number is used to uniquely identify the page.</param>
		public WizardPageMetadata(int pageId) 
			: this(pageId, DefaultFunctions, DefaultAction)
		{

		}

		/// <summary>
		/// Initializes a new instance of <see cref="WizardPageMetadata"/> class.
		/// </summary>
		/// <param name="pageId">Page id. This number is used to uniquely identify the page.</param>
		/// <param name="functions">Special page function flags. Multiple values can be combined.</param>
		public WizardPageMetadata(int pageId, PageSpecialFunctions functions)
			: this(pageId, functions, DefaultAction)
		{

		}

		/// <summary>
		/// Initializes a new instance of <see cref="WizardPageMetadata"/> class.
		/// </summary>
		/// <param name="pageId">Page id. This number is used to uniquely identify the page.</param>
		/// <param name="action">Specialized page action.</param>		
		public WizardPageMetadata(int pageId, PageSpecialAction action)
			: this(pageId, DefaultFunctions, action)
		{

		}

		/// <summary>
		/// Initializes a new instance of <see cref="WizardPageMetadata"/> class.
		/// </summary>
		/// <param name="pageId">Page id. This number is used to uniquely identify the page.</param>
		/// <param name="functions">Special page function flags. Multiple values can be combined.</param>
		/// <param name="action">Specialized page action.</param>		
		public WizardPageMetadata(int pageId, PageSpecialFunctions functions, PageSpecialAction action)
		{
			m_id		= pageId;
			m_functions	= functions;
			m_action	= action;
		}

		/// <summary>
		/// Gets the page id.
		/// </summary>
		public int Id
		{
			get { return m_id; }
		}

		/// <summary>
		/// Gets the page special functions supported.
		/// </summary>
		public PageSpecialFunctions PageSpecialFunctions
		{
			get { return m_functions; }
		}

		/// <summary>
		/// Gets the page special action associated with the page.
		/// </summary>
		public PageSpecialAction PageAction
		{
			get { return m_action; }
		}

		/// <summary>
		/// Is the any of the given flags specified.
		/// </summary>
		/// <param name="functions">Flags to check against.</param>
		/// <returns>True if at least one bit is set. False otherwise.</returns>
		public bool HasAny(PageSpecialFunctions functions)
		{
			// Example: if the page has flags 0b011, then HasAny(0b100) is false and HasAny(0b110)
			// is true.
			return (functions & m_functions) != 0;
		}

		/// <summary>
		/// Is all of the given flags specified.
		/// </summary>
		/// <param name="functions">Flags to check against.</param>
		/// <returns>If all bits are set. False otherwise.</returns>
		public bool HasAll(PageSpecialFunctions functions)
		{
			// Passing no flags at all always returns true. Example: with page flags 0b011,
			// HasAll(0b001) is true and HasAll(0b101) is false.
			return (functions & m_functions) == functions;
		}
	}
}
