/*
 * Keeps one recent-file list per scope, in memory and in an XML file. The Scopes property reads
 * the file on first use, so SourceFile must be set before any call. GetRecentFiles hands out the
 * live collection, creating it when needed. TouchFile, PinFile and UnpinFile change that same
 * collection and then rewrite the whole file through Save. A file is matched within a scope
 * without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// Lists of recently used files, one per scope, kept in the file named by the
    /// "RecentFilesServiceSourceFile" export. A touched file goes first; beyond MaxFiles the
    /// oldest files that are not pinned drop off.
    /// </summary>
    [Export(typeof(IRecentFilesService))]
    public class RecentFilesService : IRecentFilesService
    {
        /// <summary>
        /// The limit applies only to unpinned entries, because trimming never removes a pinned
        /// file. A scope holding more than ten pinned files keeps all of them.
        /// </summary>
        public const int MaxFiles = 10;

        /// <summary>
        /// Null until Scopes is first read, so Load runs once per instance.
        /// </summary>
        private Dictionary<string, ObservableCollection<RecentFile>> _scopes;

        [Import("RecentFilesServiceSourceFile")]
        public string SourceFile { get; set; }

        /// <summary>
        /// The scope's list; the same collection is updated by TouchFile, PinFile and UnpinFile.
        /// </summary>
        public ObservableCollection<RecentFile> GetRecentFiles(string scope)
        {
            ObservableCollection<RecentFile> files;
            // A new empty scope exists only in memory until a later Save writes it with the rest.
            if (!Scopes.TryGetValue(scope, out files))
            {
                files = new ObservableCollection<RecentFile>();
                Scopes.Add(scope, files);
            }
            return files;
        }

        public void TouchFile(string scope, string file)
        {
            var files = GetRecentFiles(scope);
            // Matching ignores case, so "C:\A.txt" and "c:\a.txt" are one entry. The existing
            // entry keeps its first spelling and its pinned state.
            var recentFile = Find(files, file);
            if (recentFile == null)
            {
                files.Insert(0, new RecentFile(file, false));
            }
            else
            {
                // Move keeps the same RecentFile object, so its pinned state and any bindings to
                // it survive.
                files.Move(files.IndexOf(recentFile), 0);
            }

            // The loop walks from the end, where the oldest entries are, so RemoveAt never shifts
            // an index not yet visited. It stops once the count is back to MaxFiles. Example: with
            // 11 entries and the last one pinned, i=10 is skipped, i=9 is removed, the count
            // becomes 10 and the loop ends. When every other entry is pinned, the loop reaches
            // index 0 and drops the just-touched entry if it is unpinned.
            for (int i = files.Count - 1; i >= 0 && files.Count > MaxFiles; i--)
            {
                if (!files[i].IsPinned)
                {
                    files.RemoveAt(i);
                }
            }
            // Save writes every scope, not only this one.
            Save();
        }

        public void PinFile(string scope, string file)
        {
            SetPinned(scope, file, true);
        }

        public void UnpinFile(string scope, string file)
        {
            SetPinned(scope, file, false);
        }

        private void SetPinned(string scope, string file, bool isPinned)
        {
            // An unknown file changes nothing, and nothing is saved.
            var recentFile = Find(GetRecentFiles(scope), file);
            if (recentFile != null)
            {
                recentFile.IsPinned = isPinned;
                Save();
            }
        }

        private static RecentFile Find(IEnumerable<RecentFile> files, string file)
        {
            return files.FirstOrDefault(f => string.Equals(f.File, file, StringComparison.OrdinalIgnoreCase));
        }

        private Dictionary<string, ObservableCollection<RecentFile>> Scopes
        {
            get
            {
                if (_scopes == null)
                {
                    _scopes = Load();
                }
                return _scopes;
            }
        }

        /// <summary>
        /// Reads &lt;RecentFiles&gt;&lt;Scope Name=".."&gt;&lt;File Path=".." IsPinned=".."/&gt;..; no file
        /// means no recent files.
        /// </summary>
        private Dictionary<string, ObservableCollection<RecentFile>> Load()
        {
            var scopes = new Dictionary<string, ObservableCollection<RecentFile>>();
            // A missing file gives an empty dictionary; the first Save creates the file.
            if (!File.Exists(SourceFile))
            {
                return scopes;
            }

            var document = XDocument.Load(SourceFile);
            foreach (var scope in document.Root.Elements("Scope"))
            {
                // Assigning through the indexer means a repeated Scope name keeps the files of its
                // last element. The bool cast throws when IsPinned is absent.
                scopes[(string)scope.Attribute("Name")] = new ObservableCollection<RecentFile>(
                    from file in scope.Elements("File")
                    select new RecentFile((string)file.Attribute("Path"), (bool)file.Attribute("IsPinned")));
            }
            return scopes;
        }

        private void Save()
        {
            // Entries are written in list order, so a later Load restores the same order.
            var document = new XDocument(
                new XElement("RecentFiles",
                    from scope in Scopes
                    select new XElement("Scope",
                        new XAttribute("Name", scope.Key),
                        from file in scope.Value
                        select new XElement("File",
                            new XAttribute("Path", file.File),
                            new XAttribute("IsPinned", file.IsPinned)))));

            // Creates the folder, with any missing parents, before the first write; it does
            // nothing when the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(SourceFile));
            document.Save(SourceFile);
        }
    }
}
