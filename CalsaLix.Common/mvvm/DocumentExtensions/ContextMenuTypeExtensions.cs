/*
 * Registers an attached ContextMenuType property and exposes its get and set as extension methods,
 * so any DependencyObject can carry its menu kind; an element whose value was never set reads back
 * Default from the metadata.
 */
using System.Windows;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
    /// <summary>
    /// The attached ContextMenuType of a document element; written and read back with the
    /// document's XAML.
    /// </summary>
    public static class ContextMenuTypeExtensions
    {
        public static readonly DependencyProperty ContextMenuTypeProperty =
            DependencyProperty.RegisterAttached("ContextMenuType", typeof(ContextMenuType), typeof(ContextMenuTypeExtensions),
                                                new PropertyMetadata(ContextMenuType.Default));

        public static ContextMenuType GetContextMenuType(this DependencyObject element)
        {
            // The cast holds because the property is registered with type ContextMenuType, so
            // GetValue returns a boxed enum value.
            return (ContextMenuType)element.GetValue(ContextMenuTypeProperty);
        }

        public static void SetContextMenuType(this DependencyObject element, ContextMenuType value)
        {
            element.SetValue(ContextMenuTypeProperty, value);
        }
    }
}
