/*
 * Models a publishing project as a Package of chapters and sections, together with the
 * project-wide style list and the output and path settings. Four string settings go through the
 * inherited keyed GetValue/SetValue store, while the three folder paths are plain auto-properties.
 * Reordering or moving chapters and sections marks the project itself dirty, but edits inside a
 * section are flagged on that section, which is why DirtySections and HasUnsavedChanges look at
 * the sections as well as at IsDirty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace ZentaRa.Model
{
    /// <summary>
    /// Describes an entire publishing project.
    /// </summary>
    public class Project : Package
    {
        public Project()
        {
            StylesList = new ObservableCollection<SniperStyle>();
        }
        public Project(params PublisherChapter[] chapters)
        {
            StylesList = new ObservableCollection<SniperStyle>();
            Chapters.AddRange(chapters);
        }

        public IEnumerable<PublisherSection> DirtySections
        {
            // Evaluated lazily on each enumeration, so it reflects the flags as they are at that
            // moment; Cast throws if any section is not a PublisherSection.
            get { return Chapters.SelectMany(ch => ch.Sections).Cast<PublisherSection>().Where(sec => sec.IsDirty); }
        }

        #region Properties

        public string SectionsPath { get; set; }
        public string ImagesPath { get; set; }
        public string FilesPath { get; set; }

        public const string OutputFileProperty = "OutputFile";
        public string OutputFile
        {
            get { return GetValue<String>(OutputFileProperty); }
            set { SetValue(OutputFileProperty, value); }
        }

        public const string PublishPathProperty = "PublishPath";
        public string PublishPath
        {
            get { return GetValue<String>(PublishPathProperty); }
            set { SetValue(PublishPathProperty, value); }
        }

        public const string ProjectFileProperty = "ProjectFile";
        public string ProjectFile
        {
            get { return GetValue<String>(ProjectFileProperty); }
            set { SetValue(ProjectFileProperty, value); }
        }

        public const string RootPathProperty = "RootPath";
        public string RootPath
        {
            get { return GetValue<String>(RootPathProperty); }
            set { SetValue(RootPathProperty, value); }
        }

        public ObservableCollection<SniperStyle> StylesList
        {
            get;
            private set;
        }

        #endregion // Properties

        public bool HasUnsavedChanges
        {
            get
            {
                return IsDirty || AllSections.Cast<PublisherSection>().Any(sec => sec.IsDirty);
            }
        }

        public void MoveChapter(int oldIndex, int newIndex)
        {
            // Moving an item to the index it already has does nothing and leaves the project
            // clean.
            if (oldIndex == newIndex)
                return;
            Chapters.Move(oldIndex, newIndex);
            IsDirty = true;
        }
        public void MoveSection(Chapter chapter, int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex)
                return;
            chapter.Sections.Move(oldIndex, newIndex);
            IsDirty = true;
        }
        public void MoveSection(Chapter oldChapter, int oldIndex, Chapter newChapter, int newIndex)
        {
            // The section is read before removal because removing shifts the indices; there is no
            // same-position shortcut here, so even a move back to the same chapter and index marks
            // the project dirty.
            var section = oldChapter.Sections[oldIndex];
            oldChapter.RemoveSection(section);
            newChapter.AddSection(section, newIndex);
            IsDirty = true;
        }
    }
}
