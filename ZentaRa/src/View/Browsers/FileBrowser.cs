using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZentaRa.Model;
using CalsaLix.Common.MVVM;

namespace ZentaRa.View.Browsers
{
	[TemplatePart(Name = "PART_List", Type = typeof(ItemsControl))]
	[TemplatePart(Name = "PART_SearchBar", Type = typeof(SearchBar))]
	public class FileBrowser : CommandSourceControl
	{
		/// <summary>
		/// Identifies the Project dependency property.
		/// </summary>
		public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register(
				"Project", typeof(Project), typeof(FileBrowser),
				new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnProjectChanged)));
		/// <summary>
		/// Identifies the FilteredFiles dependency property.
		/// </summary>
		public static readonly DependencyProperty FilteredFilesProperty = DependencyProperty.Register(
				"FilteredFiles", typeof(ICollectionView), typeof(FileBrowser),
				new UIPropertyMetadata(null));
		/// <summary>
		/// Identifies the SearchString dependency property.
		/// </summary>
		public static readonly DependencyProperty SearchStringProperty = DependencyProperty.Register(
				"SearchString", typeof(string), typeof(FileBrowser),
				new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnSearchStringChanged)));
		/// <summary>
		/// Identifies the SelectedFile dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedFileProperty = DependencyProperty.Register(
				"SelectedFile", typeof(PublisherEmbeddedFile), typeof(FileBrowser),
				new UIPropertyMetadata(null));

		private string _filterString;

		private SearchBar PART_SearchBar;
		private ItemsControl PART_List;

		// Required for style to work properly
		public override void OnApplyTemplate()
		{
			PART_SearchBar = GetTemplateChild("PART_SearchBar") as SearchBar;
			PART_List = GetTemplateChild("PART_List") as ItemsControl;

			if (PART_SearchBar == null)
			{
				throw new System.InvalidOperationException("Could not find PART_Search in template");
			}

			if (PART_List == null)
			{
				throw new System.InvalidOperationException("Could not find PART_List in template");
			}

			// Down arrow in the search bar moves focus into the list so keyboard users can go from
			// typing to choosing.
			PART_SearchBar.PreviewKeyDown += PART_SearchBar_PreviewKeyDown;
		}

		private void PART_SearchBar_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down)
			{
				PART_List.Focus();
				e.Handled = true;
			}
		}

		#region Project

		/// <summary>
		/// Gets or sets the source of Files. This is a dependency property.
		/// </summary>
		public Project Project
		{
			get { return (Project)GetValue(ProjectProperty); }
			set { SetValue(ProjectProperty, value); }
		}

		/// <summary>
		/// ProjectProperty property changed handler.
		/// </summary>
		/// <param name="sender">FileBrowser that changed its Project.</param>
		/// <param name="args">Event arguments.</param>
		private static void OnProjectChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			FileBrowser browser = sender as FileBrowser;

			if (browser == null)
			{
				return;
			}

			if (browser.Project == null)
			{
				browser.FilteredFiles = null;
				return;
			}

			// A new CollectionViewSource gives this control its own view, so its filter does not
			// touch other views of the same Files collection.
			browser.FilteredFiles = new CollectionViewSource() { Source = browser.Project.Files }.View;
			browser.FilteredFiles.Filter = browser.FilterItem;
		}

		#endregion

		#region FilteredFiles

		/// <summary>
		/// Gets or sets the filtered Files collection as the DataContext.
		/// This is a dependency property.
		/// </summary>
		public ICollectionView FilteredFiles
		{
			get { return (ICollectionView)GetValue(FilteredFilesProperty); }
			set { SetValue(FilteredFilesProperty, value); }
		}

		#endregion

		#region SearchString

		/// <summary>
		/// Gets or sets the text used to filter files in the list. This is a dependency property.
		/// </summary>
		public string SearchString
		{
			get { return (string)GetValue(SearchStringProperty); }
			set { SetValue(SearchStringProperty, value); }
		}

		/// <summary>
		/// SearchStringProperty property changed handler.
		/// </summary>
		/// <param name="source">FileBrowser whose SearchString property has changed.</param>
		/// <param name="args">Event arguments.</param>
		private static void OnSearchStringChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
			FileBrowser browser = source as FileBrowser;

			// Blank or whitespace-only text turns filtering off and every file is shown.
			if (string.IsNullOrWhiteSpace(browser.SearchString))
			{
				browser._filterString = null;
			}
			else
			{
				browser._filterString = ProcessStringForFiltering(browser.SearchString);
			}

			if (browser.FilteredFiles != null)
			{
				browser.FilteredFiles.Refresh();
			}
		}

		#endregion

		// Called by collection view to test for inclusion in filtered list
		private bool FilterItem(object item)
		{
			if (string.IsNullOrWhiteSpace(_filterString))
			{
				return true;
			}
			var file = item as PublisherEmbeddedFile;
			return (ProcessStringForFiltering(file.Name).Contains(_filterString)
				|| ProcessStringForFiltering(Path.GetFileName(file.Source)).Contains(_filterString));
		}

		private static string ProcessStringForFiltering(string input)
		{
			// Null becomes empty so Contains never runs on null; invariant lowering keeps the
			// matching independent of culture.
			return (input ?? string.Empty).ToLowerInvariant();
		}

		#region SelectedFile

		/// <summary>
		/// Gets or sets the selected file. This is a dependency property.
		/// </summary>
		public PublisherEmbeddedFile SelectedFile
		{
			get { return (PublisherEmbeddedFile)GetValue(SelectedFileProperty); }
			set { SetValue(SelectedFileProperty, value); }
		}

		#endregion

		public FileBrowser()
		{
		}
	}
}
