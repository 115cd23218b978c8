/*
 * Pairs a file on disk with the path it gets inside a zip package, and ToString shows only the zip
 * path.
 */
namespace ZentaRa.Model
{
    public struct PackageFile
    {
        public string SourceFile {get;set;}

        public string PathInZip { get; set; }

        public PackageFile(string sourceFile, string pathInZip)
            : this()
        {
            SourceFile = sourceFile;
            PathInZip = pathInZip;
        }

        public override string ToString()
        {
            return PathInZip;
        }
    }
}
