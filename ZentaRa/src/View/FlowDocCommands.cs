/*
 * Routed commands owned by FlowDocumentTextEditor for setting font, size and paragraph style,
 * inserting images, creating links and editing image properties. The static constructor creates
 * each once, so every user shares the same instance.
 */
using System.Windows.Input;

namespace ZentaRa.View
{
    public static class FlowDocCommands
    {
        static FlowDocCommands()
        {
            SetFont = new RoutedCommand("SetFont", typeof(FlowDocumentTextEditor));
            SetFontSize = new RoutedCommand("SetFontSize", typeof(FlowDocumentTextEditor));
            InsertImage = new RoutedCommand("InsertImage", typeof(FlowDocumentTextEditor));
            CreateLink = new RoutedCommand("CreateLink", typeof(FlowDocumentTextEditor));
            SetParagraphStyle = new RoutedCommand("SetParagraphStyle", typeof(FlowDocumentTextEditor));
            // This command is registered under the name Properties, not its property name, so code
            // that matches commands by Name must use that string.
            EditImageProperties = new RoutedCommand("Properties", typeof(FlowDocumentTextEditor));
        }

        public static RoutedCommand SetFont { get; private set; }
        public static RoutedCommand SetFontSize { get; private set; }
        public static RoutedCommand InsertImage { get; private set; }
        public static RoutedCommand CreateLink { get; private set; }
        public static RoutedCommand SetParagraphStyle { get; private set; }
        public static RoutedCommand EditImageProperties { get; private set; }
    }
}
