/*
 * Draws a horizontal insertion line over a tree view while a chapter item is dragged. SetLocation
 * asks TreeViewHelper for the index the dragged item would land at. It hides the line when that is
 * the item's own index, and otherwise places the line on the edge of the target item that faces
 * the item's current position. The adorner layer positions the line through GetDesiredTransform
 * and sizes it through the measure and arrange overrides.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZentaRa.View.Adorners
{
    public class ChapterInsertionAdorner : Adorner, IDragAndDropAdorner
    {
        private static readonly Point origin = new Point(0, 0);
        private TreeView _treeView;
        private TreeViewItem _moving;
        private Line _line;
        private Point _location;

        public ChapterInsertionAdorner(TreeView treeView, TreeViewItem moving) : base(treeView)
        {
            _treeView = treeView;
            _moving = moving;
            // X1, Y1 and Y2 stay at 0, so only X2 sets the line's length, which makes the line
            // horizontal.
            _line = new Line();
            _line.StrokeThickness = 2;
            _line.Stroke = Brushes.Black;
            _line.Fill = Brushes.Black;
        }

        public void SetLocation(Point newLocation)
        {
            int targetIndex = TreeViewHelper.GetChapterInsertIndex(_treeView, _moving, newLocation);
            int myIndex = _treeView.ItemContainerGenerator.IndexFromContainer(_moving);
            if (targetIndex == myIndex)
            {
                _line.Visibility = Visibility.Hidden;
                
            }
            else
            {
                _line.Visibility = Visibility.Visible;
                Rect r = TreeViewHelper.GetRect(_treeView, _treeView, _treeView.Items[targetIndex]);
                _line.X2 = r.Width;
                // Moving up puts the line above the target and moving down puts it below. Dragging
                // the item at index 4 to index 1 marks the top of item 1, and dragging it to index
                // 6 marks the bottom of item 6.
                if (myIndex > targetIndex)
                {
                    _location = new Point(r.Left, r.Top);
                }
                else
                {
                    _location = new Point(r.Left, r.Bottom);
                }
            }

            AdornerLayer parent = AdornerLayer.GetAdornerLayer(this.AdornedElement);
            if (parent != null)
            {
                // Update makes the layer call GetDesiredTransform again, which is how the new
                // _location takes effect.
                parent.Update();
            }
        }

        private static bool IsInsideRect(Point point, Rect rect)
        {
            return rect.Top <= point.Y && rect.Bottom >= point.Y;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            Point p = transform.Transform(_location);
            return new TranslateTransform(p.X, p.Y);
        }

        protected override Visual GetVisualChild(int index)
        {
            return _line;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _line.Measure(constraint);
            return _line.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _line.Arrange(new Rect(finalSize));
            return finalSize;
        }

        Visibility IDragAndDropAdorner.Visibility
        {
            get
            {
                return this.Visibility;
            }
            set
            {
                this.Visibility = value;
            }
        }
    }
}
