/*
 * Manages a project's embedded files. When the project changes, small icons for its files are
 * loaded on a background task. ImportFile registers a file that already sits under the project's
 * files folder, or copies it there first when it lives elsewhere, then loads its icon. New ids are
 * one more than the highest id already in use.
 */
using ZentaRa.Model;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Services;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

namespace ZentaRa.Services
{
   [Export(typeof(IEmbeddedFileManager))]
   public class EmbeddedFileManager : ServiceBase, IEmbeddedFileManager
   {

      [Import]
      public IFileSystem FileSystem { private get; set; }

      [Import]
      public IIconLoader IconLoader { private get; set; }

      [Import]
      public IDispatcherService DispatchService { get; set; }

      protected override void OnProjectChanged()
      {
         // With no project there are no files, so nothing is loaded.
         if (_project != null)
            LoadIconsInBackground(_project.Files);
      }

      private void LoadIconsInBackground(IEnumerable<CalsaLix.Common.Model.EmbeddedFile> files)
      {
         if (!files.SafeAny())
            return;
         // ToArray takes a copy, so the background task walks this array rather than the project's
         // live collection.
         var fileArr = files.ToArray();
         DispatchService.StartBackgroundTask(_LoadIconsInBackground, fileArr);
      }

      private void _LoadIconsInBackground(IEnumerable<CalsaLix.Common.Model.EmbeddedFile> files)
      {
         // The foreach casts each element to PublisherEmbeddedFile, so any other EmbeddedFile type
         // throws InvalidCastException.
         foreach (PublisherEmbeddedFile pif in files)
         {
            pif.Icon = IconLoader.LoadIcon(pif.FullPath, IconSize.Small);
         }
      }

      public PublisherEmbeddedFile ImportFile(string fullPath)
      {
         PublisherEmbeddedFile pif = null;
         string name = Path.GetFileName(fullPath);
         // The prefix test ignores case, but the lookup for an existing entry compares FullPath
         // exactly, so a path that differs only in case gets a second entry.
         if (fullPath.StartsWith(_project.FilesPath, System.StringComparison.InvariantCultureIgnoreCase))
         {
            pif = _project.Files.Cast<PublisherEmbeddedFile>().FirstOrDefault(f => f.FullPath == fullPath);
            if (pif == null)
            {
               pif = new PublisherEmbeddedFile(GetNextFileId(), name, name, fullPath);
               _project.Files.Add(pif);
            }
         }
         else
         {
            string dest = Path.Combine(_project.FilesPath, name);
            // A file with the same name already in the folder stops the import instead of being
            // overwritten.
            if (FileSystem.FileExists(dest))
               throw new System.NotSupportedException("Cannot handle importing a file with the same name as an existing file for now");

            FileSystem.CreateDirectoryIfNeeded(_project.FilesPath);
            FileSystem.FileCopy(fullPath, dest);

            pif = new PublisherEmbeddedFile(GetNextFileId(), name, name, dest);
            _project.Files.Add(pif);
         }

         // This icon load runs on the calling thread and happens on every path, including when an
         // existing entry was found.
         pif.Icon = IconLoader.LoadIcon(pif.FullPath, IconSize.Small);

         return pif;
      }

      /// <summary>
      /// Example: ids 1, 4 and 2 give 5, and an empty list gives 1. Gaps in the numbering are never
      /// reused.
      /// </summary>
      internal int GetNextFileId()
      {
         if (!_project.Files.SafeAny())
            return 1;
         else
            return _project.Files.Max(f => f.Id) + 1;
      }
   }
}
