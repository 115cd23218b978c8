/*
 * Holds the folder name Files, which AddEmbeddedFiles combines with the project root.
 */
namespace ZentaRa.Services
{
    public static class EmbeddedFileIO
    {
        public const string RelativePath = "Files";
    }
}
