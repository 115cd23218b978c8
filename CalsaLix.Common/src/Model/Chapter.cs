/*
 * Holds a chapter's ordered sections and keeps each section's Chapter back-reference pointing at
 * this chapter. Sections are added and removed through AddSection and RemoveSection so that the
 * back-reference stays in step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalsaLix.Common.Model
{
    /// <summary>
    /// A titled, ordered group of sections.
    /// </summary>
    public class Chapter : ObservableObject, IHasId
    {
        public const string TitleProperty = "Title";

        public Chapter()
        {
            Sections = new ObservableCollection<Section>();
        }

        public Chapter(int id, string title, IEnumerable<Section> sections)
            : this()
        {
            Id = id;
            Title = title;
            foreach (Section section in sections)
            {
                // Each section goes through AddSection so that its back-reference is set.
                AddSection(section);
            }
        }

        public int Id { get; private set; }

        public string Title
        {
            get { return GetValue<string>(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ObservableCollection<Section> Sections { get; private set; }

        public void AddSection(Section section)
        {
            AddSection(section, Sections.Count);
        }

        public void AddSection(Section section, int index)
        {
            // The back-reference is set before Insert, so CollectionChanged handlers already see
            // the owner.
            section.Chapter = this;
            Sections.Insert(index, section);
        }

        public void RemoveSection(Section section)
        {
            // The back-reference is cleared only when the section was in the list and still points
            // here, so a section already given to another chapter keeps its new owner.
            if (Sections.Remove(section) && section.Chapter == this)
                section.Chapter = null;
        }
    }
}
