/*
 * Checks that chapters and sections keep their back-links consistent, and that each saved change
 * marks the package dirty. The first test moves a section between chapters, then reads the
 * flattened section order and the next free ids. The second applies edits one at a time, clearing
 * IsDirty before each. It ends by showing that a section's own flag and path leave the package
 * flag alone.
 */
using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using Xunit;
using ZentaRa.Model;

namespace ZentaRa.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ChaptersAndSections_StayInStep()
        {
            var first = new PublisherSection(1, "First", "first.xaml");
            var moved = new PublisherSection(5, "Moved", "moved.xaml");
            var last = new PublisherSection(3, "Last", "last.xaml");
            var one = new PublisherChapter(1, "One", first, moved);
            var two = new PublisherChapter(2, "Two", last);
            var package = new Package();
            package.Chapters.Add(one);
            package.Chapters.Add(two);

            // The chapter constructor sets each section's Chapter back-reference.
            Assert.Same(one, moved.Chapter);
            one.RemoveSection(moved);
            Assert.Null(moved.Chapter);
            // Index 0 puts the moved section ahead of "Last" in chapter two.
            two.AddSection(moved, 0);
            Assert.Same(two, moved.Chapter);

            // Sections are listed chapter by chapter: chapter one now holds 1, chapter two holds 5
            // then 3.
            Assert.Equal(new[] { 1, 5, 3 }, package.AllSections.Select(s => s.Id));
            // Ids 1, 5 and 3 give 6, which is the largest id plus one, not the count plus one (4).
            // The chapters, 1 and 2, give 3.
            Assert.Equal(6, package.AllSections.NextId());
            Assert.Equal(3, package.Chapters.NextId());
        }

        [Fact]
        public void Package_IsDirtyOnEveryChangeThatSaveWrites()
        {
            var cover = new PublisherSection(1, "Cover", "cover.xaml");
            var package = new Package();
            package.Chapters.Add(new PublisherChapter(1, "Title", cover));
            package.Images.Add(new PublisherImage(1, "Spine", "spine.png"));
            // Covers a package property, the chapter list, a section added inside a chapter, a
            // chapter title, a section title and the image list, so nested edits must reach the
            // package. Chapters[1] exists only after the second lambda runs, so the order matters.
            var changes = new System.Action[]
            {
                () => package.Version = "2",
                () => package.Chapters.Add(new PublisherChapter(2, "Two")),
                () => package.Chapters[0].AddSection(new PublisherSection(2, "New", "new.xaml")),
                () => package.Chapters[1].Title = "Renamed",
                () => cover.Title = "Renamed",
                () => package.Images.RemoveAt(0),
            };
            // Clearing the flag before each change ties every assertion to that one change;
            // otherwise the first change would carry all the rest.
            foreach (var change in changes)
            {
                package.IsDirty = false;
                change();
                Assert.True(package.IsDirty);
            }

            // A section's own state is not the package's: its text is saved through its own flag.
            package.IsDirty = false;
            cover.IsDirty = true;
            cover.FullPath = "cover.xaml";
            Assert.False(package.IsDirty);
        }
    }
}
