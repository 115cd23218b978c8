using System.IO;
using System.Xml.Linq;

namespace CalsaLix.Common
{
    /// <summary>
    /// The file operations the program uses, so that they can be replaced in one place.
    /// </summary>
    public interface IFileSystem
    {
        byte[] ReadAllBytes(string path);
        string ReadAllText(string path);
        void CreateDirectoryIfNeeded(string path);
        void ClearDirectory(string path);
        void FileCopy(string source, string destination);
        bool FileExists(string path);
        bool AnyFilesExist(string folder, string searchPattern);
        Stream OpenFileForReading(string path);
        Stream CreateFileForWriting(string path);
        void WriteXmlToFile(string path, XDocument document);
        string WorkingDirectory { get; }
    }
}
