/*
 * Contract for loading a Project from a project file name.
 */
using ZentaRa.Model;

namespace ZentaRa.Services
{
    public interface IProjectReader
    {
        Project ReadProjectFile(string fileName);
    }
}
