using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZentaRa.ViewModel.Trees;

namespace ZentaRa.View
{
  public static class TreeViewHelper
  {
    static readonly Point origin = new Point(0, 0);

    public static int GetChapterInsertIndex(this TreeView treeView, TreeViewItem moving, Point newLocation)
    {
      return GetInsertIndex<ChapterViewModel>(treeView, treeView, moving, newLocation);
    }

    /// <summary>
    /// Returns the index of the chapter under the point: above the first row gives 0, below the
    /// last gives the last index, otherwise the first row whose bottom is at or below the point.
    /// </summary>
    public static int GetChapterAtPoint(this TreeView treeView, Point newLocation)
    {
      var rects =
        treeView.Items.Cast<ChapterViewModel>()
          .Select((item) => GetRect(treeView, treeView, item))
          .ToArray();

      if (rects.Length == 0)
      {
        throw new InvalidOperationException("No tree view items, how are we dragging one?");
      }

      var first = rects.First();
      var last = rects.Last();
      // Comparing the first and last rect catches the one-item case, though two items with
      // identical rects would match too.
      if (first == last)
      {
        return 0;
      }
      if (first.Top >= newLocation.Y)
      {
        return 0;
      }
      if (last.Bottom <= newLocation.Y)
      {
        return rects.Length - 1;
      }
      for (int i = 0; i < rects.Length; i++)
      {
        if (rects[i].Bottom >= newLocation.Y)
        {
          return i;
        }
      }
      return rects.Length - 1;
    }

    public static int GetSectionAtPoint(this TreeView treeView, int chapterIdx, Point newLocation)
    {
      // Needs the chapter container to be generated; ContainerFromIndex returns null for a
      // virtualised or not-yet-generated item.
      TreeViewItem chapterTvi = treeView.ItemContainerGenerator.ContainerFromIndex(chapterIdx) as TreeViewItem;
      var rects =
        chapterTvi.Items.Cast<SectionViewModel>()
          .Select((item) => GetRect(treeView, chapterTvi, item))
          .ToArray();

      if (rects.Length == 0)
      {
        throw new InvalidOperationException("No tree view items, how are we dragging one?");
      }

      var first = rects.First();
      var last = rects.Last();
      if (first == last)
      {
        return 0;
      }
      if (first.Top >= newLocation.Y)
      {
        return 0;
      }
      if (last.Bottom <= newLocation.Y)
      {
        return rects.Length - 1;
      }
      for (int i = 0; i < rects.Length; i++)
      {
        if (rects[i].Bottom >= newLocation.Y)
        {
          return i;
        }
      }
      return rects.Length - 1;
    }

    public static int GetSectionInsertIndex(this TreeView treeView, TreeViewItem chapterTvi, TreeViewItem moving, Point newLocation)
    {
      return GetInsertIndex<SectionViewModel>(treeView, chapterTvi, moving, newLocation);
    }

    /// <summary>
    /// Index is where the dragged item would land in parent. When moving comes from this parent,
    /// rows above it yield i + 1 and rows at or below yield i, since removing it shifts the later
    /// rows up; a foreign item inserts before the first row whose top lies below the point, or at
    /// the end. An empty parent, such as a new chapter, takes the item at index 0.
    /// </summary>
    private static int GetInsertIndex<T>(TreeView treeView,ItemsControl parent, 
      TreeViewItem moving, Point newLocation)
    {
      var movingIndex = parent.ItemContainerGenerator.IndexFromContainer(moving);

      var rects =
        parent.Items.Cast<T>()
          .Select((item) => GetRect(treeView, parent, item))
          .ToArray();

      if (rects.Length == 0)
      {
        return 0;
      }

      var first = rects.First();
      var last = rects.Last();
      if (first == last && movingIndex >= 0)
      {
        return 0;
      }
      if (first.Top >= newLocation.Y)
      {
        return 0;
      }
      if (last.Bottom <= newLocation.Y)
      {
        return movingIndex >= 0 ? rects.Length - 1 : rects.Length;
      }

      // IndexFromContainer returns -1 when moving is not a child of this parent.
      if (movingIndex >= 0)
      {
        for (int i = 0; i < movingIndex; i++)
        {
          if (rects[i].Bottom >= newLocation.Y)
          {
            return i + 1;
          }
        }

        for (int i = movingIndex; i < rects.Length; i++)
        {
          if (rects[i].Bottom >= newLocation.Y)
          {
            return i;
          }
        }
      }
      else
      {
        for (int i = 0; i < rects.Length ; i++)
        {
          if (rects[i].Top > newLocation.Y)
          {
            return i;
          }
        }
        // Count, not Count - 1, appends the foreign item after the last row.
        return rects.Length;
      }
      return rects.Length - 1;
    }

    /// <summary>
    /// Bounds of an item's container in tree view coordinates; the container must be realised or
    /// container is null.
    /// </summary>
    public static Rect GetRect(this TreeView treeView, ItemsControl parent, object item)
    {
      var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
      var absLoc = container.TransformToAncestor(treeView).Transform(origin);
      return new Rect(absLoc, container.RenderSize);
    }

  }
}
