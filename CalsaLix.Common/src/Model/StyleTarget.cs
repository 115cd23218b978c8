/*
 * Lists four target kinds: section, paragraph, heading and text.
 */
namespace CalsaLix.Common.Model
{
    public enum StyleTarget { Section, Paragraph, Heading, Text }
}
