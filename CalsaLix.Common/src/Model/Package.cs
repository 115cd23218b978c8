using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace CalsaLix.Common.Model
{
    /// <summary>
    /// The contents of a book package: its details, chapters, images, files and styles.
    /// The constructor creates no WPF object; Styles is assigned by its owner.
    /// </summary>
    public class Package : ObservableObject, ISectionLookup
    {
        public const string NameProperty = "Name";
        public const string ProjectGuidProperty = "ProjectGuid";
        public const string PublisherProperty = "Publisher";
        public const string CopyrightProperty = "Copyright";
        public const string VersionProperty = "Version";
        public const string FamilyProperty = "Family";
        public const string ProductUrlProperty = "ProductUrl";
        public const string TitleSectionIdProperty = "TitleSectionId";
        public const string BookspineImageIdProperty = "BookspineImageId";
        public const string StylesFileProperty = "StylesFile";
        public const string StylesProperty = "Styles";
        public const string IsDirtyProperty = "IsDirty";

        public Package()
        {
            Chapters = new ObservableCollection<Chapter>();
            Images = new ObservableCollection<DocImage>();
            Files = new ObservableCollection<EmbeddedFile>();

            // Any change that Save writes marks the package unsaved: its own details, its chapters
            // and their sections (added, moved or renamed), its images and its files.
            PropertyChanged += (sender, e) => { if (e.PropertyName != IsDirtyProperty) IsDirty = true; };
            Chapters.CollectionChanged += OnContentsChanged;
            Images.CollectionChanged += OnContentsChanged;
            Files.CollectionChanged += OnContentsChanged;
        }

        private void OnContentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                    WatchTitles(item as ObservableObject);
            }
        }

        /// <summary>
        /// A chapter or section that comes in is watched for title changes, and a chapter's
        /// sections for additions and moves. The handler is removed first, so an item that moves
        /// is not watched twice.
        /// </summary>
        private void WatchTitles(ObservableObject item)
        {
            var chapter = item as Chapter;
            if (chapter == null && !(item is Section))
                return;

            item.PropertyChanged -= OnTitleChanged;
            item.PropertyChanged += OnTitleChanged;
            if (chapter != null)
            {
                chapter.Sections.CollectionChanged -= OnContentsChanged;
                chapter.Sections.CollectionChanged += OnContentsChanged;
                foreach (var section in chapter.Sections)
                    WatchTitles(section);
            }
        }

        private void OnTitleChanged(object sender, PropertyChangedEventArgs e)
        {
            // Chapter and Section name their title property alike.
            if (e.PropertyName == Chapter.TitleProperty)
                IsDirty = true;
        }

        public string Name
        {
            get { return GetValue<string>(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public Guid ProjectGuid
        {
            get { return GetValue<Guid>(ProjectGuidProperty); }
            set { SetValue(ProjectGuidProperty, value); }
        }

        public string Publisher
        {
            get { return GetValue<string>(PublisherProperty); }
            set { SetValue(PublisherProperty, value); }
        }

        public string Copyright
        {
            get { return GetValue<string>(CopyrightProperty); }
            set { SetValue(CopyrightProperty, value); }
        }

        public string Version
        {
            get { return GetValue<string>(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        public string Family
        {
            get { return GetValue<string>(FamilyProperty); }
            set { SetValue(FamilyProperty, value); }
        }

        public Uri ProductUrl
        {
            get { return GetValue<Uri>(ProductUrlProperty); }
            set { SetValue(ProductUrlProperty, value); }
        }

        public int? TitleSectionId
        {
            get { return GetValue<int?>(TitleSectionIdProperty); }
            set { SetValue(TitleSectionIdProperty, value); }
        }

        public int? BookspineImageId
        {
            get { return GetValue<int?>(BookspineImageIdProperty); }
            set { SetValue(BookspineImageIdProperty, value); }
        }

        /// <summary>
        /// Path of the styles file relative to the project root, e.g. "Styles.xaml".
        /// </summary>
        public string StylesFile
        {
            get { return GetValue<string>(StylesFileProperty); }
            set { SetValue(StylesFileProperty, value); }
        }

        public ResourceDictionary Styles
        {
            get { return GetValue<ResourceDictionary>(StylesProperty); }
            set { SetValue(StylesProperty, value); }
        }

        public bool IsDirty
        {
            get { return GetValue<bool>(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        public ObservableCollection<Chapter> Chapters { get; private set; }

        public ObservableCollection<DocImage> Images { get; private set; }

        public ObservableCollection<EmbeddedFile> Files { get; private set; }

        /// <summary>
        /// All sections of all chapters, in book order.
        /// </summary>
        public IEnumerable<Section> AllSections
        {
            get { return Chapters.SelectMany(chapter => chapter.Sections); }
        }

        /// <summary>
        /// Returns null when no section has the id.
        /// </summary>
        public Section GetSectionById(int id)
        {
            return AllSections.FirstOrDefault(section => section.Id == id);
        }

        public TSection GetSectionById<TSection>(int id) where TSection : Section
        {
            return GetSectionById(id) as TSection;
        }
    }
}
