/*
 * Lets the user pick a section of a project from a chapter tree or, while search text is present,
 * from a flat filtered list. Setting Project builds chapter view models, flattens their sections
 * into one array and wraps that array in a filtered collection view. SearchString decides which of
 * the two views is visible and refreshes the filter. Tree selection writes SelectedSection, and
 * setting SelectedSection from outside flags the matching section view model as selected. The Down
 * key in the search bar moves focus into whichever view is showing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZentaRa.Model;
using ZentaRa.ViewModel.Trees;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;


namespace ZentaRa.View.Browsers
{
  [TemplatePart(Name = "PART_List", Type = typeof(ListView))]
  [TemplatePart(Name = "PART_Search", Type = typeof(SearchBar))]
  [TemplatePart(Name = "PART_Tree", Type = typeof(TreeView))]
  public class SectionBrowser : CommandSourceControl
  {
    private TreeView PART_Tree;
    private ListView PART_List;
    private SearchBar PART_Search;

    public static readonly DependencyProperty SelectedSectionProperty =
      DependencyProperty.Register("SelectedSection", typeof(PublisherSection),
      typeof(SectionBrowser),
      new FrameworkPropertyMetadata(null, OnSelectedSectionChanged));

    public PublisherSection SelectedSection
    {
      get { return (PublisherSection)GetValue(SelectedSectionProperty); }
      set { SetValue(SelectedSectionProperty, value); }
    }

    /// <summary>
    /// This is static, so one flag is shared by all SectionBrowser instances.
    /// </summary>
    static UpdateMonitor _updateSelection = new UpdateMonitor();

    static void OnSelectedSectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      SectionBrowser browser = obj as SectionBrowser;
      if (browser == null) { return; }

      if (_updateSelection.IsUpdating)
      { // SelectedSection changed by ViewModel selecting flag;
        return;
      }

      // Setting IsSelected below can lead to SelectedSection being written again. The using scope
      // keeps the monitor updating until it is disposed, so that nested change returns early at
      // the check above.
      using (_updateSelection.Update())
      {
        if (browser.SelectedSection == null)
        {
          browser._sections.Run((sec) => sec.IsSelected = false);
        }
        else
        {
          // The section must be one of the loaded project's sections, since First throws
          // InvalidOperationException when none matches.
          var secVM = browser._sections.First((sec) => sec.Section == browser.SelectedSection);
          secVM.IsSelected = true;
        }
      }
    }

    public static readonly DependencyProperty ProjectProperty =
      DependencyProperty.Register("Project", typeof(Project), typeof(SectionBrowser),
      new FrameworkPropertyMetadata(null, OnProjectChanged));

    public Project Project
    {
      get { return (Project)GetValue(ProjectProperty); }
      set { SetValue(ProjectProperty, value); }
    }

    /// <summary>
    /// Holds every section of every chapter, in chapter order, and is built when Project is set. It
    /// is the source of FilteredItems and the lookup for selection and initial focus.
    /// </summary>
    SectionViewModel[] _sections;

    static void OnProjectChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
      SectionBrowser browser = sender as SectionBrowser;
      if (browser == null) { return; }

      if (browser.Project == null)
      {
        browser.Chapters.Clear();
        browser._sections = null;
        browser.FilteredItems = null;
      }
      else
      {
        browser.Chapters =
          browser.Project.Chapters.Cast<PublisherChapter>()
            .Select((ch) => new ChapterViewModel(ch)).ToList();
        // ToArray copies the sections present at this moment. For example, chapters with 2 and 3
        // sections give a 5-element array with the first chapter's sections first.
        browser._sections =
          browser.Chapters.SelectMany((ch) => ch.Children)
            .ToArray();

        browser.FilteredItems =
          new CollectionViewSource { Source = browser._sections }.View;
        browser.FilteredItems.Filter = browser.FilterItem;
      }
    }

    string _filterString;

    /// <summary>
    /// Every item passes while no filter is set. Otherwise the item text is lowered the same way
    /// the filter was, so search "Intro" becomes "intro" and a section titled "Introduction"
    /// passes. Spaces are not trimmed, so " intro" needs a space before "intro" in the text.
    /// </summary>
    bool FilterItem(object item)
    {
      SectionViewModel section = item as SectionViewModel;

      if (_filterString == null) { return true; }

      return ProcessStringForFiltering(section.Text).Contains(_filterString);
    }

    /// <summary>
    /// Both the search text and the item text go through this, so each side uses the same casing
    /// rules, and ToLowerInvariant keeps the result independent of culture.
    /// </summary>
    static string ProcessStringForFiltering(string input)
    {
      return input.ToLowerInvariant();
    }

    public static readonly DependencyProperty ChaptersProperty =
      DependencyProperty.Register("Chapters", typeof(ICollection<ChapterViewModel>),
      typeof(SectionBrowser), new UIPropertyMetadata(null));

    public ICollection<ChapterViewModel> Chapters
    {
      get { return (ICollection<ChapterViewModel>)GetValue(ChaptersProperty); }
      set { SetValue(ChaptersProperty, value); }
    }

    public static readonly DependencyProperty SearchStringProperty =
      DependencyProperty.Register("SearchString", typeof(string), typeof(SectionBrowser),
      new FrameworkPropertyMetadata(null, OnSearchStringChanged));

    public string SearchString
    {
      get { return (string)GetValue(SearchStringProperty); }
      set { SetValue(SearchStringProperty, value); }
    }

    /// <summary>
    /// Assumes the template is applied; PART_Tree and PART_List are dereferenced unchecked, and
    /// FilteredItems is refreshed only while a project is loaded.
    /// </summary>
    static void OnSearchStringChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
    {
      SectionBrowser browser = source as SectionBrowser;
      // Whitespace-only text counts as empty and brings the tree back.
      if (string.IsNullOrWhiteSpace(browser.SearchString))
      { // show the tree
        browser._filterString = null;
        browser.PART_Tree.Visibility = Visibility.Visible;
        browser.PART_List.Visibility = Visibility.Collapsed;
      }
      else
      { // show the list
        browser._filterString = ProcessStringForFiltering(browser.SearchString);
        browser.PART_Tree.Visibility = Visibility.Collapsed;
        browser.PART_List.Visibility = Visibility.Visible;
      }

      if (browser.FilteredItems != null)
      {
        browser.FilteredItems.Refresh();
      }
    }

    public static readonly DependencyProperty FilteredItemsProperty =
      DependencyProperty.Register("FilteredItems", typeof(ICollectionView), typeof(SectionBrowser),
      new FrameworkPropertyMetadata(null));

    public ICollectionView FilteredItems
    {
      get { return (ICollectionView)GetValue(FilteredItemsProperty); }
      set { SetValue(FilteredItemsProperty, value); }
    }

    public override void OnApplyTemplate()
    {
      PART_Tree = GetTemplateChild("PART_Tree") as TreeView;
      PART_List = GetTemplateChild("PART_List") as ListView;
      PART_Search = GetTemplateChild("PART_Search") as SearchBar;

      if (PART_Tree == null) { throw new InvalidOperationException("Could not find PART_Tree in template"); }
      if (PART_List == null) { throw new InvalidOperationException("Could not find PART_List in template"); }
      if (PART_Search == null) { throw new InvalidOperationException("Could not find PART_Search in template"); }

      // The tree shows first, and the list only appears once search text arrives.
      PART_List.Visibility = Visibility.Collapsed;

      PART_Search.PreviewKeyDown += PART_Search_PreviewKeyDown;
      PART_Tree.SelectedItemChanged += PART_Tree_SelectedItemChanged;

      // Focus is queued on the dispatcher rather than set inside OnApplyTemplate. With no
      // selection the search bar gets focus; otherwise the selected section's view model is
      // flagged as focused.
      Dispatcher.BeginInvoke((Action)(() =>
      {
        if (SelectedSection == null)
        {
          this.PART_Search.Focus();
        }
        else
        {
          _sections.First((secVM) => secVM.Section == this.SelectedSection).IsFocused = true;
        }
      }));
    }

    void PART_Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      // While searching, tree selection changes are ignored so they don't overwrite
      // SelectedSection.
      if (string.IsNullOrWhiteSpace(this.SearchString))
      {
        var section = PART_Tree.SelectedItem as SectionViewModel;
        if (section != null)
        {
          SelectedSection = section.Section;
        }
        else
        {
          // Selecting a chapter node, or clearing the tree selection, gives a null
          // SelectedSection.
          SelectedSection = null;
        }
      }

    }

    void PART_Search_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Down)
      {
        if (PART_Tree.IsVisible)
        {
          if (PART_Tree.Items.Count > 0)
          {
            if (PART_Tree.SelectedItem == null)
            {
              // TreeView.SelectedItem has no public setter, so the first top-level node is
              // selected through its view model flag.
              TreeNodeViewModelBase item = PART_Tree.Items[0] as TreeNodeViewModelBase;
              if (item != null)
              {
                item.IsSelected = true;
              }
            }
            PART_Tree.Focus();
          }
        }
        else
        {
          if (PART_List.Items.Count > 0)
          {
            if (PART_List.SelectedItem == null)
            {
              PART_List.SelectedIndex = 0;
            }
            PART_List.Focus();
          }
        }

        // Marked handled so the search text box does not also act on the Down key.
        e.Handled = true;
      }
    }
  }
}
