/*
 * Contract for opening a file by its full path, with a bool result.
 */
namespace ZentaRa.Services
{
    public interface IExternalProcessService
    {
        bool OpenFile(string fullPath);
    }
}
