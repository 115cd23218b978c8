/*
 * Holds the open project and its styles, and serves both IProjectService and IStyleService from
 * one instance. Creating or opening a project builds it on disk or reads it, loads its styles and
 * broadcasts ProjectChangedMessage; closing first asks listeners through CanCloseProjectMessage.
 * Styles are kept twice: the base SniperStyle objects in project.Styles, which are saved, and
 * cloned working copies in _workingResources, which each FlowDocument from GetDocument uses as its
 * resources. Edits go to the base style and a fresh clone replaces the working entry; default
 * styles are keyed by their TargetType, the others by Key.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using ZentaRa.Messages;
using ZentaRa.Model;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Common.MVVM.Services;
using System.ComponentModel.Composition;
using System.Linq;

namespace ZentaRa.Services
{
    [Export(typeof(IStyleService))]
    [Export(typeof(IProjectService))]
    public class ProjectService : ServiceBase, IProjectService, IStyleService
    {
        /// <summary>
        /// Scope name under which opened and saved project files are recorded with
        /// RecentFilesService.
        /// </summary>
        public const string RecentFileScope = "Projects";

        /// <summary>
        /// Counters handed out by GetNextSectionId, GetNextChapterId and GetNextStyleId.
        /// </summary>
        int _nextSectionId;
        int _nextChapterId;
        int _nextStyleId;
        /// <summary>
        /// Working copies of the entries in project.Styles under the same keys; rebuilt as a whole
        /// by SetWorkingResources and patched entry by entry when styles change.
        /// </summary>
        private ResourceDictionary _workingResources;

        [Import]
        public IProjectReader ProjectReader { private get; set; }
        [Import]
        public IProjectWriter ProjectWriter { private get; set; }
        [Import]
        public ISectionReader SectionReader { private get; set; }
        [Import]
        public IFileSystem FileSystem { private get; set; }
        [Import]
        public IRecentFilesService RecentFilesService { private get; set; }

        public ProjectService()
        {
        }


        public Project CurrentProject
        {
            get { return _project; }
        }

        /// <summary>
        /// Seeds the section and chapter counters from the ids already in the project; the style
        /// counter is only reset here, because LoadStyles computes it from the loaded styles.
        /// </summary>
        protected override void OnProjectChanged()
        {
            // Cache the next ID for some types
            if (_project == null)
            {
                _nextSectionId = 0;
                _nextChapterId = 0;
                _nextStyleId = 0;
            }
            else
            {
                // Section ids are taken from the sections of all chapters together, not per
                // chapter.
                _nextSectionId = _project.Chapters.SelectMany(c => c.Sections).NextId();
                _nextChapterId = _project.Chapters.NextId();
            }
        }

        /// <summary>
        /// Adds a section named from the next section id to the given chapter, first creating and
        /// appending a chapter when none is given. Example: with the section counter at 5, the
        /// section gets id 5, title "Section 5" and source "Section 5.xaml", and the counter moves
        /// to 6.
        /// </summary>
        public PublisherSection CreateSection(PublisherChapter currentChapter)
        {
            // If no current chapter create one
            if (currentChapter == null)
            {
                var c = GetNextChapterId();
                currentChapter = new PublisherChapter(c, "Chapter " + c);
                _project.Chapters.Add(currentChapter);
            }

            // Default naming
            var n = GetNextSectionId();

            // Add a new PublisherSection
            var section = new PublisherSection(n, "Section " + n, "Section " + n + ".xaml");
            // The full path is the source name under the project's sections folder, the same rule
            // CreateProject applies to its starting sections.
            section.FullPath = Path.Combine(_project.SectionsPath, section.Source);

            // CreateNewSection in the ProjectService and add to current chapter.
            currentChapter.AddSection(section);

            return section;
        }

        /// <summary>
        /// Inserts a new chapter right after currentChapter, or at the end when it is null.
        /// Example: with chapters [A, B, C] and B passed, IndexOf gives 1 and the new chapter goes
        /// to index 2; a chapter not in the list gives -1 and so index 0.
        /// </summary>
        public PublisherChapter CreateChapter(PublisherChapter currentChapter)
        {
            int i; // position in Chapters list
            if (currentChapter != null)
                i = _project.Chapters.IndexOf(currentChapter) + 1;
            else
                i = _project.Chapters.Count();

            var n = GetNextChapterId();
            var chapter = new PublisherChapter(n, "Chapter " + n);
            _project.Chapters.Insert(i, chapter);
            return chapter;
        }

        /// <summary>
        /// Creates a style for the target with a fixed name and the next style id, registers it in
        /// StylesList, in the saved Styles under its Key and as a working clone, and hooks its
        /// PropertyChanged so a later IsDefault change can re-key it. Targets other than the four
        /// listed throw NotSupportedException.
        /// </summary>
        public SniperStyle CreateStyle(StyleTarget target)
        {
            string name;
            switch (target)
            {
                case StyleTarget.Section: name = "Section Style"; break;
                case StyleTarget.Paragraph: name = "Paragraph Style"; break;
                case StyleTarget.Heading: name = "Heading Style"; break;
                case StyleTarget.Text: name = "Text Style"; break;
                default: throw new NotSupportedException("StyleTarget " + target);
            }
            var style = new SniperStyle(target, name, GetNextStyleId());
            style.PropertyChanged += Style_PropertyChanged;
            _project.StylesList.Add(style);
            _project.Styles.Add(style.Key, style);
            _workingResources.Add(style.Key, CloneStyle(style));
            // Save writes Styles.xaml; the styles dictionary raises no change of its own.
            _project.IsDirty = true;
            return style;
        }

        /// <summary>
        /// Builds a new project on disk from the template folder: a Title chapter with Cover and
        /// Credits sections, an optional License chapter, the starting styles file and the project
        /// file, then broadcasts it. If the open project refuses to close, nothing is created.
        /// </summary>
        public void CreateProject(string title, string projectFolder, string projectFile, ProjectLicense license)
        {
            // Try to close old project, as OpenProject does; Cancel keeps it and creates nothing.
            if (_project != null && !CloseProject())
                return;

            // Example: projectFile "Book" gives "Book" with the project file extension inside
            // projectFolder, and OutputFile "Book.shp", a bare file name with no folder.
            projectFile = Path.ChangeExtension(projectFile, ProjectFileConstants.FileExtension);
            var projectFileName = Path.Combine(projectFolder, projectFile);
            var output = Path.ChangeExtension(Path.GetFileName(projectFile), ".shp");
            
            // Setup default book information 
            var project = new Project(
                new PublisherChapter(1, "Title", new PublisherSection(1, "Cover", "Title.xaml"), new PublisherSection(2, "Credits", "Credits.xaml"))) 
            {
                ProjectFile = projectFileName,
                RootPath = projectFolder,
                Name = title,
                OutputFile = output,
                ProjectGuid = Guid.NewGuid(),
                SectionsPath = Path.Combine(projectFolder, SectionIOServiceBase.SectionRelativePath),
                ImagesPath = Path.Combine(projectFolder, ImageIOServiceBase.ImagesRelativePath),
                FilesPath = Path.Combine(projectFolder, EmbeddedFileIO.RelativePath),
                PublishPath = Path.Combine(projectFolder, "Publish"),
            };
            // Runs before the section loop so a License section, when added, gets its file copied
            // like the others.
            AddLicense(project, license);

            // Create project folders
            FileSystem.CreateDirectoryIfNeeded(project.RootPath);
            // Only the root and sections folders are created here; the images, files and publish
            // paths are only recorded.
            FileSystem.CreateDirectoryIfNeeded(project.SectionsPath);

            // Each starting section gets its full path, a copy of the same-named template file,
            // and IsFilePresent set from whether that copy now exists, which GetDocument checks
            // before reading.
            foreach (var sec in project.AllSections.Cast<PublisherSection>())
            {
                // Set section full path.
                sec.FullPath = Path.Combine(project.SectionsPath, sec.Source);
                // Create section file.
                CopySectionFile(project, sec);
                // Check if section file exists.
                sec.IsFilePresent = FileSystem.FileExists(sec.FullPath);
            }
            // Loads the copied styles before the broadcast, which also sets the style counter and
            // _workingResources for this project.
            CreateStartingStyles(project);
            // Write project file.
            ProjectWriter.WriteProjectFile(project);
            // Everything is on disk now, so the new project starts saved.
            project.IsDirty = false;
            // Note that a new project has been created
            BroadcastMessenger.Send(new ProjectChangedMessage(project));
        }

        /// <summary>
        /// The styles file is always named Styles.xaml here and copied before loading, so
        /// LoadStyles reads it from disk.
        /// </summary>
        private void CreateStartingStyles(Project project)
        {
            project.StylesFile = "Styles.xaml";
            FileSystem.FileCopy(
                GetTemplateProjectPath(project.StylesFile),
                Path.Combine(project.RootPath, project.StylesFile));
            LoadStyles(project);
        }

        private void CopySectionFile(Project project, PublisherSection sec)
        {
            FileSystem.FileCopy(GetTemplateProjectPath(sec.Source), sec.FullPath);
        }

        private string GetTemplateProjectPath(string source)
        {
            return Path.Combine(FileSystem.WorkingDirectory, "Resources", "TemplateProject", source);
        }

        /// <summary>
        /// Only the OGL flag adds content: chapter 2 holding the License section with id 3, after
        /// ids 1 and 2 of the Title sections. Chapters[1] is the new chapter because the project
        /// was built with the Title chapter alone.
        /// </summary>
        private void AddLicense(Project project, ProjectLicense license)
        {
            if (license.HasFlag(ProjectLicense.OGL))
            {
                project.Chapters.Add(new PublisherChapter(2, "License"));
                project.Chapters[1].AddSection(new PublisherSection(3, "License", "License.xaml"));
            }
        }

        /// <summary>
        /// Returns false and keeps the project when a listener leaves CanClose false; otherwise
        /// broadcasts ProjectClosedMessage and clears the project and its chapter and section
        /// counters.
        /// </summary>
        public bool CloseProject()
        {
            // Check if it is ok to close the project
            var canCloseProjectMessage = new CanCloseProjectMessage();
            BroadcastMessenger.Send(canCloseProjectMessage);
            if (!canCloseProjectMessage.CanClose)
                return false;

            // Note that project has been closed.
            BroadcastMessenger.Send(new ProjectClosedMessage());

            _project = null;
            _nextChapterId = 1;
            _nextSectionId = 1;

            return true;
        }

        /// <summary>
        /// Opens with an empty error callback, so a missing file is passed over without a report.
        /// </summary>
        public void OpenProject(string projectFile)
        {
            OpenProject(projectFile, error => { });
        }

        /// <summary>
        /// Closes the open project first, reports a missing file through onError and stops;
        /// otherwise reads the file, broadcasts it, loads its styles and records it as recent.
        /// </summary>
        public void OpenProject(string projectFile, Action<string> onError)
        {
            // Try to close old project.
            if (_project != null && !CloseProject())
                return;

            // Check to see if project file exists.
            if (!FileSystem.FileExists(projectFile)) {
                onError("Could not find file:\n" + projectFile);
                return;}
                
            // Read project file from disk.
            var project = ProjectReader.ReadProjectFile(projectFile);
            // Notify project changed
            BroadcastMessenger.Send(new ProjectChangedMessage(project));
            // Load styles
            LoadStyles(project);

            RecentFilesService.TouchFile(RecentFileScope, projectFile);
            // A freshly opened project starts unchanged; _project is only read after
            // ProjectChangedMessage has been sent.
            _project.IsDirty = false;
        }

        /// <summary>
        /// Fills project.Styles from the styles file, or with an empty dictionary when the project
        /// names none, then seeds the style counter and rebuilds _workingResources from it.
        /// </summary>
        private void LoadStyles(Project project)
        {
            if (project.StylesFile != null)
            {
                var stylesFile = Path.Combine(project.RootPath, project.StylesFile);
                using (var stylesStream = FileSystem.OpenFileForReading(stylesFile))
                {
                    // The file's root element must be a ResourceDictionary, or this cast throws.
                    project.Styles = (ResourceDictionary)XamlReader.Load(stylesStream);
                }
                // Entries that are filtered out of StylesList still stay in Styles, are saved with
                // it and get entries in _workingResources.
                foreach (var value in project.Styles.Values)
                {
                    var style = value as SniperStyle;
                    if (style != null)
                    {
                        // Only handle styles targeting FlowDocument, Paragraph, and Run
                        if (style.TargetType == typeof(FlowDocument) ||
                            style.TargetType == typeof(Paragraph) ||
                            style.TargetType == typeof(Run))
                        {
                            project.StylesList.Add(style);
                            style.PropertyChanged += Style_PropertyChanged;
                        }
                    }
                };
            }
            else
            {
                project.Styles = new ResourceDictionary();
            }
            // NextId is taken over StylesList only, so ids of styles left out above are not
            // counted.
            _nextStyleId = project.StylesList.NextId();
            SetWorkingResources(project);
        }

        private void SaveStyles(Project project)
        {
            // An empty dictionary writes nothing; otherwise a project without a styles file name
            // gets Styles.xaml.
            if (project.Styles.Count > 0)
            {
                if (project.StylesFile == null) project.StylesFile = "Styles.xaml";
                var stylesFile = Path.Combine(project.RootPath, project.StylesFile);
                using (var stream = FileSystem.CreateFileForWriting(stylesFile))
                {
                    XamlWriter.Save(project.Styles, stream);
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary mirroring project.Styles key for key: SniperStyle values are
        /// cloned and any other value is shared by reference. Documents already given the old
        /// dictionary keep holding it.
        /// </summary>
        private void SetWorkingResources(Project project)
        {
            _workingResources = new ResourceDictionary();
            foreach (var key in project.Styles.Keys)
            {
                var value = project.Styles[key];
                if (value is SniperStyle)
                {
                    var sourceStyle = value as SniperStyle;
                    var consumableStyle = CloneStyle(sourceStyle);
                    _workingResources.Add(key, consumableStyle);
                }
                else
                {
                    _workingResources.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Creates a working copy of a style.
        /// </summary>
        public SniperStyle CloneStyle(SniperStyle sourceStyle)
        {
            var isWorkingCopy = true;

            // The clone keeps target, name, id and default flag but is marked as a working copy,
            // which UpdateStyleSetter uses to send edits back to the base style.
            var targetStyle = new SniperStyle(sourceStyle.Target, sourceStyle.Name, sourceStyle.Id, isWorkingCopy);
            targetStyle.IsDefault = sourceStyle.IsDefault;
            // Each setter is copied into a new Setter, so the clone's setter objects are separate
            // from the base style's.
            foreach (var setter in sourceStyle.Setters.CastOrDrop<Setter>())
            {
                targetStyle.Setters.Add(new Setter(setter.Property, setter.Value));
            }
            return targetStyle;
        }

        /// <summary>
        /// Finds the working copy by the same key rule used to store it: TargetType for default
        /// styles, Key otherwise. Null input, a missing entry or a non-SniperStyle value gives
        /// null.
        /// </summary>
        public SniperStyle GetWorkingStyle(SniperStyle style)
        {
            if (style == null) return null;
            if (style.IsDefault)
                return _workingResources[style.TargetType] as SniperStyle;
            return _workingResources[style.Key] as SniperStyle;
        }

        public SniperStyle GetBaseStyle(SniperStyle workingStyle)
        {
            if (workingStyle == null) return null;
            if (workingStyle.IsDefault)
                return _project.Styles[workingStyle.TargetType] as SniperStyle;
            return _project.Styles[workingStyle.Key] as SniperStyle;
        }

        /// <summary>
        /// Keeps both dictionaries in step when a style's IsDefault flag changes; other property
        /// changes are not handled here.
        /// </summary>
        void Style_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsDefault")
            {
                _project.IsDirty = true;
                var style = sender as SniperStyle;
                // Becoming default clears the first other default style of the same Target and
                // moves this style from its Key to its TargetType key, under which WPF applies a
                // style implicitly to elements of that type.
                if (style.IsDefault)
                {
                    // Set any previous default styles to false
                    var oldDefaultStyle = (from s in _project.StylesList
                                          where (s.Target == style.Target && s.IsDefault && !ReferenceEquals(s, style))
                                          select s).FirstOrDefault();
                    if (oldDefaultStyle != null) oldDefaultStyle.IsDefault = false;

                    // Swap out the style we are returning to.
                    _project.Styles.Remove(style.Key);
                    _project.Styles.Add(style.TargetType, style);
                    _workingResources.Remove(style.Key);
                    // The working copy moves to the TargetType key as well, so GetWorkingStyle's
                    // default lookup finds it.
                    _workingResources.Add(style.TargetType, CloneStyle(style));
                }
                else
                {
                    // Remove style if it is the same as the current default style.
                    if (_project.Styles.Contains(style.TargetType) && ReferenceEquals(_project.Styles[style.TargetType], style))
                    {
                        // The TargetType entry is removed only when it holds this very style, so
                        // clearing a style that was not the default leaves the current default in
                        // place.
                        _project.Styles.Remove(style.TargetType);
                        _workingResources.Remove(style.TargetType);
                    }
                    // Add this style
                    _project.Styles.Add(style.Key, style);
                    // Both dictionaries take the style back under its Key; Add throws if that key
                    // is already present.
                    _workingResources.Add(style.Key, CloneStyle(style));
                }
            }
        }

        /// <summary>
        /// Writes the styles file, then the project file, records the project as recent and clears
        /// the dirty flag; with no project open it does nothing.
        /// </summary>
        public void SaveProject()
        {
            // No project
            if (_project == null) return;

            // Save Styles
            SaveStyles(_project);

            // Save whole project to disk
            ProjectWriter.WriteProjectFile(_project);

            // Mark project file as recently used
            RecentFilesService.TouchFile(RecentFileScope, _project.ProjectFile);


            _project.IsDirty = false;
        }

        /// <summary>
        /// Reads the section's document from its file when IsFilePresent is set, or starts an empty
        /// one, and caches it on the section.
        /// </summary>
        public FlowDocument GetDocument(PublisherSection section)
        {
            FlowDocument document;
            if (section.IsFilePresent)
            {
                document = SectionReader.Read(section);
            }
            else
            {
                document = new FlowDocument();
            }
            // All documents share the one working dictionary, so their styles resolve to working
            // copies, not to the saved base styles.
            document.Resources = _workingResources;
            section.Document = document;
            return document;
        }

        /// <summary>
        /// Sets or adds a setter on the base style, even when given a working copy, marks the
        /// project dirty and swaps in a fresh working clone. Callers must use the returned clone,
        /// since the previous working copy is removed. Example: editing the default style whose
        /// TargetType is Paragraph updates the base default and replaces the entry keyed by that
        /// type.
        /// </summary>
        public SniperStyle UpdateStyleSetter(SniperStyle style, DependencyProperty property, object value)
        {
            if(style.IsWorkingCopy)
            {
                // These changes need to be written to the base style
                style = GetBaseStyle(style);
            }

            // Find existing setter
            var setter = style.Setters.CastOrDrop<Setter>()
                            .FirstOrDefault(s => s.Property == property);
            // An existing setter for the property is updated in place, so this method never adds a
            // second setter for one property.
            if (setter != null)
            {
                setter.Value = value;
            }
            else
            {
                setter = new Setter(property, value);
                style.Setters.Add(setter);
            }
            _project.IsDirty = true;

            // edits to base style so we need to push out a copy style to working resource.
            var workingCopy = CloneStyle(style);
            if (style.IsDefault)
            {
                _workingResources.Remove(style.TargetType);
                _workingResources.Add(workingCopy.TargetType, workingCopy);
            }
            else
            {
                _workingResources.Remove(style.Key);
                _workingResources.Add(style.Key, workingCopy);
            }
            return workingCopy;
        }

        internal int NextSectionId
        {
            get { return _nextSectionId; }
        }

        internal int NextChapterId
        {
            get { return _nextChapterId; }
        }

        /// <summary>
        /// Post-increment: with the counter at 3 this returns 3 and the next call returns 4.
        /// </summary>
        internal int GetNextSectionId()
        {
            return _nextSectionId++;
        }

        internal int GetNextChapterId()
        {
            return _nextChapterId++;
        }

        internal int GetNextStyleId()
        {
            return _nextStyleId++;
        }

        /// <summary>
        /// Lookups go to working copies, by the key SniperStyle.GetKey derives from the id, or
        /// below by target type for a default style; a missing entry or non-SniperStyle value gives
        /// null.
        /// </summary>
        SniperStyle IStyleService.GetStyle(int id)
        {
            return _workingResources[SniperStyle.GetKey(id)] as SniperStyle;
        }

        SniperStyle IStyleService.GetStyle(Type targetType)
        {
            return _workingResources[targetType] as SniperStyle;
        }

    }
}
