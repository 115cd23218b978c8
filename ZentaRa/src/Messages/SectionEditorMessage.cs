/*
 * Message enum whose only member, Loaded, relates to the section editor.
 */
namespace ZentaRa.Messages
{
    public enum SectionEditorMessage
    {
        Loaded
    }
}
