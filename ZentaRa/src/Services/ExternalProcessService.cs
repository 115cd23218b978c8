/*
 * Opens an existing file with the shell's default handler for its type. It returns false without
 * starting anything when the path does not exist.
 */
using System.IO;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace ZentaRa.Services
{
    [Export(typeof(IExternalProcessService))]
    public class ExternalProcessService : IExternalProcessService
    {
        public ExternalProcessService()
        {
        }

        public bool OpenFile(string fullPath)
        {
            if (!File.Exists(fullPath))
            {
                return false;
            }
            Process.Start(new ProcessStartInfo(fullPath) { UseShellExecute = true });
            return true;
        }
    }
}
