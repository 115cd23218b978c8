/*
 * Contract for writing a Project out to its project file.
 */
using ZentaRa.Model;

namespace ZentaRa.Services
{
    public interface IProjectWriter
    {
        void WriteProjectFile(Project project);
    }
}
