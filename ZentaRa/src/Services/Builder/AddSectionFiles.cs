/*
 * Build step that adds every project section's file to the package, taken from the section's full
 * path and placed under Sections with the section's Source name.
 */
using System.Linq;
using ZentaRa.Model;
using CalsaLix.Common;
using System.IO;

namespace ZentaRa.Services.Builder
{
    public class AddSectionFiles : IBuildStep
    {
        public void Build(BuildState buildState)
        {
            var sectionFilePaths =
                from section in buildState.Project.AllSections.Cast<PublisherSection>()
                select new PackageFile(
                    section.FullPath,
                    Path.Combine("Sections", section.Source));

            sectionFilePaths.Run(buildState.AddFile);
        }
    }
}
