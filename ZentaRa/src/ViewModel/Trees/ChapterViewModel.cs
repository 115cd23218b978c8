/*
 * Tree node for one chapter whose text starts as the chapter title, and whose text edits write
 * back to that title. Its children are section view models created from the chapter's sections,
 * and the node starts expanded. Both Find helpers look up a view model by its model object and
 * throw when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZentaRa.Model;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace ZentaRa.ViewModel.Trees
{
  public class ChapterViewModel : TreeNodeViewModelBase<SectionViewModel>
  {
    public ChapterViewModel(PublisherChapter chapter) : base(chapter.Title)
    {
      Chapter = chapter;
      // Each section is cast to PublisherSection before being wrapped.
      Children = new FactoryObservableCollection<Section, SectionViewModel>(chapter.Sections,
        (sec) => new SectionViewModel(sec as PublisherSection));
      IsExpanded = true;
    }

    public PublisherChapter Chapter { get; private set; }

    protected override void OnTextChanged(string newValue)
    {
      if (Chapter != null)
      {
        Chapter.Title = newValue;
      }
    }

    public SectionViewModel Find(PublisherSection section)
    {
      return Children.First((s) => s.Section == section);
    }

    public override string ToString()
    {
      return String.Format("TreeVM {0}", Chapter);
    }
  }

  public static class ChapterViewModelExtensions
  {
    public static ChapterViewModel Find(this IEnumerable<ChapterViewModel> collection,
    PublisherChapter chapter)
    {
      return collection.First((cvm) => cvm.Chapter == chapter);
    }
  }
}
