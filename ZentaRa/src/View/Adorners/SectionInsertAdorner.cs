/*
 * Draws a black line over a tree view during drag and drop to show where a dragged section would
 * land. SetLocation maps the pointer to a chapter and an insert index through TreeViewHelper and
 * picks the row edge to draw against. It stores that point and asks the adorner layer to update,
 * and GetDesiredTransform then moves the single line child there. The chapter and section indexes
 * passed to the constructor are the starting position, and the line is hidden when the target
 * equals it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;

namespace ZentaRa.View.Adorners
{
	public class SectionInsertAdorner : Adorner, IDragAndDropAdorner
	{
		TreeView _treeView;
		TreeViewItem _moving;
		Line _line;
		Point _location;
		int _sectionIndex;
		int _chapterIndex;
		static readonly Point origin = new Point(0, 0);

		public SectionInsertAdorner(TreeView treeView, TreeViewItem moving, int chapterIndex, int sectionIndex)
			: base(treeView)
		{
			_treeView = treeView;
			_moving = moving;

			_line = new Line();
			_line.StrokeThickness = 2;
			_line.Stroke = Brushes.Black;
			_line.Fill = Brushes.Black;
			_chapterIndex = chapterIndex;
			_sectionIndex = sectionIndex;
		}

		public void SetLocation(Point newLocation)
		{
			int newChapterIndex = TreeViewHelper.GetChapterAtPoint(_treeView, newLocation);
			TreeViewItem chapter = _treeView.ItemContainerGenerator.ContainerFromIndex(newChapterIndex) as TreeViewItem;
			int newSectionIndex = TreeViewHelper.GetSectionInsertIndex(_treeView, chapter, _moving, newLocation);

			Rect rect = Rect.Empty;
			if (newChapterIndex == _chapterIndex)
			{
				if (newSectionIndex == _sectionIndex)
				{
					// There's nothing to see here, so hide.
					this._line.Visibility = Visibility.Hidden;
				}
				else
				{
					rect = TreeViewHelper.GetRect(_treeView, chapter, chapter.Items[newSectionIndex]);
					_line.Visibility = Visibility.Visible;

					// Within the same chapter, moving up (for example from index 3 to 1) draws
					// along the top of section 1, and moving down draws along the bottom of the
					// target row.
					if (_sectionIndex > newSectionIndex)
					{
						_location = new Point(rect.Left, rect.Top);
					}
					else
					{
						_location = new Point(rect.Left, rect.Bottom);
					}
				}
			}
			else
			{
				_line.Visibility = Visibility.Visible;

				// An index past the end of another chapter means appending, so the line goes under
				// its last section, or under the chapter's own row when it has none.
				if (chapter.Items.Count == 0)
				{
					rect = TreeViewHelper.GetRect(_treeView, _treeView, _treeView.Items[newChapterIndex]);
					_location = new Point(rect.Left, rect.Bottom);
				}
				else if (newSectionIndex >= chapter.Items.Count)
				{
					rect = TreeViewHelper.GetRect(_treeView, chapter, chapter.Items[chapter.Items.Count - 1]);
					_location = new Point(rect.Left, rect.Bottom);
				}
				else
				{
					rect = TreeViewHelper.GetRect(_treeView, chapter, chapter.Items[newSectionIndex]);
					_location = new Point(rect.Left, rect.Top);
				}
			}

			// The line spans the target row's width. When the line is hidden, rect stays empty and
			// the previous width is kept.
			if (!rect.IsEmpty)
			{
				_line.X2 = rect.Width;
			}

			// Update makes the layer query GetDesiredTransform again, so the line moves to the new
			// _location.
			AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.AdornedElement);
			if (layer != null)
			{
				layer.Update();
			}
		}

		private static bool IsInsideRect(Point point, Rect rect)
		{
			return rect.Top <= point.Y && rect.Bottom >= point.Y;
		}

		#region AdornerImplementation

		/// <summary>
		/// _location is in the tree view's coordinates, and the incoming transform maps it into the
		/// adorner layer's space.
		/// </summary>
		public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
		{
			Point newLocation = transform.Transform(_location);

			return new TranslateTransform(newLocation.X, newLocation.Y);
		}

		protected override Visual GetVisualChild(int index)
		{
			return this._line;
		}

		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		protected override Size MeasureOverride(Size constraint)
		{
			this._line.Measure(constraint);

			return this._line.DesiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			this._line.Arrange(new Rect(finalSize));

			return finalSize;
		}

		Visibility IDragAndDropAdorner.Visibility
		{
			get { return Visibility; }
			set { Visibility = value; }
		}
		#endregion
	}
}
