/*
 * Loads more log lines when the user scrolls to the bottom. LoglinesDataGrid re-raises the
 * ScrollChanged event of the first ScrollViewer in its template. The attached behavior listens to
 * that event and calls FetchLoglinesAsync on the data context once the vertical offset reaches the
 * end.
 */
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using VideoOS.LogViewer.UI.ViewModels;

namespace VideoOS.LogViewer.UI.Views
{
	[ExcludeFromCodeCoverage]
	public class LoglinesDataGrid : DataGrid
	{
		public event ScrollChangedEventHandler ScrollChanged;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// First throws if the applied template holds no ScrollViewer, and the handler is
			// hooked each time a template is applied.
			this.GetDescendants<ScrollViewer>().First().ScrollChanged += OnScrollChanged;
		}

		private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			ScrollChanged?.Invoke(sender, e);
		}
	}

	internal class LoglinesDataGridAutoFetchLogsBehavior : Behavior<LoglinesDataGrid>
	{
		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.Unloaded += AssociatedObject_Unloaded;
			AssociatedObject.ScrollChanged += AssociatedObject_ScrollChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			
			AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
			AssociatedObject.ScrollChanged -= AssociatedObject_ScrollChanged;
		}

		/// <summary>
		/// Detaching on unload unhooks both handlers through OnDetaching.
		/// </summary>
		private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
		{
			Detach();
		}

		private async void AssociatedObject_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Events that change the extent height, such as rows being added, are skipped, so only
			// scrolling can trigger a fetch. The sender is the inner ScrollViewer forwarded by the
			// grid.
			if (e == null || e.ExtentHeightChange == 0)
			{
				var scrollViewer = (ScrollViewer)sender;
				if (scrollViewer.IsLoaded && scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)
				{
					await ((IFetchLoglines)scrollViewer.DataContext).FetchLoglinesAsync();
				}
			}
		}
	}
}
