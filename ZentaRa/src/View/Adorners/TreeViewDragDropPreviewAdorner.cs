/*
 * Shows a translucent copy of a dragged tree view item that follows the pointer. A collapsed item
 * is shown as its header over a highlight rectangle, and the header is found by a breadth-first
 * search of the item's visual tree for PART_Header. An expanded item is shown whole with no
 * highlight. SetLocation stores the new point and asks the adorner layer to update, and the layer
 * then reads the offset back through GetDesiredTransform.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using CalsaLix.Common;
using System.Collections.Generic;

namespace ZentaRa.View.Adorners
{
    public class TreeViewDragDropPreviewAdorner : Adorner, IDragAndDropAdorner
    {
        private TreeViewItem _draggedItem;
        private List<Rectangle> _rects;
        private Point _loc;

        public TreeViewDragDropPreviewAdorner(TreeView treeView, TreeViewItem draggedItem, Point startPoint) : base(treeView)
        {
            _draggedItem = draggedItem;
            _rects = new List<Rectangle>();
            FrameworkElement header;
            
            // An expanded item is painted whole, its visible children included.
            if (_draggedItem.IsExpanded)
            {
                header = _draggedItem;
            }
            else 
            {
                header = FindHeader(_draggedItem);
                Rectangle rect = new Rectangle();
                rect.Width = header.RenderSize.Width;
                rect.Height = header.RenderSize.Height;
                rect.Fill = SystemColors.HighlightBrush;
                rect.Opacity = 0.7;
                _rects.Add(rect);
            }
            {
                VisualBrush origin = new VisualBrush(header);
                origin.Opacity = 0.7;
                origin.Stretch = Stretch.None;
                // This rectangle is added after the highlight, so it is drawn on top of it,
                // because later visual children render above earlier ones.
                _rects.Add(new Rectangle()
                {
                    Width = header.RenderSize.Width,
                    Height = header.RenderSize.Height,
                    Fill = origin
                });
                _loc = startPoint;
            }
           
        }

       /// <summary>
       /// Searches level by level, so the shallowest PART_Header wins. Children of a node that is
       /// not a FrameworkElement are not searched, and null comes back when nothing matches.
       /// </summary>
       private FrameworkElement FindHeader(TreeViewItem tvi)
       {
           Queue<DependencyObject> queue = new Queue<DependencyObject>();
           queue.Enqueue(tvi);
           while(queue.Count > 0)
           {
               DependencyObject element = queue.Dequeue();
               if(element is FrameworkElement)
               {
                   FrameworkElement fElement = element as FrameworkElement;
                   if(fElement.Name == "PART_Header")
                   {
                       return fElement;
                   }
                   int childsCount = VisualTreeHelper.GetChildrenCount(fElement);
                   for(int i=0; i<childsCount; i++)
                   {
                       queue.Enqueue(VisualTreeHelper.GetChild(fElement, i));
                   }
               }
           }
           return null;
       }

       public void SetLocation(Point newLocation)
       {
           // An unchanged point returns early and skips the layer update.
           if (_loc == newLocation) { return; }
           _loc = newLocation;
           AdornerLayer parent = AdornerLayer.GetAdornerLayer(this.AdornedElement);
           if (parent != null)
           {
               parent.Update();
           }
       }

       public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
       {
           Point p = transform.Transform(_loc);
           return new TranslateTransform(p.X, p.Y);
       }

       /// <summary>
       /// The index runs from 0 to _rects.Count minus 1: there is one rectangle for an expanded
       /// item and two for a collapsed one.
       /// </summary>
       protected override Visual GetVisualChild(int index)
       {
           return _rects[index];
       }

       protected override int VisualChildrenCount
       {
           get
           {
               return _rects.Count;
           }
       }

       protected override Size MeasureOverride(Size constraint)
       {
           _rects.Run(r => r.Measure(constraint));
           // Every rectangle carries the header's size, so the first one's desired size stands for
           // the whole preview.
           return _rects[0].DesiredSize;
       }

       protected override Size ArrangeOverride(Size finalSize)
       {
           _rects.Run(r => r.Arrange(new Rect(finalSize)));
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
