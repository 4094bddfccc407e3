/*
 * Hosts a web page in a client view item and renders it with either the ActiveX Internet Explorer
 * control or the Edge-based WebViewCompatible control, as chosen by the view item's
 * RenderingEngine. The Edge control is only created when the process is not elevated. The
 * constructor wires titlebar buttons and workspace-state events, then calls Reload, which shows a
 * white loading overlay and starts navigation; the matching completion handler later hides the
 * overlay or fills it with an error text. Completed Internet Explorer documents can be rewritten
 * by an IAboutHtmlPage plugin and given an injected SCS script whose functions call back into
 * External, which invokes registered actions. Dispose unhooks handlers, releases the COM document
 * objects and leaves web view disposal to a later completion event when a navigation is still
 * running.
 */
namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Windows.Forms.Integration;
	using AxSHDocVw;
	using mshtml;
	using SHDocVw;
	using VideoOS.RemoteClient.Application.Actions;
	using VideoOS.RemoteClient.Application.Common.Plugin;
	using VideoOS.RemoteClient.Application.Controllers;
	using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
	using VideoOS.RemoteClient.Application.Controllers.Workroom;
	using VideoOS.RemoteClient.Application.Data.ContentTypes;
	using VideoOS.RemoteClient.Application.Data.Configuration;
	using VideoOS.RemoteClient.Application.ExtensionPlugins.Html;
	using VideoOS.RemoteClient.Plugin.HtmlViewItem.IE;
	using VideoOS.UI.Common.WPF.Annotations;
	using VideoOS.UI.Common.WPF.Utils.Threading;
	using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
	using VideoOS.Utilities.Validation;
	using Microsoft.Toolkit.Forms.UI.Controls;
	using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;
	using VideoOS.CommonUtility.Plugin;
	using Microsoft.Extensions.Logging;
	using VideoOS.RemoteClient.Application.Scripting;
	using VideoOS.Common.Telemetry;

	/// <summary>
	/// Both browsers live in _browserPanel: _axWebBrowser always exists and is only shown or
	/// hidden, while _webView exists only in non-elevated processes and is added to or removed from
	/// the panel when the engine changes.
	/// </summary>
	public class HtmlContentHolderForm : ContentHolderFormBase
	{
		private IWorkroom _workroom;
		private HtmlViewItem _viewItem;
		/// <summary>
		/// Keeps the label's designer text so Reload can restore it after an error message has
		/// replaced it.
		/// </summary>
		private string _loadingText;
		private readonly Microsoft.Extensions.Logging.ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

		/// <summary>
		/// Runs once per process before the first instance is created; the plugin list it fills is
		/// shared by every form.
		/// </summary>
		static HtmlContentHolderForm()
		{
			// The handler is static, so this subscription holds no form instance alive.
			VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

			LoadPlugins();
		}

		/// <summary>
		/// Calls Reset on every loaded about-page plugin; the null check covers an event raised
		/// before LoadPlugins has assigned the list.
		/// </summary>
		private static void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
		{
			if (_aboutHtmlPages != null)
			{
				foreach (IAboutHtmlPage p in _aboutHtmlPages)
				{
					p.Reset();
				}
			}
		}

		/// <summary>
		/// Pairs a numeric web error status with a readable code and an English description used
		/// only for logging; IsHTTPError marks statuses that are HTTP responses, whose number is
		/// added to the message shown to the user.
		/// </summary>
		private struct ErrorInformation
		{
			public int StatusErrorCode;
			public string Description;
			public bool IsHTTPError;
			public string StringCode;

			public ErrorInformation(int StatusErrorCode, bool IsHTTPError, string StringCode, string Description)
			{
				this.StatusErrorCode = StatusErrorCode;
				this.Description = Description;
				this.IsHTTPError = IsHTTPError;
				this.StringCode = StringCode;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public HtmlContentHolderForm()
		{
		}

		/// <summary>
		/// Evaluated on every access: true when the owner SID of the current Windows identity is
		/// the built-in Administrators group. While true, no web view exists and every Edge code
		/// path below is skipped.
		/// </summary>
		private static bool IsElevated => System.Security.Principal.WindowsIdentity.GetCurrent().Owner.IsWellKnown(System.Security.Principal.WellKnownSidType.BuiltinAdministratorsSid);
		/// <summary>
		/// Empty until a page has finished loading; once set, both navigation-start handlers cancel
		/// further navigation while the workspace is in Normal state, which pins the displayed
		/// page. Reload and Dispose clear it again.
		/// </summary>
		private string _url = "";

		/// <summary>
		/// Constructor
		/// </summary>
		public HtmlContentHolderForm([NotNull] ViewItemBase viewItem, [NotNull] IWorkroom workroom)
			: base(null)
		{
			viewItem.NullCheck();
			workroom.NullCheck();

			// The 'as' cast yields null for any other view item type, and ViewItem is then null
			// for every later use.
			_viewItem = viewItem as HtmlViewItem;
			_workroom = workroom;

			// The resource base name is the executing assembly's name followed by
			// ".resources.Strings".
			_stringResourceManager = new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_loadingText = _loadingLabel.Text;

			// In an elevated process _webView stays null, and Reload later shows an elevation
			// error instead of navigating with the Edge engine.
			if (!IsElevated)
			{
				// Created here but not yet placed in _browserPanel; Reload adds it when the Edge
				// engine is selected.
				_webView = new WebViewCompatible()
				{
					Dock = DockStyle.Fill,
					Name = "_webView"
				};

				_webView.NavigationStarting += _webView_NavigationStarting;
				// NavigationCompleted stays attached after Dispose until DisposeWebView removes
				// it, so a navigation finishing after disposal still reaches the cleanup path.
				_webView.NavigationCompleted += _webView_NavigationCompleted;
			}

			// Any workspace state change calls Reload, which returns to the configured URL and
			// reopens the navigation gate.
			_workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;

			titlebar1.MouseLeftButtonDown += Titlebar_MouseLeftButtonDown;
			titlebar1.MouseDoubleClick += Titlebar_MouseDoubleClick;
			titlebar1.PrevButton.Click += PrevButton_Click;
			titlebar1.NextButton.Click += NextButton_Click;
			titlebar1.HomeButton.Click += HomeButton_Click;
			titlebar1.RefreshButton.Click += RefreshButton_Click;
			titlebar1.PrintButton.Click += PrintButton_Click;
			// This MouseClick is the event declared in MyAxWebBrowser, raised from
			// WM_PARENTNOTIFY.
			_axWebBrowser.MouseClick += _axWebBrowser_MouseClick;

			// The handler is attached to every completed Internet Explorer document; it carries
			// the External instance that the injected script reaches through window.external.
			_handler = new UIHandler(new External(), this);

			elementHost1.Height = WindowExtensions.FormsControlScaledHeight(elementHost1);

			// Navigation starts from the constructor, so the form begins loading as soon as it is
			// created.
			Reload();

			_workroom.WindowManager.ControllerManager.ThemeController.AddWpfControl(titlebar1);
		}

		/// <summary>
		/// Edge counterpart of _axWebBrowser_BeforeNavigate2: after a page has loaded in Normal
		/// state, every further navigation, including link clicks, is cancelled. Otherwise the
		/// navigation proceeds and is flagged in progress so Dispose leaves web view disposal to
		/// the completion handler.
		/// </summary>
		private void _webView_NavigationStarting(object sender, WebViewControlNavigationStartingEventArgs e)
		{
			if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && _url != "")
			{
				e.Cancel = true; // Cancelling a move away from a page that has been displayed in the workroom
			}
			else
			{
				_navigationInProgress = true;
			}
		}

		private void _webView_NavigationCompleted(object sender, WebViewControlNavigationCompletedEventArgs e)
		{
			// Dispose skipped DisposeWebView because this navigation was still running, so the web
			// view is released here instead.
			if (_isDisposed)
			{
				DisposeWebView();
				_navigationInProgress = false;
				return;
			}

			// Do not attempt any communication with the Management Server if the client is logged out or the server is logging out
			if (!VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.LoggedIn)
			{
				_navigationInProgress = false;
				return;
			}

			// Back and forward follow the web view's own history.
			titlebar1.PrevButton.IsEnabled = _webView.CanGoBack;
			titlebar1.NextButton.IsEnabled = _webView.CanGoForward;
			// Set on failure as well as success, so a failed page is pinned just like a loaded one
			// while in Normal state.
			_url = ViewItem.Url;
			// Reports the address actually shown, which can differ from the configured Url after
			// redirects.
			ViewItem.CurrentUrl = _webView.Source.ToString();

			if (e.IsSuccess)
			{
				_overlayPanel.Visible = false;
			}
			else
			{
				// Any status not listed in GetErrorInfo comes back as "Unknown" with its original
				// number kept.
				var info = GetErrorInfo((int)e.WebErrorStatus);

				var sb = new StringBuilder();
				sb.AppendLine(resources.Strings.uiLoadPageErrorMainMessage);

				if (info.IsHTTPError)
				{
					// Only HTTP response statuses get this extra line, which has the numeric
					// status inserted into the localized message.
					sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, resources.Strings.uiLoadPageHTTPErrorMessage, info.StatusErrorCode).AppendLine();
				}

				sb.Append(resources.Strings.uiLoadPageErrorDetailsMessage);

				_loadingLabel.Text = sb.ToString();

				_logger.LogWarning("The following error occurred while loading the webpage using the Microsoft Edge rendering engine: {ErrorCode}. Details: {ErrorDescription}. Error Code: {StatusErrorCode}.", info.StringCode, info.Description, info.StatusErrorCode);

				// The overlay is still visible from Reload; the label is re-centred because its
				// text and size have changed.
				_overlayPanel_Resize(null, null);
			}

			_navigationInProgress = false;
		}

		private void PrintButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			Print();
		}

		/// <summary>
		/// Scans the "plugin" folder next to the application for DLLs that provide IAboutHtmlPage
		/// and copies the instances into the shared list. Reload and DocumentComplete search that
		/// list in order and use the first plugin whose IsScript accepts the URL.
		/// </summary>
		private static void LoadPlugins()
		{
			PluginManager.CheckPluginDefFile = true;
			PluginManager.LoadFromFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugin"), "*.dll", typeof(IAboutHtmlPage), true, true);
			_aboutHtmlPages = new System.Collections.Generic.List<IAboutHtmlPage>();
			var coll = PluginManager.GetPluginsOfType(typeof(IAboutHtmlPage));
			foreach (IAboutHtmlPage p in coll)
			{
				_aboutHtmlPages.Add(p);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Clearing the URL first means no later navigation event treats the page as pinned.
			_url = "";

			try
			{
				if (!_axWebBrowser.IsDisposed)
				{
					_axWebBrowser.SuspendLayout();
					_axWebBrowser.Offline = true; // Load page from local cache and disable any connection
					_axWebBrowser.BeforeNavigate2 -= _axWebBrowser_BeforeNavigate2;
					_axWebBrowser.DocumentComplete -= _axWebBrowser_DocumentComplete;
				}
			}
			catch { }

			// The UI handler is detached before the release so the document no longer refers to
			// it; FinalReleaseComObject drops every wrapper reference at once, so both fields are
			// nulled right after.
			if (_doc != null)
			{
				(_doc as ICustomDoc).SetUIHandler(null);
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_doc);
			}
			if (_body != null)
			{
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_body);
			}
			_doc = null;
			_body = null;

			if (disposing)
			{
				// Both completion handlers check this flag, so events arriving late do not touch
				// the released state.
				_isDisposed = true;
				_workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
				_workroom = null;
				_viewItem = null;

				if (_webView != null)
				{
					// Only NavigationStarting is removed here; NavigationCompleted is left for
					// DisposeWebView to remove.
					_webView.NavigationStarting -= _webView_NavigationStarting;
					_browserPanel.Controls.Remove(_webView);
					// While a navigation is running, disposal is left to
					// _webView_NavigationCompleted, which sees _isDisposed and calls
					// DisposeWebView.
					if (_navigationInProgress == false)
					{
						DisposeWebView();
					}
				}

				titlebar1.MouseLeftButtonDown -= Titlebar_MouseLeftButtonDown;
				titlebar1.MouseDoubleClick -= Titlebar_MouseDoubleClick;
				titlebar1.PrevButton.Click -= PrevButton_Click;
				titlebar1.NextButton.Click -= NextButton_Click;
				titlebar1.HomeButton.Click -= HomeButton_Click;
				titlebar1.RefreshButton.Click -= RefreshButton_Click;
				titlebar1.PrintButton.Click -= PrintButton_Click;
				_axWebBrowser.MouseClick -= _axWebBrowser_MouseClick;

				_axWebBrowser.Dispose();
				_axWebBrowser = null;

				if (elementHost1 != null)
				{
					// The titlebar is detached before its host is disposed.
					elementHost1.Child = null;
					elementHost1.Dispose();
					elementHost1 = null;
				}

				GC.SuppressFinalize(this);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Called from Dispose or from a late NavigationCompleted; the flag makes sure the web view
		/// is disposed only once, and the Dispose call is queued on the current dispatcher instead
		/// of running at once.
		/// </summary>
		private void DisposeWebView()
		{
			if (_isWebViewDisposed) { return; }
			_isWebViewDisposed = true;

			_webView.NavigationCompleted -= _webView_NavigationCompleted;

			// Dispose the web view on the UI thread to ensure that the Microsoft Edge rendering engine can clean up resources properly and without causing exceptions
			DispatcherExtension.BeginInvoke(System.Windows.Threading.Dispatcher.CurrentDispatcher, new Action(() =>
			{
				_webView.Dispose();
				_webView = null;
			}));
		}

		/// <summary>
		/// IE seems to be unresponsive sometimes, this apparenlty "refreshes" the browser
		/// when the URL have been changed.
		/// </summary>
		public void Reload()
		{
			try
			{
				// Clearing the URL opens the navigation gate so this navigation is allowed; the
				// completion handlers set it again.
				_url = "";
				_loadingLabel.Text = _loadingText;
				_overlayPanel_Resize(null, null);
				// The overlay covers the browser until a completion handler hides it or writes an
				// error into it.
				_overlayPanel.Visible = true;

				elementHost1.Visible = !ViewItem.HideNavigationBar;

				IAboutHtmlPage aboutHtmlPage = null;
				// The first plugin that claims the configured URL wins; the same search is
				// repeated in DocumentComplete.
				foreach (IAboutHtmlPage p in _aboutHtmlPages)
				{
					if (p.IsScript(ViewItem.Url))
					{
						aboutHtmlPage = p;
						break;
					}
				}

				if (ViewItem.RenderingEngine == BrowserRenderingEngine.InternetExplorer)
				{
					titlebar1.PrintButton.IsEnabled = true;

					// Display the Internet Explorer rendering engine
					if (_currentRenderenEngine != BrowserRenderingEngine.InternetExplorer)
					{
						if (_webView != null)
						{
							_browserPanel.Controls.Remove(_webView);
						}
						_axWebBrowser.Visible = true;
						_currentRenderenEngine = BrowserRenderingEngine.InternetExplorer;
					}

					_navigationInProgress = true;

					if (aboutHtmlPage != null)
					{
						// A plugin page loads about:blank first, and DocumentComplete then lets
						// the plugin write its content into that blank document; BeforeNavigate2
						// always lets about:blank through.
						_axWebBrowser.Navigate("about:blank");
					}
					else
					{
						_axWebBrowser.Navigate(ViewItem.Url);
					}
				}
				else if (ViewItem.RenderingEngine == BrowserRenderingEngine.IEEdge)
				{
					// Printing goes through ExecWB on the ActiveX control, so it is offered only
					// for Internet Explorer.
					titlebar1.PrintButton.IsEnabled = false;

					// Display the Microsoft Edge rendering engine
					if (_currentRenderenEngine != BrowserRenderingEngine.IEEdge)
					{
						_axWebBrowser.Visible = false;
						if (_webView != null)
						{
							_browserPanel.Controls.Add(_webView);
						}

						_currentRenderenEngine = BrowserRenderingEngine.IEEdge;
					}

					// Navigation should not be allowed if the web view is to display a web page that requires elevated rights as the Microsoft Edge WebView Windows Form control does not support elevation
					if (!IsElevated && HtmlViewItem.IsValidHttpOrHttpsUri(ViewItem.Url, out _, out var uri))
					{
						_navigationInProgress = true;
						_webView.Navigate(uri);
					}
					else
					{
						var sb = new StringBuilder();

						if (IsElevated)
						{
							sb.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, resources.Strings.htmlFaildToLoadUsingElevatedRightsErrorMessage, OemResourceController.Instance.ProductNameString));
						}
						else
						{
							sb.AppendLine(resources.Strings.uiLoadPageErrorMainMessage);
							sb.AppendLine(resources.Strings.htmlHttpErrorMessage);
						}
						_loadingLabel.Text = sb.ToString();

						// No navigation starts, so the overlay stays up showing this message.
						_overlayPanel_Resize(null, null);
					}
				}
			}
			catch { }
		}

		private Panel _browserPanel;
		private Panel _overlayPanel;
		private Label _loadingLabel;
		/// <summary>
		/// Static and filled once by the static constructor; shared by all forms.
		/// </summary>
		private static System.Collections.Generic.IList<IAboutHtmlPage> _aboutHtmlPages;
		private MyAxWebBrowser _axWebBrowser;
		private WebViewCompatible _webView;
		private IE.UIHandler _handler;
		/// <summary>
		/// COM objects for the current Internet Explorer document, set in DocumentComplete and
		/// released in Dispose.
		/// </summary>
		private IHTMLDocument2 _doc;
		private HTMLBody _body;
		private ElementHost elementHost1;
		private bool _isDisposed = false;
		private bool _isWebViewDisposed = false;
		/// <summary>
		/// Engine currently on screen, which Reload compares against the view item's setting to
		/// decide whether to swap controls.
		/// </summary>
		private BrowserRenderingEngine _currentRenderenEngine;
		/// <summary>
		/// Set when a navigation starts and cleared in NavigationCompleted; Dispose reads it to
		/// decide whether it may dispose the web view now.
		/// </summary>
		private bool _navigationInProgress = false;
		private Titlebar titlebar1;

		/// <summary>
		/// _overlayPanel is added to _browserPanel before _axWebBrowser, which places it in front
		/// so it covers the browser while a page loads.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlContentHolderForm));
			_browserPanel = new Panel();
			_overlayPanel = new Panel();
			_loadingLabel = new Label();
			_axWebBrowser = new MyAxWebBrowser();
			elementHost1 = new ElementHost();
			titlebar1 = new Titlebar();
			_browserPanel.SuspendLayout();
			_overlayPanel.SuspendLayout();
			((ISupportInitialize)(_axWebBrowser)).BeginInit();
			SuspendLayout();
			// 
			// _browserPanel
			// 
			_browserPanel.Controls.Add(_overlayPanel);
			_browserPanel.Controls.Add(_axWebBrowser);
			resources.ApplyResources(_browserPanel, "_browserPanel");
			_browserPanel.Name = "_browserPanel";
			// 
			// _overlayPanel
			// 
			_overlayPanel.BackColor = System.Drawing.Color.White;
			_overlayPanel.Controls.Add(_loadingLabel);
			resources.ApplyResources(_overlayPanel, "_overlayPanel");
			_overlayPanel.Name = "_overlayPanel";
			_overlayPanel.Resize += _overlayPanel_Resize;
			// 
			// _loadingLabel
			// 
			resources.ApplyResources(_loadingLabel, "_loadingLabel");
			_loadingLabel.Name = "_loadingLabel";
			// 
			// _axWebBrowser
			// 
			resources.ApplyResources(_axWebBrowser, "_axWebBrowser");
			_axWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_axWebBrowser.OcxState")));
			_axWebBrowser.BeforeNavigate2 += _axWebBrowser_BeforeNavigate2;
			_axWebBrowser.DocumentComplete += _axWebBrowser_DocumentComplete;
			// 
			// elementHost1
			// 
			resources.ApplyResources(elementHost1, "elementHost1");
			elementHost1.Name = "elementHost1";
			elementHost1.Child = titlebar1;
			// 
			// HtmlContentHolderForm
			// 
			BackColor = System.Drawing.Color.Black;

			Controls.Add(_browserPanel);
			Controls.Add(elementHost1);
			Name = "HtmlContentHolderForm";
			Resize += HtmlContentHolderForm_Resize;

			_browserPanel.ResumeLayout(false);
			_overlayPanel.ResumeLayout(false);
			_overlayPanel.PerformLayout();
			((ISupportInitialize)(_axWebBrowser)).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Transport and certificate failures are flagged non-HTTP, and HTTP response statuses from
		/// MultipleChoices onwards are flagged HTTP. Any value not listed falls to default and is
		/// reported like Unknown, with the original number kept in StatusErrorCode.
		/// </summary>
		private ErrorInformation GetErrorInfo(int StatusCode)
		{
			switch (StatusCode)
			{
				case (int)WebErrorStatus.Unknown:
					return new ErrorInformation(StatusCode, false, "Unknown", "An unknown error has occurred");
				case (int)WebErrorStatus.CertificateCommonNameIsIncorrect:
					return new ErrorInformation(StatusCode, false, "CertificateCommonNameIsIncorrect", "The SSL certificate common name does not match the web address");
				case (int)WebErrorStatus.CertificateExpired:
					return new ErrorInformation(StatusCode, false, "CertificateExpired", "The SSL certificate has expired");
				case (int)WebErrorStatus.CertificateContainsErrors:
					return new ErrorInformation(StatusCode, false, "CertificateContainsErrors", "The SSL certificate contains errors");
				case (int)WebErrorStatus.CertificateRevoked:
					return new ErrorInformation(StatusCode, false, "CertificateRevoked", "The SSL certificate has been revoked");
				case (int)WebErrorStatus.CertificateIsInvalid:
					return new ErrorInformation(StatusCode, false, "CertificateIsInvalid", "The SSL certificate is invalid");
				case (int)WebErrorStatus.ServerUnreachable:
					return new ErrorInformation(StatusCode, false, "ServerUnreachable", "The server is not responding");
				case (int)WebErrorStatus.Timeout:
					return new ErrorInformation(StatusCode, false, "Timeout", "The connection has timed out");
				case (int)WebErrorStatus.ErrorHttpInvalidServerResponse:
					return new ErrorInformation(StatusCode, false, "ErrorHttpInvalidServerResponse", "The server returned an invalid or unrecognized response");
				case (int)WebErrorStatus.ConnectionAborted:
					return new ErrorInformation(StatusCode, false, "ConnectionAborted", "The connection was aborted");
				case (int)WebErrorStatus.ConnectionReset:
					return new ErrorInformation(StatusCode, false, "ConnectionReset", "The connection was reset");
				case (int)WebErrorStatus.Disconnected:
					return new ErrorInformation(StatusCode, false, "Disconnected", "The connection was ended");
				case (int)WebErrorStatus.HttpToHttpsOnRedirection:
					return new ErrorInformation(StatusCode, false, "HttpToHttpsOnRedirection", "Redirected from a location to a secure location");
				case (int)WebErrorStatus.HttpsToHttpOnRedirection:
					return new ErrorInformation(StatusCode, false, "HttpsToHttpOnRedirection", "Redirected from a secure location to an unsecure location");
				case (int)WebErrorStatus.CannotConnect:
					return new ErrorInformation(StatusCode, false, "CannotConnect", "Cannot connect to destination");
				case (int)WebErrorStatus.HostNameNotResolved:
					return new ErrorInformation(StatusCode, false, "HostNameNotResolved", "Could not resolve provided host name");
				case (int)WebErrorStatus.OperationCanceled:
					return new ErrorInformation(StatusCode, false, "OperationCanceled", "The operation was canceled");
				case (int)WebErrorStatus.RedirectFailed:
					return new ErrorInformation(StatusCode, false, "RedirectFailed", "The request redirect failed");
				case (int)WebErrorStatus.UnexpectedStatusCode:
					return new ErrorInformation(StatusCode, false, "UnexpectedStatusCode", "An unexpected status code indicating a failure was received");
				case (int)WebErrorStatus.UnexpectedRedirection:
					return new ErrorInformation(StatusCode, false, "UnexpectedRedirection", "A request was unexpectedly redirected");
				case (int)WebErrorStatus.UnexpectedClientError:
					return new ErrorInformation(StatusCode, false, "UnexpectedClientError", "An unexpected client-side error has occurred");
				case (int)WebErrorStatus.UnexpectedServerError:
					return new ErrorInformation(StatusCode, false, "UnexpectedServerError", "An unexpected server-side error has occurred");
				case (int)WebErrorStatus.InsufficientRangeSupport:
					return new ErrorInformation(StatusCode, false, "InsufficientRangeSupport", "The request does not support the range");
				case (int)WebErrorStatus.MissingContentLengthSupport:
					return new ErrorInformation(StatusCode, false, "MissingContentLengthSupport", "The request is missing the file size");
				case (int)WebErrorStatus.MultipleChoices:
					return new ErrorInformation(StatusCode, true, "MultipleChoices", "Multiple Choices");
				case (int)WebErrorStatus.MovedPermanently:
					return new ErrorInformation(StatusCode, true, "MovedPermanently", "Moved Permanently");
				case (int)WebErrorStatus.Found:
					return new ErrorInformation(StatusCode, true, "Found", "Found");
				case (int)WebErrorStatus.SeeOther:
					return new ErrorInformation(StatusCode, true, "SeeOther", "See Other");
				case (int)WebErrorStatus.NotModified:
					return new ErrorInformation(StatusCode, true, "NotModified", "Not Modified");
				case (int)WebErrorStatus.UseProxy:
					return new ErrorInformation(StatusCode, true, "UseProxy", "Use Proxy");
				case (int)WebErrorStatus.TemporaryRedirect:
					return new ErrorInformation(StatusCode, true, "TemporaryRedirect", "Temporary Redirect");
				case (int)WebErrorStatus.BadRequest:
					return new ErrorInformation(StatusCode, true, "BadRequest", "Bad Request");
				case (int)WebErrorStatus.Unauthorized:
					return new ErrorInformation(StatusCode, true, "Unauthorized", "Unauthorized");
				case (int)WebErrorStatus.PaymentRequired:
					return new ErrorInformation(StatusCode, true, "PaymentRequired", "Payment Required");
				case (int)WebErrorStatus.Forbidden:
					return new ErrorInformation(StatusCode, true, "Forbidden", "Forbidden");
				case (int)WebErrorStatus.NotFound:
					return new ErrorInformation(StatusCode, true, "NotFound", "Not Found");
				case (int)WebErrorStatus.MethodNotAllowed:
					return new ErrorInformation(StatusCode, true, "MethodNotAllowed", "Method Not Allowed");
				case (int)WebErrorStatus.NotAcceptable:
					return new ErrorInformation(StatusCode, true, "NotAcceptable", "Not Acceptable");
				case (int)WebErrorStatus.ProxyAuthenticationRequired:
					return new ErrorInformation(StatusCode, true, "ProxyAuthenticationRequired", "Proxy Authentication Required");
				case (int)WebErrorStatus.RequestTimeout:
					return new ErrorInformation(StatusCode, true, "RequestTimeout", "Request Timeout");
				case (int)WebErrorStatus.Conflict:
					return new ErrorInformation(StatusCode, true, "Conflict", "Conflict");
				case (int)WebErrorStatus.Gone:
					return new ErrorInformation(StatusCode, true, "Gone", "Gone");
				case (int)WebErrorStatus.LengthRequired:
					return new ErrorInformation(StatusCode, true, "LengthRequired", "Length Required");
				case (int)WebErrorStatus.PreconditionFailed:
					return new ErrorInformation(StatusCode, true, "PreconditionFailed", "Precondition Failed");
				case (int)WebErrorStatus.RequestEntityTooLarge:
					return new ErrorInformation(StatusCode, true, "RequestEntityTooLarge", "Request Entity Too Large");
				case (int)WebErrorStatus.RequestUriTooLong:
					return new ErrorInformation(StatusCode, true, "RequestUriTooLong", "Request-URI Too Long");
				case (int)WebErrorStatus.UnsupportedMediaType:
					return new ErrorInformation(StatusCode, true, "UnsupportedMediaType", "Unsupported Media Type");
				case (int)WebErrorStatus.RequestedRangeNotSatisfiable:
					return new ErrorInformation(StatusCode, true, "RequestedRangeNotSatisfiable", "Requested Range Not Satisfiable");
				case (int)WebErrorStatus.ExpectationFailed:
					return new ErrorInformation(StatusCode, true, "ExpectationFailed", "Expectation Failed");
				case (int)WebErrorStatus.InternalServerError:
					return new ErrorInformation(StatusCode, true, "InternalServerError", "Internal Server Error");
				case (int)WebErrorStatus.NotImplemented:
					return new ErrorInformation(StatusCode, true, "NotImplemented", "Not Implemented");
				case (int)WebErrorStatus.BadGateway:
					return new ErrorInformation(StatusCode, true, "BadGateway", "Bad Gateway");
				case (int)WebErrorStatus.ServiceUnavailable:
					return new ErrorInformation(StatusCode, true, "ServiceUnavailable", "Service Unavailable");
				case (int)WebErrorStatus.GatewayTimeout:
					return new ErrorInformation(StatusCode, true, "GatewayTimeout", "Gateway Timeout");
				case (int)WebErrorStatus.HttpVersionNotSupported:
					return new ErrorInformation(StatusCode, true, "HttpVersionNotSupported", "HTTP Version Not Supported");
				default:
					return new ErrorInformation(StatusCode, false, "Unknown", "An unknown error has occurred");
			}
		}

		public HtmlViewItem ViewItem => _viewItem;

		/// <summary>
		/// Moves keyboard focus to the browser panel when it still exists.
		/// </summary>
		internal void ResetFocus()
		{
			if (_browserPanel != null)
			{
				_browserPanel.Focus();
			}
		}

		private void HtmlContentHolderForm_Resize(object sender, System.EventArgs e)
		{
			Rescale();
		}

		/// <summary>
		/// Acts only when an Internet Explorer body exists: it works out how far the form must
		/// shrink the page to show the chosen reference resolution and applies that as CSS zoom.
		/// Example: XGA on a 512x600 form gives 512/1024 = 0.5 and 600/768 ≈ 0.78, so the minimum
		/// 0.5 renders the page at half size; on a 1536x1152 form both factors are 1.5 and are
		/// capped to 1.0.
		/// </summary>
		private void Rescale()
		{
			if (_body != null)
			{
				var scale = 1.0f;
				float _x_scale = 1.0f;
				float _y_scale = 1.0f;

				switch ((HtmlViewItem.ScalingType)ViewItem.Scaling)
				{
					case HtmlViewItem.ScalingType.SXGA:
						_x_scale = Width / 1280.0f;
						_y_scale = Height / 1024.0f;
						break;
					case HtmlViewItem.ScalingType.XGA:
						_x_scale = Width / 1024.0f;
						_y_scale = Height / 768.0f;
						break;
					case HtmlViewItem.ScalingType.SVGA:
						_x_scale = Width / 800.0f;
						_y_scale = Height / 600.0f;
						break;
					case HtmlViewItem.ScalingType.VGA:
						_x_scale = Width / 640.0f;
						_y_scale = Height / 480.0f;
						break;
					case HtmlViewItem.ScalingType.QVGA:
						_x_scale = Width / 320.0f;
						_y_scale = Height / 200.0f;
						break;
				}

				// Taking the smaller factor keeps the page's aspect ratio while still fitting both
				// dimensions.
				scale = System.Math.Min(_x_scale, _y_scale);
				// Pages are never enlarged; any unlisted scaling value leaves both factors at 1.0.
				scale = System.Math.Min(scale, 1.0f);
				try
				{
					if (_currentRenderenEngine == BrowserRenderingEngine.InternetExplorer)
					{
						((object)_body.style as IHTMLStyle3).zoom = scale;
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Forwards browser clicks as this form's ClickEvent.
		/// </summary>
		private void _axWebBrowser_MouseClick(object sender, System.EventArgs e)
		{
			FireClickEvent(e);
		}

		/// <summary>
		/// DocumentComplete can fire for each frame, so only the event that leaves the whole
		/// control in READYSTATE_COMPLETE does any work.
		/// </summary>
		private void _axWebBrowser_DocumentComplete(object sender, DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			try
			{
				if (((MyAxWebBrowser)sender).ReadyState != tagREADYSTATE.READYSTATE_COMPLETE)
				{
					return;
				}

				// Do not attempt any communication with the Management Server if the client is logged out or the server is logging out
				if (!VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.LoggedIn)
				{
					// Returning from inside the try also skips hiding the overlay, which only runs
					// after the try completes or throws.
					return;
				}

				if (_isDisposed)
				{
					return;
				}

				_doc = _axWebBrowser.Document as IHTMLDocument2;
				(_doc as ICustomDoc).SetUIHandler(_handler);
				_body = _doc.body as HTMLBody;

				IAboutHtmlPage aboutHtmlPage = null;

				// find about: script
				foreach (IAboutHtmlPage p in _aboutHtmlPages)
				{
					if (p.IsScript(ViewItem.Url))
					{
						aboutHtmlPage = p;
						break;
					}
				}

				if (aboutHtmlPage != null)
				{
					// The plugin receives the view item's AddScript setting and may change it
					// while writing the page; either flag then causes the script to be injected.
					aboutHtmlPage.AddScript = ViewItem.AddScript;
					aboutHtmlPage.WritePage(_doc);
				}

				if (ViewItem.AddScript || (aboutHtmlPage != null && aboutHtmlPage.AddScript))
				{
					AddScript();
				}

				// Both buttons are enabled whenever the history holds any entry.
				titlebar1.PrevButton.IsEnabled = _doc.parentWindow.history.length > 0;
				titlebar1.NextButton.IsEnabled = _doc.parentWindow.history.length > 0;

				// From here on, navigation away from this page is cancelled while the workspace is
				// in Normal state.
				_url = ViewItem.Url;

				Rescale();
				ViewItem.CurrentUrl = _doc.location.toString();
			}
			catch (Exception ex)
			{
				// Failures are only logged, and the overlay is still hidden below so the page
				// stays visible.
				_logger.LogWarning("An error occurred while loading the webpage. Exception: {ExceptionMessage}", ex.Message);
			}

			_overlayPanel.Visible = false;
		}

		/// <summary>
		/// Builds one JavaScript block that defines an SCS function for every API-visible action
		/// and appends it to the body as a script element. Example: an action "A.B.C" taking x and
		/// y with a return value, if ToSafeName leaves the name unchanged, yields SCS.A and SCS.A.B
		/// objects and SCS.A.B.C = new Function("x", "y", "var params = new Array();
		/// params.push(x); params.push(y); return window.external.Do('A.B.C', params);").
		/// </summary>
		private void AddScript()
		{
			// Shared across all actions so each namespace object is declared only once in the
			// script.
			var namespaces = new Hashtable();
			var sb = new StringBuilder();
			sb.Append("var SCS = new Object();\n");

			foreach (ActionBase t in ActionsManager.Actions)
			{
				if (t.ApiVisible)
				{
					// This action should not be defined prior to SC 5.5 in the VideoOS protocol
					if (t is BrowsePlayAction)
						continue;
					// The safe name is used as the script property, while Do receives the
					// unchanged FullName; External.Do accepts both forms.
					var name = ReservedJavascriptKeywords.ToSafeName(t.FullName);
					AddNamespaces(namespaces, sb, name);
					sb.Append("SCS.");
					sb.Append(name);
					// The function body is built separately so it can be reused unchanged for the
					// alias names below.
					var scJavascript = new StringBuilder();
					scJavascript.Append(" = new Function(");
					var pars = t.MethodInfo.GetParameters();
					for (var j = 0; j < pars.Length; j++)
						scJavascript.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "\"{0}\", ", pars[j].Name);
					scJavascript.Append("\"var params = new Array(); ");
					for (var j = 0; j < pars.Length; j++)
						scJavascript.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "params.push({0}); ", pars[j].Name);
					if (t.MethodInfo.ReturnType != typeof(void))
						scJavascript.Append("return ");
					scJavascript.Append("window.external.Do('");
					scJavascript.Append(t.FullName);
					scJavascript.Append("', params);");
					scJavascript.Append("\"");
					scJavascript.Append(")\n");
					sb.Append(scJavascript);

					if (t is IDynamicAction dynamicAction)
					{
						// Every alias gets the same body, so it calls Do with the action's current
						// FullName.
						foreach (string t1 in dynamicAction.PreSC55FullNames)
						{
							AddNamespaces(namespaces, sb, t1);
							sb.Append("SCS.");
							sb.Append(t1);
							sb.Append(scJavascript);
						}
					}

					// Adds a second function named by FullName2 that passes FullName to Do2, which
					// External routes to Invoke2.
					if (t is DoubleActionBase doubleActionBase)
					{
						sb.Append("SCS.");
						sb.Append(ReservedJavascriptKeywords.ToSafeName(doubleActionBase.FullName2));
						sb.Append(" = new Function(");
						pars = doubleActionBase.MethodInfo2.GetParameters();
						for (var j = 0; j < pars.Length; j++)
							sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "\"{0}\", ", pars[j].Name);
						sb.Append("\"var params = new Array(); ");
						for (var j = 0; j < pars.Length; j++)
							sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "params.push({0}); ", pars[j].Name);
						if (t.MethodInfo.ReturnType != typeof(void))
							sb.Append("return ");
						sb.Append("window.external.Do2('");
						sb.Append(doubleActionBase.FullName);
						sb.Append("', params);");
						sb.Append("\"");
						sb.Append(")\n");
					}
				}
			}

			try
			{
				// Any failure while inserting the script is written to the console and the page is
				// left as loaded.
				IHTMLScriptElement ins = _doc.createElement("SCRIPT") as IHTMLScriptElement;
				((IHTMLElement)ins).id = "inline-script";
				ins.text = sb.ToString();
				_body.appendChild((IHTMLDOMNode)ins);
			}
			catch (Exception ex) { Console.Write(ex); }
		}

		/// <summary>
		/// Writes an "SCS.&lt;prefix&gt; = new Object();" line for each dotted prefix of name,
		/// leaving out the last segment, unless the table already holds it. Example: "A.B.C" gives
		/// qualifier "A.B" and emits SCS.A and SCS.A.B; a later "A.D" emits nothing new. The name
		/// must contain at least one dot, because a name without one makes Substring throw.
		/// </summary>
		private static void AddNamespaces(Hashtable namespaces, StringBuilder sb, string name)
		{
			var qualifier = name.Substring(0, name.LastIndexOf('.'));
			var ns = qualifier.Split('.');
			var path = "";
			foreach (var t in ns)
			{
				if (path.Length != 0)
					path += ".";
				path += t;
				if (namespaces[path] == null)
				{
					namespaces[path] = 1;
					sb.Append("SCS.");
					sb.Append(path);
					sb.Append(" = new Object();\n");
				}
			}
		}

		/// <summary>
		/// Opens the print dialog through ExecWB with the prompt option; the same empty-string
		/// object is passed as both input and output argument. Nothing happens for the Edge engine
		/// or once the form is disposed.
		/// </summary>
		public void Print()
		{
			if (!IsDisposed && _currentRenderenEngine == BrowserRenderingEngine.InternetExplorer)
			{
				object o = "";
				OLECMDID cmdID = OLECMDID.OLECMDID_PRINT;
				OLECMDEXECOPT cmdExecOpt = OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER;
				_axWebBrowser.ExecWB(cmdID, cmdExecOpt, ref o, ref o);
			}
		}

		/// <summary>
		/// Receives the window.external calls made by the injected script and turns them into
		/// action invocations.
		/// </summary>
		public class External : IE.IExternal
		{
			public object Do(string method, object args)
			{
				var action = ActionsManager.GetAction(method);
				// Backward compatibility support for names that are not safe in javascript
				action ??= ActionsManager.GetAction(ReservedJavascriptKeywords.ToUnSafeName(method));

				if (action is not null)
				{
					// The script array is read by late-bound reflection: its length first, then
					// pop from the end while inserting at the front, which restores the original
					// order. Example: [x, y] pops y giving [y], then pops x giving [x, y]. The
					// array is empty afterwards.
					var length = (int)args.GetType().InvokeMember("length", System.Reflection.BindingFlags.GetProperty, null, args, new object[0]);
					var alist = new ArrayList();
					while (length-- > 0)
					{
						object value = args.GetType().InvokeMember("pop", System.Reflection.BindingFlags.InvokeMethod, null, args, new object[0]);
						alist.Insert(0, value);
					}

					return ActionsManager.Invoke(action.FullName, alist.ToArray());
				}

				// An unknown action name returns null to the script.
				return null;
			}


			/// <summary>
			/// Same lookup and argument conversion as Do, but the call goes through
			/// ActionsManager.Invoke2.
			/// </summary>
			public object Do2(string method, object args)
			{
				var action = ActionsManager.GetAction(method);
				// Backward compatibility support for names that are not safe in javascript
				action ??= ActionsManager.GetAction(ReservedJavascriptKeywords.ToUnSafeName(method));

				if (action != null)
				{
					var length = (int)args.GetType().InvokeMember("length", System.Reflection.BindingFlags.GetProperty, null, args, new object[0]);
					var alist = new ArrayList();
					while (length-- > 0)
					{
						object value = args.GetType().InvokeMember("pop", System.Reflection.BindingFlags.InvokeMethod, null, args, new object[0]);
						alist.Insert(0, value);
					}

					return ActionsManager.Invoke2(action.FullName, alist.ToArray());
				}

				return null;
			}
		}

		#region Click & DoubleClick Event Controll

		public event EventHandler ClickEvent;

		/// <summary>
		/// Raised both for clicks inside the Internet Explorer control and for a left button press
		/// on the titlebar.
		/// </summary>
		internal virtual void FireClickEvent(System.EventArgs e)
		{
			if (ClickEvent != null)
				ClickEvent(this, e);
		}

		public event EventHandler DoubleClickEvent;

		protected virtual void FireDoubleClickEvent(System.EventArgs e)
		{
			if (DoubleClickEvent != null)
				DoubleClickEvent(this, e);
		}
		#endregion
		private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
		{
			// Any workspace state change reloads the configured page.
			Reload();
		}

		private void RefreshButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// For Internet Explorer the current document address is navigated to again; with the
			// Edge engine in an elevated process the button does nothing.
			if (_currentRenderenEngine == BrowserRenderingEngine.InternetExplorer && _doc != null)
			{
				object url = _doc.location.toString();
				_axWebBrowser.Navigate2(ref url);
			}
			else if (_currentRenderenEngine == BrowserRenderingEngine.IEEdge && !IsElevated)
			{
				_webView.Refresh();
			}
		}

		private void HomeButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			Reload();
		}

		private void NextButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// The button is disabled at once; the completion handlers set it again from the
			// browser's history.
			titlebar1.NextButton.IsEnabled = false;
			if (_currentRenderenEngine == BrowserRenderingEngine.InternetExplorer && _doc != null)
			{
				object value = 1;
				_doc.parentWindow.history.go(ref value);
			}
			else if (_currentRenderenEngine == BrowserRenderingEngine.IEEdge && !IsElevated)
			{
				_webView.GoForward();
			}
		}

		private void PrevButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			titlebar1.PrevButton.IsEnabled = false;
			if (_currentRenderenEngine == BrowserRenderingEngine.InternetExplorer && _doc != null)
			{
				object value = -1;
				_doc.parentWindow.history.go(ref value);
			}
			else if (_currentRenderenEngine == BrowserRenderingEngine.IEEdge && !IsElevated)
			{
				_webView.GoBack();
			}
		}

		private void Titlebar_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			FireDoubleClickEvent(new System.EventArgs());
		}

		private void Titlebar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			FireClickEvent(e);
		}

		private void _axWebBrowser_BeforeNavigate2(object sender, DWebBrowserEvents2_BeforeNavigate2Event e)
		{
			// Once a page has loaded in Normal state, only about:blank may still load; any other
			// state allows every navigation, so users can browse freely there.
			if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && _url != "")
			{
				// _axWebBrowser_BeforeNavigate2 is also getting called the first time the web page is navigated to from Add.aspx:
				if (e != null && String.Compare(e.uRL.ToString(), "about:blank", true) == 0)
					e.cancel = false;
				else
					e.cancel = true; // Cancelling a move away from a page that has been displayed in the workroom!
			}
			else
			{
				e.cancel = false;
			}
		}

		private void _overlayPanel_Resize(object sender, System.EventArgs e)
		{
			// The label's size is capped to the overlay, and it is centred using the form's Width
			// and Height.
			_loadingLabel.MaximumSize = _overlayPanel.Size;
			_loadingLabel.Location = new System.Drawing.Point((Width - _loadingLabel.Width) / 2, (Height - _loadingLabel.Height) / 2);
		}

		/// <summary>
		/// Extends the ActiveX browser with MouseClick and KeyDown events taken from raw window
		/// messages, and with Navigate overloads that fill the optional COM arguments with
		/// Type.Missing.
		/// </summary>
		private class MyAxWebBrowser : AxWebBrowser
		{
			public enum WinMsg
			{
				WM_GETDLGCODE = 0x0087,
				WM_SETREDRAW = 0x0B,
				WM_CANCELMODE = 0x001F,
				WM_NOTIFY = 0x004E,
				WM_KEYDOWN = 0x0100,
				WM_KEYUP = 0x0101,
				WM_CHAR = 0x0102,
				WM_SYSKEYDOWN = 0x0104,
				WM_SYSKEYUP = 0x0105,
				WM_COMMAND = 0x0111,
				WM_MENUCHAR = 0x0120,
				WM_MOUSEMOVE = 0x0200,
				WM_PARENTNOTIFY = 0x210,
				WM_LBUTTONDOWN = 0x0201,
				WM_LBUTTONUP = 0x0202,
				WM_MOUSELAST = 0x020A,
				WM_USER = 0x0400,
				WM_REFLECT = WM_USER + 0x1C00
			}

			public event KeyEventHandler KeyDown;
			public event EventHandler MouseClick;

			protected override void DefWndProc(ref Message msg)
			{
				// A child window reports a left button press to its parent through WM_PARENTNOTIFY
				// with the message in WParam; that becomes MouseClick before default processing
				// continues.
				if (msg.Msg == (int)WinMsg.WM_PARENTNOTIFY)
				{
					if (msg.WParam.ToInt32() == (int)WinMsg.WM_LBUTTONDOWN)
					{
						if (MouseClick != null)
						{
							MouseClick(this, new EventArgs());
						}
					}
				}
				base.DefWndProc(ref msg);
			}

			public override bool PreProcessMessage(ref Message msg)
			{
				if (msg.Msg == (int)WinMsg.WM_KEYDOWN)
				{
					// The virtual key from WParam is combined with the current modifier keys so
					// handlers see, for example, Control plus the key.
					Keys key = (Keys)(int)msg.WParam | ModifierKeys;
					if (KeyDown != null)
					{
						var e = new KeyEventArgs(key);
						KeyDown(this, e);
						if (e.Handled)
						{
							// A handled key is marked processed and returns true, so it goes no
							// further; unhandled keys fall through to base processing.
							msg.Result = new IntPtr(1);
							return true;
						}
					}
				}
				return base.PreProcessMessage(ref msg);
			}

			public void Navigate(string url)
			{
				// Type.Missing leaves the optional flags, target frame, post data and headers to
				// their defaults.
				object value = Type.Missing;
				object dummy1 = Type.Missing;
				object dummy2 = Type.Missing;
				object dummy3 = Type.Missing;
				Navigate(url, ref value, ref dummy1, ref dummy2, ref dummy3);
			}

			public void Navigate2(ref object url)
			{
				object value = Type.Missing;
				object dummy1 = Type.Missing;
				object dummy2 = Type.Missing;
				object dummy3 = Type.Missing;
				Navigate2(ref url, ref value, ref dummy1, ref dummy2, ref dummy3);
			}
		}
	}
}
