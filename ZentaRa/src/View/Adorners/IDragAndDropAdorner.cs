/*
 * Contract for a drag-and-drop adorner that can be moved and shown or hidden.
 */
using System.Windows;

namespace ZentaRa.View.Adorners
{
    public interface IDragAndDropAdorner
    {
        void SetLocation(Point newLocation);
        Visibility Visibility { get; set; }
    }
}
