/*
 * Three kinds of link target: a section, an embedded file, or web.
 */
namespace ZentaRa.Model
{
    public enum LinkMode
    {
        Section,
        EmbeddedFile,
        Web
    }
}
