namespace CalsaLix.Common.Model
{
    /// <summary>
    /// One section of a book; its text lives in the file named by Source.
    /// </summary>
    public class Section : ObservableObject, IHasId
    {
        public const string TitleProperty = "Title";
        public const string ChapterProperty = "Chapter";

        public Section()
        {
        }

        /// <summary>
        /// The last argument is accepted for callers that pass it; this class stores nothing
        /// for it.
        /// </summary>
        public Section(int id, string title, string source, bool flag)
        {
            Id = id;
            Title = title;
            Source = source;
        }

        public int Id { get; private set; }

        public string Title
        {
            get { return GetValue<string>(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// File name relative to the Sections folder.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// The chapter this section belongs to; set by Chapter.AddSection.
        /// </summary>
        public Chapter Chapter
        {
            get { return GetValue<Chapter>(ChapterProperty); }
            internal set { SetValue(ChapterProperty, value); }
        }
    }
}
