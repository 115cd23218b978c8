/*
 * Passes each IFileSystem operation straight to System.IO or the XML writer and is exported
 * through MEF as IFileSystem. Exceptions from those calls, such as a missing file or denied
 * access, reach the caller unchanged.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace CalsaLix.Common
{
    [Export(typeof(IFileSystem))]
    public class FileSystem : IFileSystem
    {
        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public void CreateDirectoryIfNeeded(string path)
        {
            // Creating a folder that already exists does nothing, so the call can be repeated;
            // missing parent folders are created too.
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes everything inside the folder and keeps the folder itself.
        /// </summary>
        public void ClearDirectory(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path);
            // Files are deleted first, then each subfolder is deleted recursively. A failure part
            // way through leaves the folder partly cleared.
            foreach (FileInfo file in directory.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                subDirectory.Delete(true);
            }
        }

        /// <summary>
        /// Replaces an existing destination file.
        /// </summary>
        public void FileCopy(string source, string destination)
        {
            File.Copy(source, destination, true);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// False for a folder that does not exist.
        /// </summary>
        public bool AnyFilesExist(string folder, string searchPattern)
        {
            // Exists is checked first because EnumerateFiles throws for a missing folder. Any
            // stops at the first match.
            return Directory.Exists(folder) && Directory.EnumerateFiles(folder, searchPattern).Any();
        }

        public Stream OpenFileForReading(string path)
        {
            // The caller owns the returned stream and must dispose it.
            return File.OpenRead(path);
        }

        /// <summary>
        /// Creates the file, or truncates it when it exists.
        /// </summary>
        public Stream CreateFileForWriting(string path)
        {
            // The caller owns the returned stream and must dispose it.
            return File.Create(path);
        }

        public void WriteXmlToFile(string path, XDocument document)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = Encoding.UTF8;
            // XmlWriter.Create replaces any existing file. The using block flushes and closes it,
            // so the document is complete on disk when the method returns.
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                document.Save(writer);
            }
        }

        /// <summary>
        /// The program's own folder.
        /// </summary>
        public string WorkingDirectory
        {
            // BaseDirectory is the application's base folder, so a change of the process's current
            // directory does not affect it.
            get { return AppContext.BaseDirectory; }
        }
    }
}
