/*
 * Adds every project image to the package as a PackageFile. Each file keeps its full path on disk
 * and is placed under an Images folder inside the package.
 */
using System.IO;
using System.Linq;
using ZentaRa.Model;
using CalsaLix.Common;

namespace ZentaRa.Services.Builder
{
    /* Adds the project's image files to the package, mapping each one
     * into the Images directory. */
    public class AddImageFiles : IBuildStep
    {
        public void Build(BuildState buildState)
        {
            // Cast and Select are lazy, so no PackageFile exists until Run enumerates the
            // sequence. A source of "logo.png" becomes "Images\logo.png" on Windows. If any image
            // is not a PublisherImage, Cast throws at that point.
            var imgFiles = buildState.Project.Images.Cast<PublisherImage>().Select(img =>
                                                                             new PackageFile(img.FullPath,
                                                                                             Path.Combine("Images",
                                                                                                          img.Source)));

            imgFiles.Run(buildState.AddFile);
        }
    }
}
